/*
 * Shows the signed-in user's account details in a side-menu page. The constructor sets the shared
 * header, whose edit action opens the profile editor. Each time the page appears it reloads the
 * rows through InitProfile, around the layout's loading indicator. The number and status rows are
 * filled only when an identity exists; email, PIN, birth date and interest always show the
 * undetermined text.
 */
using System;

using Xamarin.Forms;

namespace BelreNo
{
    public partial class WelratraAccountPage : ContentPage
    {
        #region Constructor
        public WelratraAccountPage()
        {
            InitializeComponent();
            activityLayout.SideMenuHeader.ActionText = Localization.TextResources.Edit;
            this.Title = Localization.TextResources.AccountWelratra;
            NavigationPage.SetHasNavigationBar(this, false);
            this.activityLayout.SideMenuHeader.IsVisible = true;
            this.activityLayout.SideMenuHeader.ActionVisibility = true;
            // Each tap pushes a new profile page onto the layout's navigation stack, with Profile
            // as its redirect target.
            this.activityLayout.SideMenuHeader.ActionCommand = new Command(async () => {
                await this.activityLayout.Nav.Navigation.PushAsync(new Pages.MenuPage.NewProfilePage(Pages.MenuPage.RedirectTo.Profile));
            });
            this.Icon = "ic_bimaplus_sidemenu";
            // Binding expressions in the XAML resolve against this page's own properties.
            this.BindingContext = this;
            this.activityLayout.BackgroundColor = Color.White;
            this.activityLayout.SetLoadingMessage(Localization.TextResources.GettingYourAccount);
            activityLayout.SideMenuHeader.RefreshVisibility = false;
        }
        #endregion
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
            // This runs on every appearance, so returning from the profile editor resets the rows.
            await InitProfile(true);
        }

        private async System.Threading.Tasks.Task InitProfile(bool isOnAppearing = false)
        {
            GoogleAnalyticService.TrackEvent(this, "User", "Profile", "Reload Profile");
            this.activityLayout.LoadingStart();

            try
            {

                // The rows are updated on the UI thread; this call only queues that work and
                // returns.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (App.Identity != null)
                    {
                        ZenvezaNumberAccountMenu.Value = App.Identity?.Msisdn;
                        StatusAccountMenu.IsVisible = true;
                        StatusAccountMenu.Value = Localization.TextResources.Temporary;
                    }
                    EmailAccountMenu.Value = Localization.TextResources.Undetermined;
                    EmailAccountMenu.IsVisible = true;
                    PinAccountMenu.Value = Localization.TextResources.Undetermined;
                    PinAccountMenu.IsVisible = true;
                    BirthDateAccountMenu.Value = Localization.TextResources.Undetermined;
                    BirthDateAccountMenu.IsVisible = true;
                    InterestAccountMenu.Value = Localization.TextResources.Undetermined;
                    InterestAccountMenu.IsVisible = true;
                });
                // This runs right after the queuing, without waiting for the rows to be filled.
                this.activityLayout.LoadingFinish(1000, null);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError("InitProfile", ex);
            }

        }
    }
}
