/*
 * Links an email address to the account and, once it is verified, sets its password. The view
 * model's IsVerified flag and the comparison of Email with CurrentEmail decide what Save does. It
 * sets the password when a verified address is unchanged, resends verification for an unchanged
 * unverified address, and otherwise requests verification for the entered address. Text changes
 * restyle the Save button and toggle the password fields, and SetPassword moves the page into the
 * verified state.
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
    public partial class ConnectEmailPage : Controls.Bases.BaseContentPage
    {
        private ConnectEmailViewModel ViewModel => BindingContext as ConnectEmailViewModel;

        public ConnectEmailPage()
        {
            InitializeComponent();
        }

        public ConnectEmailPage(string email, bool isVerified)
        {
            InitializeComponent();
            // Both values start equal, so an untouched address counts as unchanged in Save and in
            // the text-changed handler.
            ViewModel.CurrentEmail = ViewModel.Email = email;
            // The password entry is shown only for an address that is already verified.
            ViewModel.ShowEntryPassword = ViewModel.IsVerified = isVerified;
            if(isVerified)
            {
                buttonSave.Text = TextResources.Save;
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Connect with Email", "ConnectEmailPage");
        }

        private void OnSaveClicked(object sender, EventArgs e)
        {
            labelPasswordError.IsVisible = false;

            
            // Only a verified, unchanged address reaches the password check and save.
            if (ViewModel.IsVerified && ViewModel.Email.Equals(ViewModel.CurrentEmail))
            {
                if (CheckValidPassword())
                {
                    ViewModel.SetEmailPassword(entryPassword.Text);
                }
                    
                else
                    labelPasswordError.IsVisible = true;
            }
            else
            {
                // This branch is for an unverified address that is already on record and unedited,
                // where resending replaces starting a new request.
                if (!ViewModel.IsVerified && !StringHelper.IsEmpty(ViewModel.CurrentEmail) && ViewModel.Email.Equals(ViewModel.CurrentEmail))
                {
                    ViewModel.ResendEmailVerification();
                }
                else
                {
                    // Covers a changed address or an empty CurrentEmail, including a verified user
                    // who typed a different address.
                    ViewModel.RequestEmailVerification();
                }
            }
        }

        private void OnEmailTextChanged(object sender, TextChangedEventArgs e)
        {
            if (StringHelper.IsEmail(e.NewTextValue))
            {
                // The label and the password visibility are switched only for verified users.
                // Unverified users keep whatever label the page already has.
                if (ViewModel.IsVerified)
                {
                    // Returning to the verified address lets Save set a password. Any other valid
                    // address needs verification first.
                    if (ViewModel.Email.Equals(ViewModel.CurrentEmail)
                        && !StringHelper.IsEmpty(ViewModel.CurrentEmail))
                    {
                        buttonSave.Text = TextResources.Save;
                        ViewModel.ShowEntryPassword = true;

                    }
                    else
                    {
                        buttonSave.Text = TextResources.SendVerification;
                        ViewModel.ShowEntryPassword = false;
                    }
                }
                
                buttonSave.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorOrange"];
                buttonSave.TextColor = Color.White;
            }
            else
            {
                // For an invalid address, only the colours change and the password fields are
                // hidden. Nothing here disables the button.
                buttonSave.BackgroundColor = Color.FromHex("#F6F6F6");
                buttonSave.TextColor = Color.FromHex("#B9C3CA");
                ViewModel.ShowEntryPassword = false;
            }

        }

        /// <summary>
        /// Returns true only when both fields are non-empty, at least 8 characters long, and
        /// exactly equal. For example, two matching 7-character entries still fail.
        /// </summary>
        private bool CheckValidPassword()
        {
            if (StringHelper.IsEmpty(entryPassword.Text) || StringHelper.IsEmpty(entryReEnterPassword.Text))
                return false;
            if (entryPassword.Text.Length < 8)
                return false;
            if (entryReEnterPassword.Text.Length < 8)
                return false;
            if (entryPassword.Text.Equals(entryReEnterPassword.Text))
                return true;
            return false;
        }

        /// <summary>
        /// Switches the page to the verified state by showing the password fields and the Save
        /// label. It is internal, so other code in the assembly can call it.
        /// </summary>
        internal void SetPassword()
        {
            ViewModel.ShowEntryPassword = ViewModel.IsVerified = true;
            buttonSave.Text = TextResources.Save;
        }
    }
}
