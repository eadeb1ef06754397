/*
 * Logs the user in with a phone number and a one-time password, or automatically when the page is
 * opened with autoLogin set. The constructor stores the number, picks the logo and builds OnClick,
 * which checks the inputs and then requests a code when State is 0 or logs in when State is 1. A
 * successful login saves the token, updates App.Identity and starts device registration for
 * notifications without waiting for it. GoToAfterLogin then preloads products per category and
 * replaces the app's main page. The page is also its own binding context, and the focus handlers
 * recolour the underline of each entry.
 */
using BelreNo.Helpers;
using BelreNo.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPLoginPage : ContentPage
    {
        /// <summary>
        /// 0 means no code has been requested yet and 1 means the code can be entered. Only setting
        /// 1 changes the UI: the OTP layout and the resend label are shown on the main thread, so
        /// the setter can be called from any thread, and setting 0 hides nothing.
        /// </summary>
        public int State
        {
            get { return _state; }
            set
            {
                _state = value;
                if (_state == 1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OTPLayout.IsVisible = true;
                        ResendOTPLabel.IsVisible = true;
                    });
                }
            }
        }
        /// <summary>
        /// Built in the constructor; it refuses to run while LoginButton is disabled, which blocks
        /// a second submit while a request is still running.
        /// </summary>
        public Action OnClick { get; set; }

        private bool _autoLogin;
        /// <summary>
        /// The initializer skips the setter, so this default does not show the OTP layout by
        /// itself, yet it sends OnClick to Login unless State is set to 0.
        /// </summary>
        private int _state = 1;

        public OTPLoginPage(string phoneNumber, bool autoLogin = false)
        {
            InitializeComponent();
            try
            {
                // isShake
                App.PhoneNumber = phoneNumber;
                _autoLogin = autoLogin;
                // Prefills the number field; App.PhoneNumber keeps the number passed in even if
                // developer mode overwrites the field below.
                MSISDNEntry.Text = phoneNumber;
                App.IsShakePage = true;

                // Logo
                if (ThemeService.CurrentTheme != null)
                {
                    // A missing or empty Login value in the theme falls back to the bundled
                    // "logo_01" image.
                    LogoImage.Source = StringHelpers.IsEmpty(ThemeService.CurrentTheme.Login) ? "logo_01" : ThemeService.CurrentTheme.Login;
                }

                // DevMode
                if (Constant.DEVELOPER_MODE)
                {
                    MSISDNEntry.Text = Constant.DUMMY_MSIDN;
                }

                OnClick = async () =>
                {
                    try
                    {
                        if (!LoginButton.IsEnabled)
                            return;
                        if (StringHelpers.IsEmpty(MSISDNEntry.Text))
                        {
                            await ViewHelpers.ShowDialog(this, TextResources.PleaseInputYourNumber);
                            return;
                        }
                        // The code is required only in state 1, so in state 0 an empty code field
                        // still lets the request go ahead.
                        if (State == 1 && StringHelpers.IsEmpty(OTPEntry.Text))
                        {
                            await ViewHelpers.ShowDialog(this, TextResources.OTPAndNumberCannotBeEmpty);
                            return;
                        }
                        // The button is turned off for the whole request and back on after it;
                        // GetOtp and Login catch their own exceptions, so the line that turns it
                        // back on is still reached when they fail.
                        LoginButton.IsEnabled = false;
                        var msisdn = StringHelpers.NormalizePhoneNumber(MSISDNEntry.Text);
                        if (State == 0)
                            await GetOtp();
                        else
                            await Login();
                        LoginButton.IsEnabled = true;
                    }
                    catch(Exception ex)
                    {
                        DebugHelper.WriteLine("OTPLoginPage OTPLoginPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }                    
                };
                BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage OTPLoginPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }           
        }

        /// <summary>
        /// Async void override, so every exception is caught here and only logged.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GoogleAnalyticService.TrackPage(this);
                // Auto login is tried only when one of the connection types is cellular.
                // GoToAfterLogin runs either way and opens RootPage if the user is still not
                // authenticated.
                if (_autoLogin)
                {
                    //Auto login
                    if (App.Connectivity.ConnectionTypes.Any(c => c == Plugin.Connectivity.Abstractions.ConnectionType.Cellular))
                        await AutoLogin();
                    await GoToAfterLogin();
                }

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Shows a loading view and disables the resend label during the request. On success it
        /// sets State to 1, and in OTP_MODE it fills the code field with the code returned. A
        /// failed result shows the server message, or the connection message when that is null. The
        /// label and the loading view are restored on every path, including exceptions.
        /// </summary>
        private async System.Threading.Tasks.Task GetOtp()
        {
            try
            {
                await ViewHelpers.LoadingStartAsync(this, TextResources.RetreivingOneTimePassword);
                ResendOTPLabel.IsEnabled = false;
                var result = await AccountService.GetOTP(StringHelpers.NormalizePhoneNumber(MSISDNEntry.Text));
                if (result != null)
                {
                    if (result.Status)
                    {
                        State = 1;
                        if (Constant.OTP_MODE)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                OTPEntry.Text = result.Otp;
                            });
                        }
                    }
                    else
                        await ViewHelpers.ShowDialog(this, result.Message ?? TextResources.Message_ConnectionProblem);
                }
                else
                    await ViewHelpers.ShowDialog(this, TextResources.Message_ConnectionProblem);
                ResendOTPLabel.IsEnabled = true;
                await ViewHelpers.LoadingFinishAsync(this);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage GetOtp() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                ResendOTPLabel.IsEnabled = true;
                await ViewHelpers.LoadingFinishAsync(this);
            }
        }

        /// <summary>
        /// The loading view is closed right after the call, before any dialog is shown. Navigation
        /// happens only when the updated identity is authenticated. Otherwise the user stays on
        /// this page and no message is shown.
        /// </summary>
        private async System.Threading.Tasks.Task Login()
        {
            try
            {
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);
                var result = await AccountService.Login(StringHelpers.NormalizePhoneNumber(MSISDNEntry.Text), OTPEntry.Text);
                await ViewHelpers.LoadingFinishAsync(this);
                if (result != null)
                {
                    if (result.Status)
                    {
                        //Save Token From Login
                        Settings.Authorization = result.token;
                        //Login
                        PageService.Remove("HomePage");
                        App.Identity.Update(result);
                        if (App.Identity.IsAuthenticated)
                        {
                            // Fire-and-forget registration is not awaited, so navigation does not
                            // wait for it, and its result or failure is never observed here.
                            Task.Factory.StartNew(async () => { return await NotificationService.RegisterDevice(); });

                            GoogleAnalyticService.TrackEvent(this, "User", "Login", App.Identity.Msisdn);
                            await GoToAfterLogin();
                        }
                    }
                    else
                    {
                        await ViewHelpers.ShowDialog(this, result.Message);
                    }
                }
                else
                {
                    await ViewHelpers.ShowDialog(this, TextResources.Message_ConnectionProblem);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage Login() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                await ViewHelpers.LoadingFinishAsync(this);
            }
        }

        /// <summary>
        /// The identity update and the registration run in a main-thread block that is only queued,
        /// so this method can finish before that block has run. A null App.Identity is skipped and
        /// raises no exception.
        /// </summary>
        private async System.Threading.Tasks.Task AutoLogin()
        {
            try
            {
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);
                var result = await AccountService.AutoLogin(true);
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.Identity?.Update(result, false);
                    if (App.Identity != null && App.Identity.IsAuthenticated)
                    {
                        Task.Factory.StartNew(async () => { return await NotificationService.RegisterDevice(); });
                    }
                });
                await ViewHelpers.LoadingFinishAsync(this);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage AutoLogin() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Loads every ProductCategoryEnum value except SelviRio, and except Game on iOS, all at
        /// the same time. For example, an enum of five values that includes both of these loads
        /// three categories on iOS and four elsewhere. If any load throws, WhenAll throws, the main
        /// page is not replaced and the error is only logged.
        /// </summary>
        private async System.Threading.Tasks.Task GoToAfterLogin()
        {
            try
            {
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseBePatient);
                var productCategories = Enum.GetValues(typeof(ProductCategoryEnum)).Cast<ProductCategoryEnum>().ToList();
                productCategories.Remove(ProductCategoryEnum.SelviRio);
                if (Device.RuntimePlatform == Device.iOS)
                {
                    productCategories.Remove(ProductCategoryEnum.Game);
                }
                await Task.WhenAll(productCategories.Select(c => ProductService.ProductsPerCategory(c)).ToList());
                if (App.Identity.IsAuthenticated)
                    Application.Current.MainPage = new AfterLoginPage();
                else
                    Application.Current.MainPage = new RootPage();
                await ViewHelpers.LoadingFinishAsync(this);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage GoToAfterLogin() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Tapping the logo shows a toast with the device's network operator name.
        /// </summary>
        private void Logo_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.Toast.SendToast(App.DeviceIdentifier.GetNetworkOperatorName());
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("OTPLoginPage Logo_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Resend path: it calls GetOtp directly, so it skips OnClick's empty-number check and the
        /// LoginButton guard.
        /// </summary>
        private async void OTPRequest_Tapped(object sender, EventArgs e)
        {
            await GetOtp();
        }

        /// <summary>
        /// The number field's underline takes the theme colour on focus and the dark text colour on
        /// blur.
        /// </summary>
        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            entryLine.BackgroundColor = Constant.COLOR_THEME;
        }

        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
        }

        /// <summary>
        /// The same underline colouring, applied to the OTP field.
        /// </summary>
        void Handle_FocusedForOTP(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            entryLineForOTP.BackgroundColor = Constant.COLOR_THEME;
        }

        void Handle_UnfocusedForOTP(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            entryLineForOTP.BackgroundColor = Constant.COLOR_TEXT_DARK;
        }

    }
}
