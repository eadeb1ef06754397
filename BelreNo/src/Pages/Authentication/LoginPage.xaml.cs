/*
 * Runs the sign-in screen through the bound LoginViewModel, which it reads from BindingContext on
 * every access. A single entry holds a phone number or an email, and the login button routes by
 * its format to an OTP request, a switch into email mode, or an email sign-in. Back leaves email
 * mode before it leaves the page. The social buttons pass each provider's token pair to the view
 * model.
 */
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Authentication.ViewModels;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseContentPage
    {
        LoginViewModel ViewModel => BindingContext as LoginViewModel;

        public LoginPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Login", "LoginPage");
        }

        /// <summary>
        /// In email mode, back clears the identifier and the password and returns to the first
        /// step, and the page stays open; only from the first step does it reach the base handler.
        /// </summary>
        public override void OnBackClicked(object sender, System.EventArgs e)
        {
            if (ViewModel.IsEmailLogin)
            {
                ViewModel.PhoneNumberOrEmail = "";
                entryPassword.Text = "";
                ViewModel.IsEmailLogin = false;
            }
            else
                base.OnBackClicked(sender, e);
        }

        void OnLoginClicked(object sender, System.EventArgs e)
        {
            ViewModel.IsErrorPhoneNumber = false;
            ViewModel.IsErrorPassword = false;

            // The phone check runs before the email check. An email needs two presses: the first
            // sets IsEmailLogin, and the second sends the password. Any other input only sets the
            // error message.
            if (StringHelper.IsZenvezaNumber(ViewModel.PhoneNumberOrEmail))
            {
                ViewModel.RequestOtp();
            }
            else if (StringHelper.IsEmail(ViewModel.PhoneNumberOrEmail))
            {
                if (ViewModel.IsEmailLogin)
                {
                    ViewModel.LoginWithEmail(entryPassword.Text);
                }
                else
                    ViewModel.IsEmailLogin = true;
            }
            else
                ViewModel.PhoneNumberErrorMessage = Localization.TextResources.InputNumberOrEmail;
        }

        void OnForgetPasswordClicked(object sender, System.EventArgs e)
        {
            // The entry is passed on only when it holds an email; otherwise the reset page
            // receives null.
            Utils.NavigationService.Push(new ForgotEmailPasswordPage(StringHelper.IsEmail(ViewModel.PhoneNumberOrEmail) ? ViewModel.PhoneNumberOrEmail : null), true);
        }

        void OnGoogleClicked(object sender, System.EventArgs e)
        {
            DependencyService.Get<IGoogleAuth>().Login((string token, string tokenSecret) =>
            {
                ViewModel.LoginWithSocialMedia("Google", token, tokenSecret);
            }, ShowError);
        }

        void OnFacebookClicked(object sender, System.EventArgs e)
        {
            DependencyService.Get<IFacebookAuth>().Login((string token, string tokenSecret) =>
            {
                ViewModel.LoginWithSocialMedia("Facebook", token, tokenSecret);
            }, ShowError);
        }

        void OnTwitterClicked(object sender, System.EventArgs e)
        {
            DependencyService.Get<ITwitterAuth>().Login((string token, string tokenSecret) =>
            {
                ViewModel.LoginWithSocialMedia("Twitter", token, tokenSecret);
            }, ShowError);
        }

        void ShowError()
        {

        }
    }
}
