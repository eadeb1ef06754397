/*
 * Login panel that must be hosted in a page implementing ILoginRevampHelper, since the constructor
 * casts the page to that interface. Email and OTP taps are passed on to that page. Facebook and
 * Google sign-in share one callback, which turns the social user into an app User through
 * AccountService and hands it back to the page. The phone entry's underline and enter image change
 * as the user edits it.
 */
using System;
using BelreNo.Revamp;
using BelreNo.Socials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginView : ContentView
	{
        ILoginRevampHelper helper;
        ContentPage _page;

        public LoginView(ContentPage page)
		{
			InitializeComponent();
            BindingContext = new ViewModels.OtpLoginViewModel();
            // An explicit cast, so a page that does not implement ILoginRevampHelper throws
            // InvalidCastException here.
            helper = (ILoginRevampHelper)page;
            _page = page;
		}


        void EmailTapped(object sender, EventArgs e)
        {
            helper.EmailClicked();
        }

        void OtpLoginTapped(object sender, EventArgs e)
        {
            // Passes the raw entry text on without checking it.
            helper.OtpClicked(txtMsisdn.Text);
        }

        void FacebookTapped(object sender, EventArgs e)
        {

            // Facebook and Google both report back through OnLoginComplete.
            App.LoginWithFacebook.Login(OnLoginComplete);
        }


        void TwitterTapped(object sender, TappedEventArgs e)
        {
        }



        void GoogleTapped(object sender, EventArgs e)
        {
            DependencyService.Get<IGoogleSignin>().Login(OnLoginComplete);
        }

        /// <summary>
        /// Method used as callback for the Facebook and Google logins.
        /// </summary>
        /// <param name="commonUser">Social media user.</param>
        /// <param name="message">Message.</param>
        async void OnLoginComplete(CommonUser commonUser, string message)
        {
            try
            {
                
                // A null user means the sign-in produced no account, and only the provider's
                // message is shown, as a toast.
                if (commonUser != null)
                {
                    await ViewHelpers.LoadingStartAsync(_page, Localization.TextResources.PleaseWait);

                    // Only the exact string "google" takes the Google-specific endpoint. Any other
                    // media value, such as Facebook's, goes to the general one.
                    if (commonUser.Media == "google")
                    {
                        User user = await AccountService.LoginWithSocialMediaGoogle(commonUser);
                        await helper.LoginSuccess(user);
                    }
                    else
                    {
                        User user = await AccountService.LoginWithSocialMedia(commonUser);
                        await helper.LoginSuccess(user);
                    }
                    // The overlay closes only after LoginSuccess has finished. If anything throws,
                    // the catch closes it instead.
                    await ViewHelpers.LoadingFinishAsync(_page);

                }
                else
                {
                    ToastHelper.SendToast(message);
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("LoginView OnLoginComplete() ===> " + e.Message + "\n" + e.StackTrace);
                await ViewHelpers.LoadingFinishAsync(_page);
            }
        }

        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                entryLine.BackgroundColor = Constant.COLOR_THEME;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("LoginView Handle_Focused() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("LoginView Handle_Unfocused() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // The enter image appears only beyond 8 characters: 9 digits show it, 8 hide it.
                // If Text is null, the exception is swallowed and visibility stays as it was.
                if ((sender as Entry).Text.Length > 8)
                {
                    enterImage.IsVisible = true;
                }
                else
                {
                    enterImage.IsVisible = false;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
