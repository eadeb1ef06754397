/*
 * Holds a subscriber's account summary as a bindable view model, along with the promotion balance
 * types nested inside it. Setting any of the four usage colours maps the colour string to an icon
 * resource name and then calls OnPropertyChanged with that colour property's name. The colour
 * match ignores case. A value that is not red, yellow or green leaves the current icon unchanged.
 * Most other members are plain auto-properties for JSON data.
 */
using BelreNo.Helpers;
using System;
using System.Collections.Generic;

namespace BelreNo
{
    public class RevampModel : ViewModels.BaseVModel
    {
        public string sumOfInternet { set; get; }
        public string sumOfVoice { set; get; }
        public string sumOfSms { set; get; }
        string colorOfInternet { set; get; }
        public string stotalPoin { set; get; }
        /// <summary>
        /// Null or empty counts as red. For example, null gives "ic_globe_red", "Yellow" gives
        /// "ic_globe_yellow", and "blue" keeps whatever InternetIcon already held. Green maps to
        /// the default icon rather than to a green-named one.
        /// </summary>
        public string ColorOfInternet
        {
            set
            {
                colorOfInternet = value;
                if (string.IsNullOrEmpty(value) || value.ToLower().Equals("red"))
                {
                    InternetIcon = "ic_globe_red";
                }
                else if (value.ToLower().Equals("yellow"))
                {
                    InternetIcon = "ic_globe_yellow";
                }
                else if (value.ToLower().Equals("green"))
                {
                    InternetIcon = "ic_globe_default";
                }
                OnPropertyChanged("ColorOfInternet");
            }
            get { return colorOfInternet; }
        }
        string colorOfVoice { set; get; }
        /// <summary>
        /// Uses the same mapping as ColorOfInternet with call icons. For example, "GREEN"
        /// lowercases to "green" and selects "ic_call_default".
        /// </summary>
        public string ColorOfVoice
        {
            get { return colorOfVoice; }

            set
            {
                if (string.IsNullOrEmpty(value) || value.ToLower().Equals("red"))
                {
                    VoiceIcon = "ic_call_red";
                }
                else if (value.ToLower().Equals("yellow"))
                {
                    VoiceIcon = "ic_call_yellow";
                }
                else if (value.ToLower().Equals("green"))
                {
                    VoiceIcon = "ic_call_default";
                }
                colorOfVoice = value;
                OnPropertyChanged("ColorOfVoice");

            }
        }
        string colorOfSms { set; get; }
        /// <summary>
        /// Uses the same mapping with sms icons, so null or empty selects "ic_sms_red".
        /// </summary>
        public string ColorOfSms
        {
            get { return colorOfSms; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.ToLower().Equals("red"))
                {
                    SmsIcon = "ic_sms_red";
                }
                else if (value.ToLower().Equals("yellow"))
                {
                    SmsIcon = "ic_sms_yellow";
                }
                else if (value.ToLower().Equals("green"))
                {
                    SmsIcon = "ic_sms_default";
                }
                colorOfSms = value;
                OnPropertyChanged("ColorOfSms");
            }
        }

        /// <summary>
        /// These start as the red icons, so they match the null-or-empty case before any colour is
        /// assigned.
        /// </summary>
        public string InternetIcon { set; get; } = "ic_globe_red";
        public string VoiceIcon { set; get; } = "ic_call_red";
        public string SmsIcon { set; get; } = "ic_sms_red";

        string colorOfSelviRio { set; get; }
        /// <summary>
        /// This mapping is reversed from the others: null or empty selects the default icon rather
        /// than red. Its names also carry a ".png" extension, which the other three icon families
        /// do not.
        /// </summary>
        public string ColorOfSelviRio
        {
            get { return colorOfSelviRio; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.ToLower().Equals("green"))
                {
                    SelviRioIcon = "ic_selvirio_default.png";
                }
                else if (value.ToLower().Equals("yellow"))
                {
                    SelviRioIcon = "ic_selvirio_yellow.png";
                }
                else if (value.ToLower().Equals("red"))
                {
                    SelviRioIcon = "ic_selvirio_red.png";
                }
                colorOfSelviRio = value;
                OnPropertyChanged("ColorOfSelviRio");
            }
        }

        /// <summary>
        /// The starting value matches what a null or empty ColorOfSelviRio would select.
        /// </summary>
        public string SelviRioIcon { set; get; } = "ic_selvirio_default.png";

        public string labelButtton { set; get; }
        public string colorButton { set; get; }
        public string deeplinkButton { set; get; }
        public string subscriberName { set; get; }
        public string creditBalance { set; get; }
        public string activeUntil { set; get; }
        public string msisdn { set; get; }
        public string url { set; get; }
        public string unbilledAmount { set; get; }
        public string storeList { set; get; }
        public string profileName { set; get; }
        public PromotionBalance promotionBalance { set; get; }
        /// <summary>
        /// The attribute binds the JSON key "ecommerce" to this property. The other properties have
        /// no attribute, so their JSON names follow the property names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ecommerce")]
        public Models.EcommerceUrlModel EcommerceUrls { set; get; }

    }

    /// <summary>
    /// Describes one balance entry, with total and available amounts as integers and a unit name
    /// for display.
    /// </summary>
    public class BalanceList
    {
        public string type { set; get; }
        public string name { set; get; }
        public int totalValue { set; get; }
        public int availableValue { set; get; }
        public string expiryDateAsString { set; get; }
        public int validityPeriod { set; get; }
        public string displayNameEN { set; get; }
        public string displayNameVI { set; get; }
        public string unitName { set; get; }
    }

    /// <summary>
    /// Holds the aggregate total and available amounts together with the per-entry breakdown in
    /// balanceList.
    /// </summary>
    public class PromotionBalance
    {
        public int totalValue { set; get; }
        public int availableValue { set; get; }
        public List<BalanceList> balanceList { set; get; }
    }
}
