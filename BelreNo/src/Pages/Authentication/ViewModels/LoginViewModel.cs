/*
 * Backs the login screen, where one field holds either a phone number or an email address and is
 * prefilled with the last user saved in preferences. Phone login requests a one-time code and
 * opens the code page with the same number. Email and social-media login send credentials, save
 * the returned user, open the personalization page and log analytics events. Each request checks
 * and sets IsBusy, so a second tap while one is in flight is ignored. Failures show up through
 * error-message setters that also raise the matching flag, while exceptions are only logged.
 */
using BelreNo.Models.Account;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Windows.Input;
using BelreNo.Pages.Account;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.Authentication.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        string phoneNumberOrEmail;
        string phoneNumberErrorMessage;
        bool isErrorPhoneNumber;
        string passwordErrorMessage;
        bool isErrorPassword;
        bool isEmailLogin;

        public LocalizedString LoginLabel
        {
            get => loginLabel;
            set => SetProperty(ref loginLabel, value);
        }

        public string PhoneNumberOrEmail
        {
            get => phoneNumberOrEmail;
            set => SetProperty(ref phoneNumberOrEmail, value);
        }

        /// <summary>
        /// Setting any message, even null, turns IsErrorPhoneNumber on. Clearing the flag has to be
        /// done separately.
        /// </summary>
        public string PhoneNumberErrorMessage
        {
            get => phoneNumberErrorMessage;
            set
            {
                IsErrorPhoneNumber = true;
                SetProperty(ref phoneNumberErrorMessage, value);
            }
        }

        public bool IsErrorPhoneNumber
        {
            get => isErrorPhoneNumber;
            set => SetProperty(ref isErrorPhoneNumber, value);
        }

        public string PasswordErrorMessage
        {
            get => passwordErrorMessage;
            set
            {
                IsErrorPassword = true;
                SetProperty(ref passwordErrorMessage, value);
            }
        }

        public bool IsErrorPassword
        {
            get => isErrorPassword;
            set => SetProperty(ref isErrorPassword, value);
        }

        public bool IsEmailLogin
        {
            get => isEmailLogin;
            set => SetProperty(ref isEmailLogin, value);
        }

        /// <summary>
        /// BuySimAction ignores its parameter, so the command works with or without one.
        /// </summary>
        public ICommand BuySimCommand => new Command(BuySimAction);

        /// <summary>
        /// A lambda is used rather than a fixed string so that LocalizedString can read
        /// TextResources again when the culture changes.
        /// </summary>
        LocalizedString loginLabel = new LocalizedString(() => TextResources.LoginLabel);

        public LoginViewModel()
        {
            PhoneNumberOrEmail = AppPreferences.GetLastLoginUser();
        }

        internal async void RequestOtp()
        {
            // This is reset before the busy check, so the screen leaves email mode even when the
            // tap is otherwise ignored.
            IsEmailLogin = false;

            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The field is sent as the phone number, and the code page receives the same
                // value, so requesting the code and logging in with it use one number.
                var result = await AuthService.RequestOtp(PhoneNumberOrEmail);
                if (result != null)
                {
                    if (result.Status)
                    {
                        await Utils.NavigationService.Push(new OneTimePasswordPage(PhoneNumberOrEmail));
                    }
                    else
                    {
                        // A false Status is always shown as an unregistered number, whatever the
                        // server replied. A null result is shown as a connection failure.
                        PhoneNumberErrorMessage = TextResources.NumberNotRegistered;
                    }
                }
                else
                {
                    PhoneNumberErrorMessage = TextResources.UnableToConnectTryAgain;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "RequestOtp");
            }
            finally
            {
                IsBusy = false;
            }
        }

        internal async void LoginWithSocialMedia(string media, string token, string tokenSecret)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The media name is lowercased for the service but logged to analytics as given;
                // for example, "Media" is sent as "media".
                var result = await AuthService.LoginWithSocialMedia(media.ToLower(), token, tokenSecret);
                if (result != null)
                {
                    if (result.Status)
                    {
                        // Saving and navigation are both awaited in order. If saving throws,
                        // navigation and analytics are skipped and the exception is only logged.
                        await AppPreferences.SaveUser(result);
                        await Utils.NavigationService.Push(new PersonalizationPage(true), false);
                        
                        AnaltyticsService.LogEvent("Login", "Method", media);
                        // The same login is logged twice: once under "Login" with a single
                        // parameter, and once under "login" with a parameter dictionary.
                        AnaltyticsService.LogEvent("login", new System.Collections.Generic.Dictionary<string, string> { { "method", media } });
                    }
                    else
                    {
                        // A rejection shows the server's message under the password field, because
                        // the setter also raises IsErrorPassword.
                        PasswordErrorMessage = result.Message;
                    }
                }
                else
                {
                    PasswordErrorMessage = TextResources.UnableToConnectTryAgain;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "LoginWithEmail");
            }
            finally
            {
                IsBusy = false;
            }
        }

        internal async void LoginWithEmail(string password)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The shared field is used as the email address here. A result with a false Status
                // surfaces its message like the social-media path.
                Models.Account.User result = await AuthService.LoginWithEmail(PhoneNumberOrEmail, password);
                if (result != null)
                {
                    if (result.Status)
                    {
                        await AppPreferences.SaveUser(result);
                        await Utils.NavigationService.Push(new PersonalizationPage(true), false);

                        AnaltyticsService.LogEvent("Login", "Method", "Email");
                        AnaltyticsService.LogEvent("login", new System.Collections.Generic.Dictionary<string, string> { { "method", "Email" } });
                    }
                    else
                    {
                        PasswordErrorMessage = result.Message;
                    }
                }
                else
                {
                    PasswordErrorMessage = TextResources.UnableToConnectTryAgain;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "LoginWithEmail");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// This opens the purchase page only when preferences hold a URL; without one, the tap does
        /// nothing. The push is not awaited.
        /// </summary>
        void BuySimAction(object obj)
        {
            var url = AppPreferences.GetPurchaseSimCardUrl();

            if (url != null)
            {
                Utils.NavigationService.Push(new WebViewPage(url), true);
                
            }
        }
    }
}
