/*
 * Summarises a subscriber's home screen from a JSON reply: quota sums with their colours, a
 * call-to-action button, name, credit balance, expiry and points. It also holds nested customer
 * segmentation, zero-quota links and e-commerce URLs, plus a few server-supplied settings. Values
 * arrive as text and are kept that way, so any number, colour or date conversion happens
 * elsewhere.
 */
using BelreNo.Models.User;
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class HomeProfileModel : BaseModel
    {
        /// <summary>
        /// Quota sums and their colours are strings, and nothing here turns them into numbers or
        /// colours.
        /// </summary>
        [JsonProperty("sumOfInternet")] public string SumOfInternet { get; set; }
        [JsonProperty("sumOfVoice")] public string SumOfVoice { get; set; }
        [JsonProperty("sumOfSms")] public string SumOfSms { get; set; }
        [JsonProperty("colorOfInternet")] public string ColorOfInternet { get; set; }
        [JsonProperty("colorOfVoice")] public string ColorOfVoice { get; set; }
        [JsonProperty("colorOfSms")] public string ColorOfSms { get; set; }
        /// <summary>
        /// The JSON key is spelled "labelButtton" with three t's, and the attribute must match that
        /// key exactly for the value to be read.
        /// </summary>
        [JsonProperty("labelButtton")] public string LabelButtton { get; set; }
        [JsonProperty("colorButton")] public string ColorButton { get; set; }
        [JsonProperty("deeplinkButton")] public string DeeplinkButton { get; set; }
        [JsonProperty("subscriberName")] public string SubscriberName { get; set; }
        [JsonProperty("creditBalance")] public string CreditBalance { get; set; }
        [JsonProperty("activeUntil")] public string ActiveUntil { get; set; }
        [JsonProperty("url")] public string Url { get; set; }
        [JsonProperty("stotalPoin")] public string StotalPoin { get; set; }
        [JsonProperty("profileName")] public string ProfileName { get; set; }
        /// <summary>
        /// Each nested object stays null when its key is missing from the reply.
        /// </summary>
        [JsonProperty("customerSegmentation")] public CustomerSegmentation CustomerSegmentation { get; set; }
        [JsonProperty("zeroValueBonusDetail")] public ZeroValueModel ZeroValueBonusDetail { get; set; }
        [JsonProperty("ecommerce")] public EcommerceUrlModel EcommerceUrls { get; set; }
        /// <summary>
        /// The property keeps the lowercase spelling of its JSON key.
        /// </summary>
        [JsonProperty("bffUrl")] public string bffUrl { get; set; }
        [JsonProperty("promoMinMax")] public string PromoMinMax { get; set; }
        /// <summary>
        /// Server time stays as text, and no date parsing happens here.
        /// </summary>
        [JsonProperty("serverTime")] public string ServerTime { get; set; }

    }
}
