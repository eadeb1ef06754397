/*
 * Builds the app's bottom-tab shell and reacts to tab changes. The constructor starts device-token
 * registration without waiting for it, then adds the tabs, then listens for tab reselection. The
 * tab set is fixed once, from the sign-in state at construction. A guest who selects the account
 * tab is sent to the login page and then back to the first tab. Every handler catches its
 * exceptions and logs them instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

using BelreNo.Enums;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Services.API;
using BelreNo.Localization;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Account;
using BelreNo.Pages.Product;
using BelreNo.Pages.Selvirio;
using BelreNo.Pages.Dashboard;
using BelreNo.Pages.Authentication;
using System.Threading.Tasks;

namespace BelreNo.Pages
{
    /// <summary>
    /// Main page
    /// </summary>
    public partial class MainPage : BaseTabbedPage
    {
        /// <summary>
        /// Gets one icon name per tab, in the same order as the tabs are added, so Icons[i] matches
        /// Children[i].
        /// </summary>
        public List<string> Icons;
        public MainPage()
        {
            InitializeComponent();

            // The method is async void, so it keeps running while the tabs are built and its
            // errors never reach the constructor.
            RegisterFirebaseToken();

            GenerateTabItems();

            TabReselected += OnTabReselected;
        }

        #region Private methods

        private void OnTabReselected(object sender, object e)
        {
            try
            {
                if (AppPreferences.IsAuthenticated())
                {
                    // First throws when no SelvirioPage exists, for example when the tabs were
                    // built for a guest, and the catch below logs that.
                    var selvirio = Children?.First(x => x is SelvirioPage) as SelvirioPage;
                    selvirio?.BackToHome();
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        protected override async void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            try
            {
                // The sign-in state is read again on each change, but the tab set itself is not
                // rebuilt.
                if (!AppPreferences.IsAuthenticated() && CurrentPage is AccountPage)
                {
                    await Utils.NavigationService.Push(new Authentication.LoginPage());
                    // The one-second wait comes after the login page is pushed and before the
                    // account tab is left.
                    await Task.Delay(1000);
                    // Index 0 is always the home tab because GenerateTabItems adds it first.
                    SwitchTab(0);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        internal void SwitchTab(int index)
        {
            try
            {
                if (Children is null
                    || !Children.Any())
                {
                    return;
                }

                // An index past the last tab throws and is only logged, so the current tab stays
                // the same.
                CurrentPage = Children[index];
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private void GenerateTabItems()
        {
            try
            {
                Icons = new List<string>();
                Icons.Add("ic_tab_dashboard");
                Children.Add(new DashboardPage
                {
                    Title = TextResources.Home,
                    IconImageSource = "ic_tab_dashboard"
                });

                Icons.Add("ic_tab_purchase");
                Children.Add(new Product.ProductPage
                {
                    Title = TextResources.Buy,
                    IconImageSource = "ic_tab_purchase"
                });

                // A signed-in user gets four tabs, with the account tab at index 3. A guest gets
                // three, with the account tab at index 2.
                if (AppPreferences.IsAuthenticated() == true)
                {
                    Icons.Add("ic_tab_selvirio");
                    Children.Add(new SelvirioPage
                    {
                        Title = "SelviRio",
                        IconImageSource = "ic_tab_selvirio"
                    });
                }

                Icons.Add("ic_tab_account");
                Children.Add(new AccountPage
                {
                    Title = TextResources.Account,
                    IconImageSource = "ic_tab_account"
                });
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        private async void RegisterFirebaseToken()
        {
            try
            {
                var firebaseToken = await App.NativeHelper.GetFirebaseToken();
                // The token is fetched even for guests, and the device is registered only when the
                // user is signed in and the token is not empty.
                if (AppPreferences.IsAuthenticated() == true
                    && !StringHelper.IsEmpty(firebaseToken))
                {
                    Services.API.AccountService.RegisterDevice(firebaseToken);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        #endregion
    }
}
