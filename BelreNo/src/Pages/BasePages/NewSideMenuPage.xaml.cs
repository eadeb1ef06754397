/*
 * Side-menu code-behind: it creates its own view model as the binding context, recounts unread
 * notifications each time the page appears, and passes menu, badge and navigation requests from
 * other code straight to that view model.
 */
using System;
using System.Linq;

using BelreNo.ViewModels.Pages;
using BelreNo.Utils.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BelreNo.Pages.BasePages
{
    public partial class NewSideMenuPage : ContentPage
    {
        /// <summary>
        /// This is a cast of BindingContext, so if the context is replaced with another type it
        /// yields null and every forwarding method below throws.
        /// </summary>
        NewSideMenuPageViewModel ViewModel { get { return BindingContext as NewSideMenuPageViewModel; } }

        public NewSideMenuPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            BindingContext = new NewSideMenuPageViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // A notification counts as unread only when IsRead is the string "0"; for example,
                // "0", "1", "0" gives a badge of "2". If Identity or Notifications is null, the
                // count is null and the badge keeps its old value.
                int? unreadNotificationCount =
                    App.Identity?.Notifications?.Count(x => x.IsRead.Equals("0"));

                if (unreadNotificationCount != null)
                {
                    ViewModel.BadgeNotification = unreadNotificationCount.ToString();
                }

            }
            catch(Exception ex)
            {
                // A failure here is only logged, so the page still appears with its previous
                // badge.
                MessageHelper.Console(ex, false);
            }
        }

        internal void GenerateMenu()
        {
            ViewModel.GenerateMenu();
        }

        /// <summary>
        /// This sets the badge text straight from the caller's count; it does not check
        /// App.Identity.
        /// </summary>
        internal void UpdateNotificationBadge(int unreadCount)
        {
            ViewModel.BadgeNotification = unreadCount.ToString();
        }

        internal void OpenMenu(string page)
        {
            ViewModel.OpenAdditional(page);
        }

        internal void NavigateTo(Xamarin.Forms.Page page)
        {
            ViewModel.NavigateTo(page);
        }
    }
}
