/*
 * Code-behind for the phone-number and one-time-code login view. The constructor stores the number
 * in App state, fills the number field and casts the hosting page to ILoginRevampHelper, which
 * later receives the logged-in user. The resend button runs GetOtp, which shows a loading
 * indicator, requests a code for the normalized number and reports the outcome in a popup or
 * dialog. Login_Clicked checks the code length and the number, then either requests a code when
 * State is 0 or logs in and hands the result to the helper. Focus handlers recolor the underline
 * beneath each field.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Controls.Popups;
using BelreNo.Revamp;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

namespace BelreNo {
    public partial class OtpLoginView : ContentView
	{
        private ContentPage contentPage;
        private ILoginRevampHelper helper;
        private bool _autoLogin;
        /// <summary>
        /// Starts at 1, so Login_Clicked logs in rather than requesting a code unless State is set
        /// to 0.
        /// </summary>
        private int _state = 1;
        public int State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                // Only the value 1 touches the resend button, showing it on the main thread;
                // setting 0 leaves its visibility as it was.
                if (_state == 1)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ResendOTPLabel.IsVisible = true;
                    });
                }
            }
        }

        public OtpLoginView(ContentPage page, string msisdn, bool autoLogin = false) {
            InitializeComponent ();
            try
            {
                App.PhoneNumber = msisdn;
                App.IsLoginPage = true;
                App.IsShakePage = true;
                _autoLogin = autoLogin;
                txtMsisdn.Text = msisdn;
                this.contentPage = page;
                // If page does not implement ILoginRevampHelper the cast throws, the catch only
                // logs it, helper stays null and the developer-mode override below is skipped.
                helper = ( ILoginRevampHelper ) page;
                // App.PhoneNumber already holds the passed-in msisdn, so in developer mode it can
                // differ from the number shown and sent.
                if ( Constant.DEVELOPER_MODE ) { txtMsisdn.Text = Constant.DUMMY_MSIDN; }
            } catch ( Exception ex ) {
                DebugHelper.WriteLine(
                    $"OTPLoginPage OTPLoginPage() ===> {ex.Message}\n{ex.StackTrace}"
                );
            }
		}

		async Task GetOtp()
		{
			try
			{
				await ViewHelpers.LoadingStartAsync(contentPage, TextResources.RetreivingOneTimePassword);
				// Disabled while the request runs; it is re-enabled, and loading finished, both
				// after the request and when an exception is caught.
				ResendOTPLabel.IsEnabled = false;
				var result = await AccountService.GetOTP(txtMsisdn.Text.NormalizePhoneNumber());
				if (result != null)
				{
					if (result.Status)
					{
                        State = 1;
                        await this.Navigation.PushPopupAsync(new MessagePopup(result.Message, TextResources.AuthenticationCode));
                        if ( Constant.OTP_MODE ) {
                            // In OTP mode the code returned by the service is written into the
                            // field on the main thread, so the user need not type it.
                            Device.BeginInvokeOnMainThread( () => { txtOtp.Text = result.Otp; });
                        }
					}
					else
					{
                        // Falls back to the connection message when the service gives no text.
                        await ViewHelpers.ShowDialog(contentPage, result.Message ?? TextResources.Message_ConnectionProblem);
					}
				} else
				{
					await ViewHelpers.ShowDialog(contentPage, TextResources.Message_ConnectionProblem);
				}

				ResendOTPLabel.IsEnabled = true;
				await ViewHelpers.LoadingFinishAsync(contentPage);
			}
			catch (Exception ex)
			{
                DebugHelper.WriteLine($"OTPLoginPage GetOtp() ===> {ex.Message}\n{ex.StackTrace}");
                ResendOTPLabel.IsEnabled = true;
                await ViewHelpers.LoadingFinishAsync(contentPage);
			}
		}

		async void OTPRequest_Tapped(System.Object sender, System.EventArgs e)
		{
            await GetOtp();
		}

		async void Login_Clicked(System.Object sender, System.EventArgs e)
		{
			try
			{

                string lang = App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null);
                // LoginButton is disabled before the request, so a second tap while one is running
                // returns here.
                if (!LoginButton.IsEnabled) { return; }

                // Together with the next check only exactly six characters pass: "1234567" fails
                // here, "12345" or null (null becomes 0) fails below. Any language setting other
                // than English, including none, gets the Vietnamese message.
                if ( txtOtp.Text?.Length > 6 ) {
                    if ( lang == Constant.EnglishVal ) {
                        await ViewHelpers.ShowDialog(contentPage, "OTP Number must be of 6 digits");
                        return;
                    } else {                        
                        await ViewHelpers.ShowDialog(contentPage, "Số OTP phải có 6 chữ số");
                        return;
                    }
                }

                if ((txtOtp.Text?.Length ?? 0) < 6)
                {
                    if (lang == Constant.EnglishVal)
                    {
                        await ViewHelpers.ShowDialog(contentPage, "OTP Number must be of 6 digits");
                        return;
                    }
                    else
                    {
                        await ViewHelpers.ShowDialog(contentPage, "Số OTP phải có 6 chữ số");
                        return;
                    }
                }

				if (txtMsisdn.Text.IsEmpty())
				{
                    await ViewHelpers.ShowDialog(contentPage, TextResources.PleaseInputYourNumber);
					return;
				}
				else if (State == 1 && txtOtp.Text.IsEmpty())
				{
                    await ViewHelpers.ShowDialog(contentPage, TextResources.OTPAndNumberCannotBeEmpty);
					return;
				}
				LoginButton.IsEnabled = false;
				var phoneNumber = txtMsisdn.Text.NormalizePhoneNumber ( );
				// With State 0 the button requests a code instead of logging in.
				if (State == 0)
				{
					await GetOtp();
				}
				else
				{
                    await ViewHelpers.LoadingStartAsync(contentPage, TextResources.PleaseWait);
    				// Sends the normalized number with the code as typed; the helper receives the
    				// result before the loading indicator is closed.
    				User result = await AccountService.Login(txtMsisdn.Text.NormalizePhoneNumber(), txtOtp.Text);
                    await helper.LoginSuccess(result);
                    await ViewHelpers.LoadingFinishAsync(contentPage);
				}
				LoginButton.IsEnabled = true;

			} catch ( Exception ex ) {
                DebugHelper.WriteLine(
                    $"OTPLoginView Login_Clicked() ===> {ex.Message}\n{ex.StackTrace}"
                );
                LoginButton.IsEnabled = true;
                await ViewHelpers.LoadingFinishAsync(contentPage);
			}
		}

        void Handle_Focused(object sender, FocusEventArgs e)
		{
            this.entryLine.BackgroundColor = Constant.COLOR_THEME;
		}

        void Handle_Unfocused(object sender, FocusEventArgs e)
		{
            this.entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
		}

        void Handle_FocusedForOTP(object sender, FocusEventArgs e)
		{
            this.entryLineForOTP.BackgroundColor = Constant.COLOR_THEME;
		}

        void Handle_UnfocusedForOTP(object sender, FocusEventArgs e)
		{
            this.entryLineForOTP.BackgroundColor = Constant.COLOR_TEXT_DARK;
		}

		void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
		}
 	}
}
