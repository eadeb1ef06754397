/*
 * Hosts the login flow: the page keeps exactly one swappable login view as the last child of
 * layoutLogin, handing each view this page as its Revamp.ILoginRevampHelper. The views are a phone
 * entry, an email form and an OTP form. There are three routes in: LoginSuccess for credential or
 * OTP results, GetOtp for requesting a code, and automatic login started from OnAppearing when the
 * page was built with autoLogin. Automatic login tries a SIM-network chain (token, MSISDN check,
 * IP login) when no number is stored, and otherwise falls back to AutoLogin. Every successful
 * route ends in GoToAfterLogin, which preloads product lists and then replaces the application's
 * main page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using BelreNo.Account;
using BelreNo.Controls.Popups;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginRevamp : ContentPage ,Revamp.ILoginRevampHelper
    {
        private int _state;
        /// <summary>
        /// Set once by the constructor and read on every OnAppearing, so each appearance of the
        /// page restarts automatic login while it is true.
        /// </summary>
        private bool _autoLogin;

        public int State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;

            }
        }

        /// <summary>
        /// With a null or empty msisdn the phone-entry view is shown; otherwise no entry view is
        /// added and an OTP is requested straight away. OtpClicked is async void, so the
        /// constructor returns before the OTP view exists.
        /// </summary>
        public LoginRevamp(string msisdn = null, bool autoLogin = false)
        {
            InitializeComponent();
            try
            {
                _autoLogin = autoLogin;
                // Contains matches any model string with "iPhone X" in it, so the extra 25 top and
                // 8 bottom padding applies to every such name, not one exact model.
                if (Device.RuntimePlatform == Device.iOS && App.IoSModel.Contains("iPhone X"))
                {
                    Padding = new Thickness(0, 25, 0, 8);
                }


                BindingContext = new LoginRevampViewModel();
               
                if (String.IsNullOrEmpty(msisdn))
                {
                    layoutLogin.Children.Add(new LoginView(this));
                }
                else
                {
                    OtpClicked(msisdn);
                }

               
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp LoginRevamp() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Runs three service calls in order, each gated on the previous one succeeding. Any failed
        /// step falls back to AutoLogin and still navigates via GoToAfterLogin. An exception is
        /// only logged, and no navigation happens from this method in that case.
        /// </summary>
        public async Task AutoLoginWithSIMNetwork()
        {
            try
            {
                // Records the step in progress: "1" token, "2" MSISDN check, "3" IP login. "0" is
                // written when the chain ends by success or fallback.
                Settings.AutoLoginApiNumber = "1";

                var autoLoginToken = await AccountService.getAutoLoginToken();
                if (autoLoginToken != null)
                {
                    Settings.AutoLoginApiNumber = "2";

                    var result = await AccountService.GetMSISDNAutoLogin(autoLoginToken.random_token);
                    // Only the exact, case-sensitive message "SUCCESS" continues the chain;
                    // anything else takes the fallback branch.
                    if (result != null && result.message.Equals("SUCCESS"))
                    {
                        try
                        {
                            Settings.AutoLoginApiNumber = "3";

                            User user = await AccountService.AutoLoginWithIP();

                            Settings.AutoLoginApiNumber = "0";


                            // A null user from the IP login leads to the stored-credential
                            // AutoLogin instead, followed by navigation.
                            if (user != null)
                            {
                                Settings.Authorization = user.token;
                                App.Identity.Update(user);

                                if (App.Identity != null)
                                {
                                    // If the updated identity is not authenticated, this branch
                                    // ends without finishing the loading indicator or navigating.
                                    if (App.Identity.IsAuthenticated)
                                    {
                                        // Device registration is started without awaiting it, so
                                        // navigation never waits for it and its result is
                                        // discarded.
                                        Task.Factory.StartNew(async () =>
                                        {
                                            var _isSuccess = await NotificationService.RegisterDevice();
                                        });
                                        
                                        if (!App.NativeHelper.IsLowDevice)
                                        {
                                            await ViewHelpers.LoadingFinishAsync(this);
                                   

                                            GoToAfterLogin();
                                        }
                                        else
                                        {
                                            await ViewHelpers.LoadingFinishAsync(this);
                                            GoToAfterLogin();
                                        }

                                    }
                                }
                            }
                            else
                            {
                                Settings.AutoLoginApiNumber = "0";
                                await AutoLogin();
                                await ViewHelpers.LoadingFinishAsync(this);
                              

                                GoToAfterLogin();
                            }

                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"LoginRevamp AutoLogin() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }

                    }
                    else
                    {
                        Settings.AutoLoginApiNumber = "0";
                        await AutoLogin();
                       

                        await ViewHelpers.LoadingFinishAsync(this);

                        GoToAfterLogin();
                    }

                }
                else
                {
                    Settings.AutoLoginApiNumber = "0";
                    await AutoLogin();
                  

                    await ViewHelpers.LoadingFinishAsync(this);

                    GoToAfterLogin();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp AutoLogin() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Sets the App-wide login and shake flags on each appearance. When _autoLogin is set, it
        /// shows a loading indicator and picks the route from whether a number is already stored on
        /// the identity.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GoogleAnalyticService.TrackPage(this);
                App.IsLoginPage = true;
                App.IsShakePage = true;
                if (_autoLogin)
                {
                    var languageName = App.Identity.Language.ToString();
                    await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);

                    DebugHelper.WriteLine("After check version and permission");

                    try
                    {
                        // No stored MSISDN means the number must come from the SIM network; with a
                        // number, the stored-credential AutoLogin is enough.
                        if (StringHelpers.IsEmpty(App.Identity?.Msisdn))
                        {
                            await AutoLoginWithSIMNetwork();
                        }
                        else
                        {
                            await AutoLogin();
                            await ViewHelpers.LoadingFinishAsync(this);
                          
                           GoToAfterLogin();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from either route surface to the user as a toast rather than
                        // only being logged.
                        ToastHelper.SendToastError(ex);

                    }

                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginPage OnAppearing() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

       
        /// <summary>
        /// Replaces whatever view is last in layoutLogin with a fresh phone-entry view and hides
        /// the close icon, returning the user to the first login step.
        /// </summary>
        void CloseIconTapped(object sender, EventArgs e)
        {
            try
            {
                imgClose.IsVisible = false;
                layoutLogin.Children.RemoveAt(layoutLogin.Children.Count - 1);
                layoutLogin.Children.Add(new LoginView(this));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp LoadingView() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Uses the same swap as CloseIconTapped but shows the close icon, which lets the user
        /// return to the phone-entry view.
        /// </summary>
        public void EmailClicked()
        {
            try
            {               
                imgClose.IsVisible = true;
                layoutLogin.Children.RemoveAt(layoutLogin.Children.Count - 1);
                layoutLogin.Children.Add(new EmailLoginView(this));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp EmailClicked() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Declared async void, so callers such as the constructor cannot await it or observe when
        /// the OTP view appears.
        /// </summary>
        public async void OtpClicked(string msisdn)
        {           
            try
            {            
                await GetOtp(msisdn);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp OtpClicked() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        
        }

        /// <summary>
        /// Has three outcomes. A null result shows the credentials dialog. Status false shows the
        /// server message in a popup titled by isOTP. Status true applies the new identity and
        /// token, starts device registration, tracks the login and navigates. An authenticated
        /// check failing after the update ends silently.
        /// </summary>
        public async Task LoginSuccess(User result, bool isOTP)
        {
            try
            {
                if (result != null)
                {

                    if (result.Status)
                    {
                        // Clears the entry registered under "HomePage" before the new identity is
                        // applied.
                        PageService.Remove("HomePage");
                        App.Identity.Update(result, true);
                        Settings.Authorization = result.token;

                        if (App.Identity.IsAuthenticated)
                        {
                            System.Threading.Tasks.Task.Factory.StartNew(async () =>
                            {
                                var _isSuccess = await NotificationService.RegisterDevice();
                            });

                            GoogleAnalyticService.TrackEvent(this, "User", "Login", App.Identity.Msisdn);
                            GoToAfterLogin();

                        }
                    }
                    else
                    {
                        await Navigation.PushPopupAsync(new MessagePopup(result.Message, (isOTP ? TextResources.WrongOTPTitle : TextResources.LoginFailed)));
                    }

                }
                else
                {
                    await ViewHelpers.ShowDialog(this, TextResources.Credentials);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp LoginSuccess() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Normalizes the number only for the request; OtpLoginView receives msisdn as given. The
        /// finally block ends the loading indicator on every path, including exceptions.
        /// </summary>
        async Task GetOtp(string msisdn)
        {
            try
            {
                await ViewHelpers.LoadingStartAsync(this, TextResources.RetreivingOneTimePassword);
                var result = await AccountService.GetOTP(StringHelpers.NormalizePhoneNumber(msisdn));
                if (result != null)
                {
                    if (result.Status)
                    {
                        // When the request succeeds but Constant.OTP_MODE is off, nothing is shown
                        // and the current view stays.
                        if (Constant.OTP_MODE)
                        {
                            await Navigation.PushPopupAsync(new MessagePopup(result.Message, TextResources.AuthenticationCode));
                            imgClose.IsVisible = true;
                            // Removes the current last child before adding the OTP view, keeping
                            // one hosted view in layoutLogin.
                            layoutLogin.Children.RemoveAt(layoutLogin.Children.Count - 1);
                            layoutLogin.Children.Add(new OtpLoginView(this, msisdn, false));
                        }

                    }
                    else
                    {
                        // Prefers the server's message and falls back to the generic connection
                        // text when it is null.
                        await ViewHelpers.ShowDialog(this, result.Message ?? TextResources.Message_ConnectionProblem);

                    }
                }
                else
                {
                    await ViewHelpers.ShowDialog(this, TextResources.Message_ConnectionProblem);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp GetOtp() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
            finally
            {
                await ViewHelpers.LoadingFinishAsync(this);
            }

        }

        /// <summary>
        /// Logs in with stored credentials through AccountService.AutoLogin(true). A null result
        /// leaves the identity untouched. This method never navigates; each caller calls
        /// GoToAfterLogin itself afterwards.
        /// </summary>
        public async Task AutoLogin()
        {
            try
            {
                var result = await AccountService.AutoLogin(true);

                if (result != null)
                {
                    App.Identity.Update(result);

                    if (App.Identity != null)
                    {
                        if (App.Identity.IsAuthenticated)
                        {
                            Task.Factory.StartNew(async () =>
                            {
                                var _isSuccess = await NotificationService.RegisterDevice();
                            });
                            
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"LoginRevamp AutoLogin() ===> {ex.Message}\n{ex.StackTrace}", true);
            }



        }


        /// <summary>
        /// Queues its work on the main thread and returns at once, so callers continue before
        /// products load or the main page changes.
        /// </summary>
        public void GoToAfterLogin()
        {
            string languageName = App.Identity.Language.ToString();

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The stored local language key is compared with Constant.EnglishVal, and only
                    // a match selects the PleaseBePatientGettingReady text; a missing key yields
                    // null and the other text.
                    if(App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null,null)== Constant.EnglishVal)
                    {
                        await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseBePatientGettingReady);
                    }
                    else
                    {
                        await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseBePatient);
                    }
                    
                    // Starts from every ProductCategoryEnum value and removes the excluded ones.
                    // Game is excluded only on iOS. List.Remove on a value already absent just
                    // returns false.
                    var categorylist = Enum.GetValues(typeof(ProductCategoryEnum)).Cast<ProductCategoryEnum>().ToList();
                    categorylist.Remove(ProductCategoryEnum.SelviRio);
                    
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        categorylist.Remove(ProductCategoryEnum.Game);
                    }


                    categorylist.Remove(ProductCategoryEnum.NCO);
                    categorylist.Remove(ProductCategoryEnum.Home);
                    categorylist.Remove(ProductCategoryEnum.ZenvezaProduct);

                    // Requests page 1 for every remaining category concurrently. If any request
                    // throws, WhenAll rethrows, the catch only logs, and the main page is not
                    // replaced.
                    await Task.WhenAll(categorylist.Select(c => ProductService.ProductsPerCategory(c, 1, false)).ToList());

                    await ViewHelpers.LoadingFinishAsync(this);

                    // Both branches install a new RootPage; authentication only changes the log
                    // line.
                    if (App.Identity.IsAuthenticated)
                    {
                        DebugHelper.WriteLine("User Authenticated");
                        Application.Current.MainPage = new RootPage() { };
                    }
                    else
                    {
                        DebugHelper.WriteLine("User NOT Authenticated");
                        Application.Current.MainPage = new RootPage() { };
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine($"LoginRevamp GoToAfterLogin() ===> {ex.Message}\n{ex.StackTrace}", true);
                }
            });
        }
    }
}
