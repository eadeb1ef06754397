/*
 * Collects a new password twice and, if both entries match, either changes it using the old
 * password or resets it with a token, through the bound view model. The token constructor stores
 * the token and hides the old-password field. Save then picks the path by checking whether that
 * token is empty, so one page serves both flows.
 */
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeEmailPasswordPage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// Null when BindingContext is not a ChangeEmailPasswordViewModel, because of the `as`
        /// cast.
        /// </summary>
        private ChangeEmailPasswordViewModel ViewModel => BindingContext as ChangeEmailPasswordViewModel;

        public ChangeEmailPasswordPage()
        {
            InitializeComponent();
        }

        public ChangeEmailPasswordPage(string token)
        {
            InitializeComponent();
            // This runs after InitializeComponent so that the named controls and the view model
            // they read from already exist.
            ViewModel.Token = token;
            labelTitlePassword.Text = TextResources.ResetYourPassword;
            layoutOldPassword.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Change Email Password", "ChangeEmailPasswordPage");
        }

        private void OnSaveClicked(object sender, EventArgs e)
        {
            // Clears an earlier mismatch error. An empty field then makes Save return silently,
            // without showing an error.
            labelPasswordError.IsVisible = false;

            if (StringHelper.IsEmpty(entryPassword.Text))
                return;

            if (StringHelper.IsEmpty(entryReEnterPassword.Text))
                return;

            // This is an exact, case-sensitive comparison, so "abc" against "ABC" shows the
            // mismatch label.
            if (entryPassword.Text.Equals(entryReEnterPassword.Text))
            {
                if (StringHelper.IsEmpty(ViewModel.Token))
                {
                    ViewModel.ChangePassword(entryOldPassword.Text, entryPassword.Text);
                }
                else
                {
                    ViewModel.ResetPassword(entryPassword.Text);
                }

            }
            else
            {
                labelPasswordError.IsVisible = true;
            }
        }
    }
}
