/*
 * A Xamarin.Forms login screen that either asks for a one-time password for a typed phone number
 * or, when created with autoLogin, signs in without input. Taps go through the OnClick delegate,
 * which validates the entry, disables the button and calls GetOtp; GetOtp shows a loading
 * indicator, requests the code from AccountService and opens OTPLoginPage on success. With
 * autoLogin set, OnAppearing runs PermissionCheck, then AutoLogin, then GoToAfterLogin, which
 * preloads product categories and replaces the app's main page. Errors are mostly written to
 * DebugHelper rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo;
using BelreNo.Controls;
using BelreNo.Localization;
using Xamarin.Forms;
using BelreNo.Helpers;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class LoginPage : ContentPage
    {

        /// <summary>
        /// Assigned in the constructor; null until then.
        /// </summary>
        public Action OnClick { get; set; }
        /// <summary>
        /// Only the value 0 makes OnClick request an OTP; this class never assigns it, so it stays
        /// 0 unless set from outside.
        /// </summary>
        public int State { get { return _state; } set { _state = value; } }
        int _state;
        bool _autoLogin;

        public LoginPage(bool autoLogin = false)
        {
            InitializeComponent();
            try
            {
               
                // The app-wide phone number is reset to empty every time this page is built.
                App.PhoneNumber = "";
                _autoLogin = autoLogin;
                // In developer mode the entry is prefilled so the number need not be typed.
                if (Constant.DEVELOPER_MODE)
                {
                    MSISDNEntry.Text = Constant.DUMMY_MSIDN;
                }

                

                // Tapping the logo shows the network operator name as a toast.
                logo_welratra_plus.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command((obj) =>
                    {
                        App.Toast.SendToast(App.DeviceIdentifier.GetNetworkOperatorName());
                    }),
                });

                OnClick = async () =>
                {

                    // The button is disabled while a request runs, so a second tap during that
                    // time returns here without starting another request.
                    if (!LoginButton.IsEnabled)
                        return;

                    if (StringHelpers.IsEmpty(MSISDNEntry.Text))
                    {
                        await this.ShowDialog(TextResources.PleaseInputYourNumber);
                        return;
                    }
                    LoginButton.IsEnabled = false;
                    var normalizedPhoneNumber = StringHelpers.NormalizePhoneNumber(MSISDNEntry.Text);
                    if (State == 0)
                    {
                        await GetOtp();
                    }
                    // Reached after every GetOtp call, because GetOtp catches its own exceptions,
                    // so the button is always enabled again.
                    LoginButton.IsEnabled = true;
                    return;
                };

                // The page is its own binding context, so XAML bindings resolve against properties
                // such as OnClick.
                BindingContext = this;
            }
            catch (Exception ex) 
            {

                // A failure here is only logged; the page is still created, possibly with OnClick
                // left null.
                DebugHelper.WriteLine("LoginPage LoginPage() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);

            }
        }
		/// <summary>
		/// Being async void, exceptions after the first await cannot reach the caller, hence the
		/// local catch blocks.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
            try
            {
                GoogleAnalyticService.TrackPage(this);
                if (_autoLogin)
                {
                    await this.LoadingStartAsync(TextResources.PleaseWait);
                    // The auto-login steps run inside the callback handed to PermissionCheck, not
                    // directly after this line.
                    VersionService.PermissionCheck(async () =>
                    {
                        DebugHelper.WriteLine("After check version and permission");
                        try
                        {
                            await this.AutoLogin();
                            await this.LoadingFinishAsync();
                            // Runs even when AutoLogin did not authenticate; GoToAfterLogin then
                            // chooses RootPage because IsAuthenticated is false.
                            this.GoToAfterLogin();
                        }
                        catch (Exception ex)
                        {
                            ToastHelper.SendToastError(ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {

                DebugHelper.WriteLine("LoginPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);
            }
		}
        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // The underline takes the theme colour while the entry has focus.
                entryLine.BackgroundColor = Constant.COLOR_THEME;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("LoginPage Handle_Focused() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);
            }
        }

        private void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Losing focus sets the underline back to the dark text colour.
                entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("LoginPage Handle_Unfocused() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);
            }
        }

        async Task GetOtp()
        {
            try
            {
                await this.LoadingStartAsync(TextResources.RetreivingOneTimePassword);
                // The number is normalized and trimmed before being sent.
                var response = await AccountService.GetOTP(StringHelpers.NormalizePhoneNumber(MSISDNEntry.Text).Trim());
                if (response != null)
                {
                    // If Status is true but OTP_MODE is off, no dialog or navigation occurs; only
                    // the loading indicator is closed in finally.
                    if (response.Status)
                    {
                        if (Constant.OTP_MODE)
                        {
                            await this.Navigation.PushModalAsync(new OTPLoginPage(MSISDNEntry.Text));
                            return;
                        }
                    }
                    else
                    {
                        // A null server message falls back to the generic connection-problem text.
                        await this.ShowDialog(response.Message ?? TextResources.Message_ConnectionProblem);
                        return;
                    }
                }
                else
                {
                    await this.ShowDialog(TextResources.Message_ConnectionProblem);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("LoginPage GetOtp() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);

            }
            finally
            {
                // Runs on every path, including the early returns after navigation or a dialog, so
                // the loading indicator is always dismissed.
                await this.LoadingFinishAsync();
            }
        }

        public async Task AutoLogin()
        {
            try
            {
                var result = await AccountService.AutoLogin(true);
                if (result != null && result.Status)
                {
                    // The identity is updated from the result before its authentication state is
                    // checked.
                    App.Identity.Update(result);
                    if (App.Identity != null && App.Identity.IsAuthenticated)
                    {
                        // Device registration is started without being awaited, so AutoLogin
                        // returns without waiting for it.
                        Task.Factory.StartNew(async () =>
                        {
                            return await NotificationService.RegisterDevice();
                        });
                        var isLowDevice = App.NativeHelper.IsLowDevice;
                      
                    }
                }
            }
            catch (Exception ex)
            {

                DebugHelper.WriteLine("LoginPage AutoLogin() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);
            }
        }

        public void GoToAfterLogin() 
        {
            // The work is posted to the main thread because it shows loading UI and replaces
            // MainPage.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await this.LoadingStartAsync(TextResources.PleaseBePatient);
                    // Every value of ProductCategoryEnum is collected into a list.
                    var categories = ((ProductCategoryEnum[])Enum.GetValues(typeof(ProductCategoryEnum))).Cast<ProductCategoryEnum>().ToList();
                    // SelviRio is always excluded and Game only on iOS; with five enum values, iOS
                    // would load three categories and other platforms four.
                    categories.Remove(ProductCategoryEnum.SelviRio);
                    if (Device.RuntimePlatform == Device.iOS) 
                    {
                        categories.Remove(ProductCategoryEnum.Game);
                    }
                    // All category loads run concurrently; an exception from any of them reaches
                    // the catch below, and no page change happens.
                    await Task.WhenAll(categories.Select(c => ProductService.ProductsPerCategory(c)).ToList());
                    await this.LoadingFinishAsync();

                    // The new root depends on the identity's state after loading, not on whether
                    // AutoLogin succeeded.
                    if (App.Identity.IsAuthenticated)
                    {
                        DebugHelper.WriteLine("User Authenticated");
                        Application.Current.MainPage = new AfterLoginPage();
                    }
                    else
                    {
                        DebugHelper.WriteLine("User NOT Authenticated");
                        Application.Current.MainPage = new RootPage();
                    }
                }
                catch (Exception ex)
                {

                    DebugHelper.WriteLine("LoginPage GoToAfterLogin() ===> " + ex.Message + "\n" + ex.StackTrace, isError: true);
                }
            });
        }

    }
}
