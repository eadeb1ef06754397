/*
 * Builds a profile screen whose state lives in a ProfileViewModel, which gets the page, its
 * activity layout, tab menu and profile image, and serves as the binding context. The side-menu
 * header's refresh command reloads the profile in Automatic mode, and ReloadPage runs that same
 * command. Each time the page appears it redraws the saved image and the unread-notification
 * badge.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BelreNo.Controls;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Services;
using Newtonsoft.Json;
using FFImageLoading;
using FFImageLoading.Transformations;
using BelreNo.ViewModels;

namespace BelreNo.Pages.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewProfilePage : ContentPage
    {
        ProfileViewModel profile;
        bool isRunning;

        public bool Firsttime = true;
        
        public NewProfilePage(RedirectTo viewSelected = RedirectTo.Card)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                activityLayout.SetLoadingMessage(TextResources.GettingYourProfile);

                activityLayout.SideMenuHeader.IsVisible = true;

                profile = new ProfileViewModel(this, activityLayout, tabMenu, profileImage, viewSelected);

                BindingContext = profile;

                activityLayout.SideMenuHeader.RefreshVisibility = true;
                activityLayout.SideMenuHeader.RefreshCommand = new Command(async () =>
                {
                    // Taps that arrive while a reload is still awaiting are dropped, so two
                    // InitProfile calls never overlap.
                    if (isRunning) return;

                    isRunning = true;
                    await activityLayout.LoadingAsyncStart();

                    await profile.InitProfile(RedirectTo.Automatic);

                    isRunning = false;
                });

            }
            catch (Exception ex)
            {
                // Setup errors are only logged, so the page still opens.
                DebugHelper.ShowConsole(ex, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The saved image is only shown once a profile is present on the identity.
                if (App.Identity.Profile != null)
                {
                    profile.ShowSavedImage();
                }

                // With no identity or notification list the badge gets 0; notifications with
                // IsRead 0, 1, 0 give a badge of 2.
                activityLayout.Nav.UpdateBadge("BAR", App.Identity?.Notifications?.Count(x => x.IsRead == 0) ?? 0);
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex, false);
            }
        }

        public void ReloadPage()
        {
            // Reuses the header's refresh command, so the same isRunning check applies to this
            // call.
            activityLayout.SideMenuHeader.RefreshCommand?.Execute(null);
        }

        private void TransactionAction(object obj)
        {
            Navigation.PushAsync(new Last5TransactionPage());
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            profile.OpenRegistrationPage();
        }
    }
}
