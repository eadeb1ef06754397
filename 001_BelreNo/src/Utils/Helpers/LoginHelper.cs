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
        private static readonly LoadingMessagePopup LoadingPopup = new LoadingMessagePopup(TextResources.PleaseWait);

        public static async Task<bool> RequestOtp(string msisdn)
        {
            if (StringHelpers.IsElleMex(msisdn))
            {
                await NavigationService.PushPopup(LoadingPopup);
                //Get OTP from service
                var resultRequestOtp = await AccountService.GetOTP(msisdn);
                await NavigationService.RemovePopupPage(LoadingPopup);
                if (resultRequestOtp != null)
                {
                    if (resultRequestOtp.Status)
                    {
                        await NavigationService.PushPopup(new MessagePopup(TextResources.SendOTPMessage));
                    }
                    else
                    {
                        await NavigationService.PushPopup(new MessagePopup(StringHelpers.IsEmpty(resultRequestOtp.Message) ? TextResources.PleaseCheckYourPhoneNumber : resultRequestOtp.Message));
                        return false;
                    }
                }
                else
                {
                    await NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                    return false;
                }
            }

            return true;
        }
        public static async Task<bool> LoginWithOtp(string msisdn, string otp)
        {
            await NavigationService.PushPopup(LoadingPopup);
            var resutlLoginOtp = await AccountService.Login(msisdn, otp);
            await NavigationService.RemovePopupPage(LoadingPopup);
            if (resutlLoginOtp != null)
            {
                if (resutlLoginOtp.Status)
                {
                    ExecuteAfterLogin(resutlLoginOtp);
                }
                else
                {
                    await NavigationService.PushPopup(new MessagePopup(resutlLoginOtp.Message));
                }
            }
            else
            {
                await NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }
            return true;
        }

        //LOGIN SOCIAL ACCOUNT
        public static async Task<bool> LoginWithSocialAccount(CommonUser commonUser)
        {
            await NavigationService.PushPopup(LoadingPopup);
            var resultSocialLogin = await AccountService.LoginWithSocialMedia(commonUser);
            await NavigationService.RemovePopupPage(LoadingPopup);
            if (resultSocialLogin != null)
            {
                if (resultSocialLogin.Status)
                {
                    ExecuteAfterLogin(resultSocialLogin);
                }
                else
                {
                    await NavigationService.PushPopup(new MessagePopup(resultSocialLogin.Message));
                    return false;
                }
            }
            else
            {
                await NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
                return false;
            }
            return true;

        }

        //LOGIN EMAIL
        public static async Task<bool> LoginWithEmail(string email, string password)
        {
            await NavigationService.PushPopup(LoadingPopup);
            var resultLoginEmail = await AccountService.LoginWithEmail(email, password);
            await NavigationService.RemovePopupPage(LoadingPopup);
            if (resultLoginEmail != null)
            {
                if (resultLoginEmail.Status)
                {
                    ExecuteAfterLogin(resultLoginEmail);
                }
                else
                {
                    await NavigationService.PushPopup(new MessagePopup(resultLoginEmail.Message));
                }
            }
            else
            {
                await NavigationService.PushPopup(new MessagePopup(TextResources.MessageServiceProblemTryAgain));
            }
            return true;
        }
        //AUTO LOGIN
        public static async Task<bool> AutoLogin()
        {
            await NavigationService.PushPopup(LoadingPopup);
            var resultAutoLogin = await AccountService.AutoLogin();
            await NavigationService.RemovePopupPage(LoadingPopup);
            ExecuteAfterLogin(resultAutoLogin, true);
            return true;
        }
        //EXECUTE AFTER LOGIN
        private static void ExecuteAfterLogin(User user, bool isAutoLogin = false)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await NavigationService.PushPopup(new LoadingMessagePopup(TextResources.PleaseBePatient));

                    App.Identity.Update(user, !isAutoLogin);

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        APIService.SetTimeOut(5);
                        /* Check Lite Endpoint */
                        var resultLite = await AccountService.IsLite();
                        APIService.SetTimeOut(20);
                        var lowDevice = resultLite?.Status ?? App.NativeHelper.IsLowDevice;
                        App.Identity.SetLowDevice(lowDevice);
                    }
                    else
                    {
                        await Task.Delay(2000);
                    }
                    await NavigationService.PopPopupPage();

                    if (App.Identity.IsAuthenticated)
                    {
                        App.Current.MainPage = new AfterLoginPage();
                    }
                    else
                    {
                        if (isAutoLogin)
                        {
                            App.Current.MainPage = new RootPage();
                        }
                        else
                        {
                            await NavigationService.PushPopup(new MessagePopup(user?.Message));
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
