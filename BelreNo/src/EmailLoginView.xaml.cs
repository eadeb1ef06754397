/*
 * Validates the typed email and password, signs in through AccountService and hands the resulting
 * User to the hosting page through ILoginRevampHelper. The Login button's Clicked event runs
 * LoginWithEmail. Each entry's focus events recolour the underline beneath it.
 */
using System;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Revamp;
using BelreNo.Services;
using BelreNo.ViewModels;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class EmailLoginView : ContentView
    {
        ILoginRevampHelper helper;
        ContentPage _page;

        public EmailLoginView(ContentPage page)
        {
			InitializeComponent();
			try
			{
                BindingContext = new EmailLoginViewModel();

                // The hosting page must implement ILoginRevampHelper, because LoginWithEmail
                // reports the signed-in user through it.
                helper = (ILoginRevampHelper)page;
                _page = page;
			}catch (Exception ex) {
                DebugHelper.WriteLine("EmailLogin EmailLoginView() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async void LoginWithEmail(object sender, EventArgs e)
        {
			try
			{
				// Checks run in order: empty email, then email format, then empty password. The
				// first failure shows its toast and returns before any loading indicator or
				// network call.
				if (StringHelpers.IsEmpty(txtemail.Text))
				{
					ToastHelper.SendToast(TextResources.EmailCannotBeEmpty);
					return;
				}

				if (!StringHelpers.EmailValidator(txtemail.Text))
				{
					ToastHelper.SendToast(TextResources.InvalidEmailFormat);
					return;
				}

				if (StringHelpers.IsEmpty(txtPassword.Text))
				{
					ToastHelper.SendToast(TextResources.PasswordCannotBeEmpty);
					return;
				}

				await ViewHelpers.LoadingStartAsync(_page, TextResources.PleaseWait);

				User _user = await AccountService.LoginWithEmail(txtemail.Text, txtPassword.Text);
			
				// LoginSuccess is awaited before the indicator is dismissed, so the wait overlay
				// stays up while the host handles the account.
				await helper.LoginSuccess(_user, false);

				await ViewHelpers.LoadingFinishAsync(_page, null);
			}catch (Exception ex) {
				DebugHelper.WriteLine("EmailLogin LoginWithEmail() ===> " + ex.Message + "\n" + ex.StackTrace, true);
				await ViewHelpers.LoadingFinishAsync(_page, null);
				ToastHelper.SendToast(TextResources.SorryTryAgain);
			}
        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            entryLine.BackgroundColor = Constant.COLOR_THEME;
        }

        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // COLOR_TEXT_DARK is also the underline's initial colour in the markup, so losing
            // focus restores the resting look.
            entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
        }

		void Handle_FocusedForPassword(object sender, Xamarin.Forms.FocusEventArgs e)
        {
			entryLinePassword.BackgroundColor = Constant.COLOR_THEME;
        }

		void Handle_UnfocusedForPassword(object sender, Xamarin.Forms.FocusEventArgs e)
        {
			entryLinePassword.BackgroundColor = Constant.COLOR_TEXT_DARK;
        }
    }
}
