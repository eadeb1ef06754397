/*
 * Edits the user's settings: promo request count, pull notifications, language and app mode. The
 * constructor copies the current values from App.Identity. SaveAction asks for confirmation before
 * writing them back through UpdateSettings and rebuilding the root page. The promo count is kept
 * as digits within the identity's min and max thresholds.
 */
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using BelreNo.Models.User;
using BelreNo.Pages.Accounts;
using BelreNo.Pages.CustomerServices;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
    public class SettingPageViewModel : NewBaseViewModel
    {
        private UserLanguage _selectedLanguage;
        private UserAppMode _selectedAppMode;
        public ICommand SaveCommand => new Command(SaveAction);
        public ICommand PrivacyPolicyCommand => new Command(PrivacyPolicyAction);
        public string InfoPromoText
        {
            get
            {
                string textPromo = "";
                // Remaining promos are shown only when API_ENDPOINT lacks the checked host text. A
                // negative count shows as 0. For example, left -2, min 1, max 5 gives "Remain
                // Promo For Today : 0, Min : 1, Max : 5".
                if (!Constant.API_ENDPOINT.Contains("mobileapp.example"))
                {
                    textPromo = "Remain Promo For Today : " + (App.Identity.PromoThresholdLeft < 0 ? 0 : App.Identity.PromoThresholdLeft).ToString() + ", ";
                }
                return string.Format(textPromo + "Min : {0}, Max : {1}", App.Identity.MinThreshold, App.Identity.MaxThreshold);
            }
        }

        private bool _isNotificationTurnOn = true;
        public bool IsNotificationTurnOn
        {
            get => _isNotificationTurnOn;
            set 
            {
                _isNotificationTurnOn = value;
                OnPropertyChanged(nameof(IsNotificationTurnOn));
            }
        }
        public bool IsAuthenticated => App.Identity.IsAuthenticated;
        private string _numberRequestPromo = "1";
        public string NumberRequestPromo
        {
            get => _numberRequestPromo;
            // Non-digits are stripped first, then the number is clamped. With min 1 and max 10,
            // "12a" becomes "10" and "0" becomes "1". Empty text stays empty; SaveAction fills it
            // later. Digits too long for int are kept unclamped. A null value makes Regex.Replace
            // throw.
            set
            {
                string result = Regex.Replace(value, @"[^0-9]", "");
                if (int.TryParse(result, out int temp))
                {
                    if (temp > App.Identity.MaxThreshold)
                    {
                        _numberRequestPromo = App.Identity.MaxThreshold.ToString();
                    }
                    else if (temp < App.Identity.MinThreshold)
                    {
                        _numberRequestPromo = App.Identity.MinThreshold.ToString();
                    }
                    else
                    {
                        _numberRequestPromo = temp.ToString();
                    }
                }
                else
                {
                    _numberRequestPromo = result;
                }
                OnPropertyChanged(nameof(NumberRequestPromo));
            }
        }
        /// <summary>
        /// Distinct drops repeats when enum names share a value, so the picker lists each language
        /// once.
        /// </summary>
        public List<UserLanguage> ListLanguange => Enum.GetValues(typeof(UserLanguage)).Cast<UserLanguage>().Distinct().ToList();
        public UserLanguage SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                _selectedLanguage = value;
                OnPropertyChanged(nameof(SelectedLanguage));
            }
        }
        public List<UserAppMode> ListAppMode => Enum.GetValues(typeof(UserAppMode)).Cast<UserAppMode>().ToList();
        public UserAppMode SelectedAppMode
        {
            get => _selectedAppMode;
            set
            {
                _selectedAppMode = value;
                OnPropertyChanged(nameof(SelectedAppMode));
            }

        }
        public SettingPageViewModel()
        {
            // Assigning through the setter clamps the stored threshold to the current min and max.
            NumberRequestPromo = App.Identity.PromoThreshold.ToString();
            // Notifications show as on only when enabled in the identity and the user is logged
            // in.
            IsNotificationTurnOn = App.Identity.PullNotificationEnable && IsAuthenticated;
            SelectedLanguage = App.Identity.Language;
            SelectedAppMode = App.Identity.AppMode;
        }
        private void SaveAction(object obj)
        {
            // An empty count is replaced with the minimum before logging and saving.
            if (StringHelpers.IsEmpty(NumberRequestPromo))
            {
                NumberRequestPromo = App.Identity.MinThreshold.ToString();
            }
            MessageHelper.Console(
                $"Languange : {SelectedLanguage}" +
                $"\nApp Mode : {SelectedAppMode}" +
                $"\nPull Notifcation Status : {IsNotificationTurnOn}" +
                $"\nRequest Pull Notifcation : {NumberRequestPromo}"
                );
            // The popup is not awaited. Only Yes writes the settings; No only closes it. After
            // saving, MainPage is replaced with a new RootPage, so pages are rebuilt with the new
            // language and mode.
            NavigationService.MainMasterDetail.Navigation.PushPopupAsync(new AlertPopup($"{TextResources.AreYouSureYouWantToSaveChanges}", "", TextResources.Yes, new Action(() =>
            {
                // Save
                App.Identity.UpdateSettings(this);
                Xamarin.Forms.Application.Current.MainPage = new RootPage();
            }), TextResources.No, new Action(() =>
            {
                //Close Pop Up
            })));
        }
        private void PrivacyPolicyAction(object obj)
        {
            try
            {
                // Opens the privacy URL from the native helper; a failure is only logged.
                NavigationService.PushPage(new WebViewPage(App.NativeHelper.PrivacyUrl, false));
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
    }
}
