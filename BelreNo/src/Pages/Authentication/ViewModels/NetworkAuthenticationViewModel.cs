/*
 * Runs the startup gate for the app. After a two-second pause it checks network access and the app
 * version, then tries an auto-login and loads system configuration, and finally opens the main
 * page, going through the terms page when needed. Each step keeps a pass flag, so a retry, or
 * continuing from the update popup, reruns only the steps that have not passed yet. IsBusy stops
 * two runs from overlapping. ShowError releases IsBusy and sets IsRetry so the view can offer a
 * retry.
 */
using BelreNo.Models;
using BelreNo.Models.Account;
using BelreNo.Pages.Authentication.Popups;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelreNo.Pages.Authentication.ViewModels
{
    public class NetworkAuthenticationViewModel : BaseViewModel
    {

        #region Constructor

        public NetworkAuthenticationViewModel()
        {
        }

        #endregion Constructor

        #region Properties
        bool[] statusCheck = new bool[] { false, false, false };

        private bool isCheckAppVersionPass;
        private bool isCheckZenvezaConnectionPass;
        private bool isGetSystemConfigruationPass;

        public bool IsHold { get; set; }

        private bool isRetry;

        public bool IsRetry
        {
            get { return isRetry; }
            set { SetProperty(ref isRetry, value); }
        }

        private string errorMessage;

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { SetProperty(ref errorMessage, value); }
        }

        private string loadingMessage;

        public string LoadingMessage
        {
            get { return loadingMessage; }
            set { SetProperty(ref loadingMessage, value); }
        }

        #endregion Properties

        #region Methods

        internal async void Check()
        {
            // The pause comes before the busy check, so every call waits two seconds even while
            // another run is in progress.
            await Task.Delay(2000);

            // Cleared on every attempt. If it becomes true while the later steps are awaited,
            // ContinueChecking shows an error instead of navigating.
            IsHold = false;

            // IsBusy is cleared only by ShowError or when the update popup is shown, so a run that
            // reaches navigation leaves it set.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Check internet connectivity
            if (Connectivity.NetworkAccess == NetworkAccess.None)
            {
                // Returns before any pass flag changes, so a retry starts from the version check
                // again.
                ShowError(TextResources.NoNetworkConnectionTryAgain);

                return;
            }

            // Once the version check has passed, a retry skips it.
            if (!isCheckAppVersionPass)
            {
                // Check application version
                isCheckAppVersionPass = await CheckAppVersion();
            }

            // When this is false, either an error or the update popup is showing. The popup's
            // continue callback resumes the chain.
            if (isCheckAppVersionPass)
            {
                ContinueChecking();
            }
        }

       

        /// <summary>
        /// Returns true only when the response status is true and the update type is neither
        /// Optional nor Required. A null response, a false status or an exception shows an error
        /// and returns false.
        /// </summary>
        private async Task<bool> CheckAppVersion()
        {
            try
            {
                LoadingMessage = TextResources.CheckingTheApplicationVersion;

                VersionUpdate response = await SettingService.CheckAppVersion();

                if (response?.Status ?? false)
                {
                    // Show update version popup
                    switch (response.UpdateType)
                    {
                        case VersionUpdateType.Optional:
                        case VersionUpdateType.Required:
                            // The same popup serves both update types. Its first callback opens
                            // the store link, and its second closes the popup and resumes with
                            // ContinueChecking.
                            await Utils.NavigationService.PushPopup(new UpdateVersionPopup(response.UpdateType,
                                () =>
                                {
                                    Launcher.TryOpenAsync(response.Link);
                                },
                                async () =>
                                {
                                    await PopupNavigation.Instance.PopAsync(true);

                                    ContinueChecking();
                                }));

                            // IsBusy is released here without calling ShowError, so IsRetry and
                            // ErrorMessage keep their earlier values while the popup is open.
                            IsBusy = false;
                            return false;
                    }

                    return true;
                }

                ShowError(TextResources.UnableToConnectTryAgain);

                return false;
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(CheckAppVersion), true);

                ShowError(TextResources.UnableToConnectTryAgain);

                return false;
            }
        }


        /// <summary>
        /// Runs the remaining checks one after another, skipping any that already passed. It
        /// navigates only when all three flags are true and IsHold is false, and shows an error
        /// otherwise.
        /// </summary>
        private async void ContinueChecking()
        {
            IsRetry = false;

            // Sets the version flag to true because the popup path reaches here after
            // CheckAppVersion returned false.
            isCheckAppVersionPass = IsBusy = true;

            if (!isCheckZenvezaConnectionPass)
            {
                // Check ZenvezaConnection
                isCheckZenvezaConnectionPass = await CheckZenvezaConnection();
            }

            if (!isGetSystemConfigruationPass)
            {
                // Get System Configuration
                isGetSystemConfigruationPass = await GetSystemConfiguration();
            }

            // IsHold is read only after the awaits, so a hold requested during loading still stops
            // navigation.
            if (isCheckAppVersionPass && isCheckZenvezaConnectionPass && isGetSystemConfigruationPass && !IsHold)
            {
                ExecuteToMainPage(AppPreferences.IsAuthenticated());
            }
            else
            {
                ShowError(TextResources.UnableToConnectTryAgain);
            }
        }

        /// <summary>
        /// Check status of ZenvezaConnection.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CheckZenvezaConnection()
        {
            // A user who is already authenticated skips the auto-login call.
            if(AppPreferences.IsAuthenticated())
            {
                return true;
            }

            try
            {
                LoadingMessage = TextResources.CheckZenvezaNetworkConnection;

                Models.Account.User data = await AuthService.AutoLogin();

                if (data?.Status == true)
                {
                    // Save user.
                    await AppPreferences.SaveUser(data);
                }

                // Returns true whatever the outcome, even after an exception, so this step never
                // blocks startup. A user is saved only when the response status is true.
                return true;
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(CheckZenvezaConnection));

                return true;
            }
        }

        /// <summary>
        /// Stores four values from the configuration. A null response or an exception returns
        /// false, so the next retry fetches the configuration again.
        /// </summary>
        private async Task<bool> GetSystemConfiguration()
        {
            try
            {
                LoadingMessage = TextResources.PleaseWait;

                var data = await SettingService.GetSystemConfiguration();

                if (data != null)
                {
                    AppPreferences.SetEcommerceUrl(data.EcommerceUrl);
                    AppPreferences.SetPurchaseSimCardUrl(data.PurchaseSimCardUrl);
                    AppPreferences.SetSydaRexUrl(data.SydaRexUrl);
                    AppPreferences.SetSearchPlaceholder(data.SearchPlaceholder);

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(GetSystemConfiguration));

                return false;
            }
        }

        private async void ExecuteToMainPage(bool isLoggedIn)
        {
            string secretKey = await AppPreferences.GetSecretKey();

            // A stored login with an empty secret key counts as logged out. Preferences are
            // cleared, and the terms page is skipped.
            if (isLoggedIn && StringHelper.IsEmpty(secretKey))
            {
                AppPreferences.Clear();

                isLoggedIn = false;
            }

            // The same action either runs directly or is handed to TermAndConditionPage. Either
            // way the root is replaced by MainPage inside a NavigationPage.
            Action action = new Action(() =>
            {
                Utils.NavigationService.ChangePage(new Xamarin.Forms.NavigationPage(new MainPage()));
            });

            if (isLoggedIn && !AppPreferences.IsTermAndConditionAgreed())
            {
                await Utils.NavigationService.PushModal(new TermAndConditionPage(action));
            }
            else
            {
                action?.Invoke();
            }

          
        }

        /// <summary>
        /// Show error with retry button.
        /// </summary>
        /// <param name="message"></param>
        private void ShowError(string message)
        {
            // Releasing IsBusy lets the next Check call run.
            ErrorMessage = message;

            IsRetry = true;

            IsBusy = false;
        }

        internal void OpenDeveloperPage()
        {
            Utils.NavigationService.PushModal(new DeveloperPage());
        }

        #endregion Methods
    }
}
