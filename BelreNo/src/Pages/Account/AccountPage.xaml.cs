/*
 * Handles the account screen: loads the profile through the view model, opens profile, billing,
 * settings and transaction-history pages on tap, and logs out only after a confirmation popup.
 * Scrolling fades the navigation bar with the scroll offset, and a one-shot timer restarted on
 * every scroll event snaps a partly shown bar to full opacity after scrolling pauses.
 */
using BelreNo.Controls.Popups;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Pages.Account.Views;
using BelreNo.Pages.Settings;
using BelreNo.Localization;
using BelreNo.Utils;
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace BelreNo.Pages.Account
{
    public partial class AccountPage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// After InitializeComponent, BindingContext must be an AccountViewModel, or this is null
        /// and LoadProfile throws.
        /// </summary>
        AccountViewModel ViewModel => BindingContext as AccountViewModel;

        private Timer snapTimer;

        public AccountPage()
        {
            InitializeComponent();

            ViewModel.LoadProfile();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Account", "AccountPage");
        }

        void OnProfileClicked(object sender, ClickedEventArgs e)
        {
            Utils.NavigationService.Push(new ProfilePage(), true);
        }

        void BillInfoClicked(object sender, ClickedEventArgs e)
        {
            var subscriptionType = AppPreferences.GetSubscriberType();
            // The comparison ignores case, so "Hybrid" opens the hybrid summary; any other value
            // opens the standard one.
            if (subscriptionType.ToLower().Equals("hybrid"))
            {
                Utils.NavigationService.Push(new HybridBillSummaryPage(), true);
            }
            else
            {
                Utils.NavigationService.Push(new BillSummaryPage(), true);
            }
        }

        void OnSettingsClicked(object sender, ClickedEventArgs e)
        {
            Utils.NavigationService.Push(new SettingsPage(), true);
        }

        void OnLogoutClicked(object sender, ClickedEventArgs e)
        {
            Utils.NavigationService.PushPopup(new ConfirmationPopup("", TextResources.AreYouSureWantToLogout, TextResources.YesIAmSure, TextResources.Cancel,
                () => {
                    ViewModel.Logout();
                }
            ));
        }

        void TransactionHistoryTapped(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new TransactionHistoryPage(), true);
        }

        void OnViewScrolled(object sender, ScrolledEventArgs e)
        {
            // Opacity rises over the first 150 units: ScrollY 45 gives 0.3 (not light), 90 gives
            // 0.6 (light).
            var alpha = e.ScrollY / 150;
            navigation.Opacity = alpha;
            navigation.IsLightTheme = alpha > 0.3;

            StartTimer();
        }

        void StartTimer()
        {
            // Stopping the previous timer leaves only the latest scroll's timer to fire.
            snapTimer?.Stop();

            snapTimer = new Timer();
            snapTimer.Elapsed += (sender, e) =>
            {
                // Elapsed runs off the UI thread, so the view is changed on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Above 0.3 the bar becomes fully opaque; otherwise its faded value stays.
                    navigation.Opacity = navigation.Opacity > 0.3 ? 1 : navigation.Opacity;
                    navigation.IsLightTheme = navigation.Opacity > 0.3;
                });
            };
            snapTimer.Interval = 500;
            snapTimer.AutoReset = false;
            snapTimer.Start();
        }
    }
}
