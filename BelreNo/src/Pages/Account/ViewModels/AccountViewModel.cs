/*
 * Loads the account profile and shows it with its active packages. It also handles unsubscribe and
 * logout. LoadProfile fills Profile and Packages from the account service and copies email, hybrid
 * email and name into AppPreferences. Each package gets an unsubscribe command that opens a
 * confirmation popup before calling UnsubscribeProduct. LoadProfile, Logout and UnsubscribeProduct
 * share the IsLoading flag and return at once if it is already set. The methods are async void, so
 * callers cannot await them, and their exceptions are caught and logged inside.
 */
using BelreNo.Controls.Popups;
using BelreNo.Models.Account;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        /// <summary>
        /// The lambda builds the label from the localized "Version" text and the installed app
        /// version, and LocalizedString runs it again when the culture changes.
        /// </summary>
        private LocalizedString version = new LocalizedString(() => $"{TextResources.Version} {Xamarin.Essentials.VersionTracking.CurrentVersion}");
        private Models.Account.UserProfile profile;
        private List<PackageInfoViewModel> packages;

        /// <summary>
        /// Any subscriber type other than exactly "Prepaid" shows bill info, including a missing or
        /// unknown type.
        /// </summary>
        public bool ShowBillInfo => AppPreferences.GetSubscriberType() != "Prepaid";

        public LocalizedString Version
        {
            get => version;
            set => SetProperty(ref version, value);
        }


        public Models.Account.UserProfile Profile
        {
            get => profile;
            set => SetProperty(ref profile, value);
        }

        public List<PackageInfoViewModel> Packages {
            get => packages;
            set => SetProperty(ref packages, value);
        }

        public AccountViewModel() {
           
        }

        internal async void LoadProfile()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                var response = await Services.API.AccountService.GetProfile();
                // A null response or a false Status leaves the earlier Profile and Packages as
                // they were and shows nothing.
                if (response?.Status == true)
                {
                    Profile = response.Data;
                    // Each lambda captures its own package x, so confirming the popup unsubscribes
                    // that package's ProductId. If Packages is null, the Packages list becomes
                    // null too.
                    Packages = response.Data.Packages?.Select(x => new PackageInfoViewModel(x) { UnsubscribeCommand = new Command(() => {
                        Utils.NavigationService.PushPopup(new ConfirmationPopup(TextResources.AreYouSureWantToUnsubscribe, TextResources.ByUnsubscribingYourDataPlanWillNotBeRenewed, TextResources.Continue, TextResources.Cancel, () => {
                            UnsubscribeProduct(x.ProductId);
                        }));
                    })}).ToList();


                    AppPreferences.SetEmail(response.Data.Email);
                    AppPreferences.SetHybridEmail(response.Data.EmailHybrid);
                    AppPreferences.SetSubscriberName(response.Data.DukcapilName);
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "Logout", true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void Logout() {
            // The one-second wait comes before the busy check, so a load still running when logout
            // is tapped may finish first instead of blocking it.
            await Task.Delay(1000);
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                var response = await AuthService.Logout();
                if (response?.Status ?? false)
                {
                    // Preferences are cleared, and the root is replaced, only when the logout call
                    // reports success; otherwise the user stays on this page.
                    AppPreferences.Clear();
                    Utils.NavigationService.ChangePage(new NavigationPage(new MainPage() { }));
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "Logout", true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async void UnsubscribeProduct(string productId)
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                var response = await Services.API.PaymentService.Unsubscribe(productId);
                if (response?.Status ?? false)
                {
                    // IsLoading must be cleared before LoadProfile, because LoadProfile returns at
                    // once while the flag is set.
                    IsLoading = false;
                    LoadProfile();
                }
                else
                {
                    IsLoading = false;
                    // Try again calls this method again with the same product id.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => {
                        UnsubscribeProduct(productId);
                    });

                }

            }
            catch (Exception e)
            {
                IsLoading = false;
                Logger.SendExecption(e, "UnsubscribeProduct", true);
            }
        }
    }
}
