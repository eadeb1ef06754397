/*
 * Wraps a HomeProfileModel and turns its fields into display-ready values for the home profile
 * screen. Most string getters fall back to a fixed default ("0", "Red", "#EA008A", "-", "Rp. 0", a
 * fixed date or an empty string) when IsEmpty reports the source empty. Others pass the model
 * value through unchanged. Every value is read from the model each time it is accessed, and
 * nothing raises change notifications.
 */
using BelreNo.Localization;
using System;
using BelreNo.Services.API.Account;
using Xamarin.Forms;
using BelreNo.Models;

namespace BelreNo.ViewModels
{
    public class HomeProfileViewModel
    {
        /// <summary>
        /// The constructor replaces this initial instance with its argument, so callers must pass a
        /// non-null model or every getter throws.
        /// </summary>
        private readonly HomeProfileModel _homeProfileModel = new HomeProfileModel();
        public HomeProfileViewModel(HomeProfileModel homeProfileModel)
        {
            _homeProfileModel = homeProfileModel;
        }

        public string InternetValue => !_homeProfileModel.SumOfInternet.IsEmpty() ? _homeProfileModel.SumOfInternet : "0";

        public string InternetColor => !_homeProfileModel.ColorOfInternet.IsEmpty() ? _homeProfileModel.ColorOfInternet : "Red";

        /// <summary>
        /// If ZeroValueBonusDetail is null, the whole chain yields null, and null == false is
        /// false, so the label falls back to TextResources.PurchasePackage. The same happens when
        /// the label itself is empty.
        /// </summary>
        public string InternetButtonText => _homeProfileModel.ZeroValueBonusDetail?.DataZeroLabel.IsEmpty() == false ?
            _homeProfileModel.ZeroValueBonusDetail?.DataZeroLabel : TextResources.PurchasePackage;

        /// <summary>
        /// There is no fallback here, so this is null whenever ZeroValueBonusDetail is missing.
        /// </summary>
        public Uri InternetDeeplinkButton => _homeProfileModel.ZeroValueBonusDetail?.DataZeroUrl;

        public string VoiceValue => !_homeProfileModel.SumOfVoice.IsEmpty() ? _homeProfileModel.SumOfVoice : "0";

        public string VoiceColor => !_homeProfileModel.ColorOfVoice.IsEmpty() ? _homeProfileModel.ColorOfVoice : "Red";

        public string VoiceButtonText => _homeProfileModel.ZeroValueBonusDetail?.VoiceZeroLabel.IsEmpty() == false ?
            _homeProfileModel.ZeroValueBonusDetail?.VoiceZeroLabel : TextResources.PurchasePackage;

        public Uri VoiceDeeplinkButton => _homeProfileModel.ZeroValueBonusDetail?.VoiceZeroUrl;
        public string SMSValue => !_homeProfileModel.SumOfSms.IsEmpty() ? _homeProfileModel.SumOfSms : "0";

        public string SMSColor => !_homeProfileModel.ColorOfSms.IsEmpty() ? _homeProfileModel.ColorOfSms : "Red";

        public string SMSButtonText => _homeProfileModel.ZeroValueBonusDetail?.SmsZeroLabel.IsEmpty() == false ?
            _homeProfileModel.ZeroValueBonusDetail?.SmsZeroLabel : TextResources.PurchasePackage;

        public Uri SMSDeeplinkButton => _homeProfileModel.ZeroValueBonusDetail?.SmsZeroUrl;

        /// <summary>
        /// Comes from StotalPoin and shows "0" when that is empty.
        /// </summary>
        public string SelvirioValue => !_homeProfileModel.StotalPoin.IsEmpty() ? _homeProfileModel.StotalPoin : "0";

        /// <summary>
        /// Passed through as is, unlike ColorButton below, which has a default.
        /// </summary>
        public string LabelButtton => _homeProfileModel.LabelButtton;

        public string ColorButton => !_homeProfileModel.ColorButton.IsEmpty() ? _homeProfileModel.ColorButton : "#EA008A";

        public string SubscriberName => !_homeProfileModel.SubscriberName.IsEmpty() ? _homeProfileModel.SubscriberName : "-";

        public string CreditBalance => !_homeProfileModel.CreditBalance.IsEmpty() ? _homeProfileModel.CreditBalance : "Rp. 0";

        public string ActiveUntil => !_homeProfileModel.ActiveUntil.IsEmpty() ? _homeProfileModel.ActiveUntil : "01/01/2002";

        /// <summary>
        /// Falls back to an empty string rather than a placeholder.
        /// </summary>
        public string ServerTime => !_homeProfileModel.ServerTime.IsEmpty() ? _homeProfileModel.ServerTime : "";

        public string ProfileName => _homeProfileModel.ProfileName;

        public string DeeplinkButton => _homeProfileModel.DeeplinkButton;

        public string Url => _homeProfileModel.Url;

        /// <summary>
        /// Both segmentation texts are null when CustomerSegmentation is absent.
        /// </summary>
        public string TitleSegmentation => _homeProfileModel.CustomerSegmentation?.Title;

        public string DescriptionSegmentation => _homeProfileModel.CustomerSegmentation?.Description;

        public EcommerceUrlModel EcommerceUrl => _homeProfileModel.EcommerceUrls;
    }

}
