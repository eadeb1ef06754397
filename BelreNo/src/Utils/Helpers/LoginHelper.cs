/*
 * Runs the app's login flows: OTP request and OTP login, social account, email and password, and
 * automatic login. Each flow wraps an AccountService call in one shared loading popup. It then
 * either reports a failure in a MessagePopup or hands the returned user to ExecuteAfterLogin. That
 * method runs later on the main thread: it updates App.Identity, checks lite mode on Android, and
 * replaces App.Current.MainPage depending on whether the identity is now authenticated.
 * ExecuteAfterLogin is not awaited, so each login method returns before the page switch happens.
 */
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using BelreNo.Socials;
using BelreNo.Utils.Enums;
using BelreNo.Pages.Authentications;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo.Utils.Helpers
{
    public static class LoginHelper
    {
        /// <summary>
        /// One popup instance serves every flow. Each method pushes it before its service call and
        /// removes that same instance right after the call returns.
        /// </summary>
        private static readonly LoadingMessagePopup LoadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);

        public static async Task<bool> RequestOtp(string msisdn)
        {
            // Only numbers that pass IsElleMex get an OTP request. Any other number skips the
            // service and the popups, and the method returns true.
            if (StringHelpers.IsElleMex(msisdn))
            {
                await BelreNo.NavigationService.PushPopup(LoadingPopup);
                //Get OTP from service
                var resultRequestOtp = await AccountService.GetOTP(msisdn);
                await BelreNo.NavigationService.RemovePopupPage(LoadingPopup);
                if (resultRequestOtp != null)
                {
                    if (resultRequestOtp.Status)
                    {
                        await BelreNo.NavigationService.PushPopup(new MessagePopup(TextResources.SendOTPMessage));
                    }
                    else
                    {
                        // On a rejected request the server's message is shown. If that message is
                        // empty, a hint to check the phone number is shown in its place.
                        await BelreNo.NavigationService.PushPopup(new MessagePopup(StringHelpers.IsEmpty(resultRequestOtp.Message) ? TextResources.PleaseCheckYourPhoneNumber : resultRequestOtp.Message));
                        return false;
                    }
                }
                else
                {
                    await BelreNo.NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// This method returns true on every path. The outcome shows only through ExecuteAfterLogin
        /// switching the main page, or through an error popup.
        /// </summary>
        public static async Task<bool> LoginWithOtp(string msisdn, string otp)
        {
            await BelreNo.NavigationService.PushPopup(LoadingPopup);
            var resutlLoginOtp = await AccountService.Login(msisdn, otp);
            await BelreNo.NavigationService.RemovePopupPage(LoadingPopup);
            if (resutlLoginOtp != null)
            {
                if (resutlLoginOtp.Status)
                {
                    ExecuteAfterLogin(resutlLoginOtp);
                }
                else
                {
                    await BelreNo.NavigationService.PushPopup(new MessagePopup(resutlLoginOtp.Message));
                }
            }
            else
            {
                await BelreNo.NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }
            return true;
        }

        //LOGIN SOCIAL ACCOUNT
        public static async Task<bool> LoginWithSocialAccount(CommonUser commonUser)
        {
            // Unlike the OTP and email flows, this one returns false when the reply is null or has
            // a failed status, so callers can tell failure from success.
            await BelreNo.NavigationService.PushPopup(LoadingPopup);
            var resultSocialLogin = await AccountService.LoginWithSocialMedia(commonUser);
            await BelreNo.NavigationService.RemovePopupPage(LoadingPopup);
            if (resultSocialLogin != null)
            {
                if (resultSocialLogin.Status)
                {
                    ExecuteAfterLogin(resultSocialLogin);
                }
                else
                {
                    await BelreNo.NavigationService.PushPopup(new MessagePopup(resultSocialLogin.Message));
                    return false;
                }
            }
            else
            {
                await BelreNo.NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                return false;
            }
            return true;

        }

        //LOGIN EMAIL
        public static async Task<bool> LoginWithEmail(string email, string password)
        {
            // Like LoginWithOtp, this returns true whether or not the login succeeded.
            await BelreNo.NavigationService.PushPopup(LoadingPopup);
            var resultLoginEmail = await AccountService.LoginWithEmail(email, password);
            await BelreNo.NavigationService.RemovePopupPage(LoadingPopup);
            if (resultLoginEmail != null)
            {
                if (resultLoginEmail.Status)
                {
                    ExecuteAfterLogin(resultLoginEmail);
                }
                else
                {
                    await BelreNo.NavigationService.PushPopup(new MessagePopup(resultLoginEmail.Message));
                }
            }
            else
            {
                await BelreNo.NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }
            return true;
        }
        //AUTO LOGIN
        public static async Task<bool> AutoLogin()
        {
            await BelreNo.NavigationService.PushPopup(LoadingPopup);
            var resultAutoLogin = await AccountService.AutoLogin();
            await BelreNo.NavigationService.RemovePopupPage(LoadingPopup);
            // The reply goes on without a null check. ExecuteAfterLogin reads it only through
            // user?.Message. With isAutoLogin true, an unauthenticated identity leads to RootPage
            // and no error popup.
            ExecuteAfterLogin(resultAutoLogin, true);
            return true;
        }
        //EXECUTE AFTER LOGIN
        private static void ExecuteAfterLogin(User user, bool isAutoLogin = false)
        {
            // The work is posted to the main thread and not awaited, so the caller's Task
            // completes before the identity update and page change. Exceptions inside are only
            // logged through the Console extension.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await BelreNo.NavigationService.PushPopup(new LoadingMessagePopup(TextResources.PleaseBePatient));

                    // The second argument is true for interactive logins and false for auto login.
                    App.Identity.Update(user, !isAutoLogin);

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // The lite check uses a short timeout of 5. The timeout is set back to 20
                        // afterwards, and later API calls use that value.
                        APIService.SetTimeOut(5);
                        /* Check Lite Endpoint */
                        var resultLite = await AccountService.IsLite();
                        APIService.SetTimeOut(20);
                        // A reply's Status decides lite mode. When the reply is null, the native
                        // IsLowDevice check decides. For example, Status false keeps lite mode off
                        // even on a device the native check would flag.
                        var lowDevice = resultLite?.Status ?? App.NativeHelper.IsLowDevice;
                        App.Identity.SetLowDevice(lowDevice);
                    }
                    else
                    {
                        // Other platforms skip the lite check and just wait 2000 ms, so the
                        // patience popup is visible before it is popped.
                        await Task.Delay(2000);
                    }
                    // Pops the topmost popup, which is the patience popup pushed at the start of
                    // this block.
                    await BelreNo.NavigationService.PopPopupPage();

                    // The page choice rests on App.Identity after Update, not on the reply itself.
                    // An authenticated identity goes to AfterLoginPage. A failed auto login falls
                    // back to RootPage, and a failed interactive login shows the user's message.
                    if (App.Identity.IsAuthenticated)
                    {
                        App.Current.MainPage = new Pages.Authentications.AfterLoginPage();
                    }
                    else
                    {
                        if (isAutoLogin)
                        {
                            App.Current.MainPage = new RootPage();
                        }
                        else
                        {
                            await BelreNo.NavigationService.PushPopup(new MessagePopup(user?.Message));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    ex.Console();
                }
            });
        }
    }
}
