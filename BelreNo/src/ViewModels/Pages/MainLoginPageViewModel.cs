/*
 * Drives the main login page. A valid phone number requests an OTP and opens the OTP page. Social
 * buttons dispatch on a string parameter to platform login services, whose callback logs in
 * through LoginHelper. LoadData runs the version permission check and auto-logs in from its
 * callback when IsAutoLogin is set. Both entry actions do nothing while IsAutoLogin is true.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Pages.Authentications;
using BelreNo.SocialLogin;
using BelreNo.Socials;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
	public class MainLoginPageViewModel : NewBasePageViewModel
	{
		string _entryPhoneNumber;
		bool _invalidPhoneNumber;

		public bool IsAutoLogin { get; set; }
		public System.Windows.Input.ICommand EnterCommand
		{
			get { return new Command((obj) => EnterAction(obj)); }
		}
		public System.Windows.Input.ICommand LoginSocialMediaCommand
		{
			get { return new Command(obj => LoginSocialMediaAction(obj)); }
		}
		public System.Windows.Input.ICommand CheckPhoneNumberCommand
		{
			get { return new Command(CheckPhoneNumberAction); }
		}

		public string EntryPhoneNumber { get { return _entryPhoneNumber; } set { SetValue(ref _entryPhoneNumber, value); } }
		public bool InvalidPhoneNumber { get { return _invalidPhoneNumber; } set { SetValue(ref _invalidPhoneNumber, value); } }
		public bool IsIos
		{
			get { return Device.RuntimePlatform == Device.iOS || true; }
		}

		/// <summary>
		/// The auto-login sits inside the callback, so it runs only when
		/// VersionService.PermissionCheck invokes it.
		/// </summary>
		internal async void LoadData()
		{
			VersionService.PermissionCheck(() =>
			{
				if (IsAutoLogin)
				{
					LoginHelper.AutoLogin();
				}
			});
		}

		/// <summary>
		/// _onProgress stays set for two seconds after dispatch whatever the outcome, so taps in
		/// that window are ignored. The Facebook, Twitter and Google calls are not awaited; their
		/// result arrives through OnLoginComplete. An unmatched parameter only waits out the delay.
		/// </summary>
		async Task LoginSocialMediaAction(object obj)
		{
			if (_onProgress)
				return;

			_onProgress = true;

			if (!IsAutoLogin)
			{
				string param = (string)obj;

				switch (param)
				{
					case "Facebook":
						MessageHelper.Console("Login with Facebook");
						DependencyService.Get<FacebookLoginService>().Login(OnLoginComplete);
						break;
					case "Twitter":
						MessageHelper.Console("Login with Twitter");
						DependencyService.Get<ITwitterLogin>().Login(OnLoginComplete);
						break;
					case "Google":
						MessageHelper.Console("Login with Google");
						DependencyService.Get<IGoogleSignin>().Login(OnLoginComplete);
						break;
					case "Email":
						MessageHelper.Console("Login with Email");
						await NavigationService.PushPage(new EmailLoginPage());
						break;
					case "Apple":
						MessageHelper.Console("Login with Apple");
						await DependencyService.Get<IAppleLogin>().Login(OnLoginComplete);
						break;
				}
			}

			await Task.Delay(2000);

			_onProgress = false;
		}

		/// <summary>
		/// A null user means the provider gave no account and shows a failure toast. Exceptions
		/// from the social login are logged and not rethrown, since this is async void.
		/// </summary>
		async void OnLoginComplete(CommonUser commonUser, string message)
		{
			try
			{
				if (commonUser != null)
				{
					await LoginHelper.LoginWithSocialAccount(commonUser);
				}
				else
				{
					MessageHelper.SendToast(TextResources.FailedToLogin);
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}

		void CheckPhoneNumberAction(object obj)
		{
			MessageHelper.SendToast(App.DeviceIdentifier?.GetNetworkOperatorName());
		}

		async Task EnterAction(object obj)
		{
			// Clears the error flag on every press before validating again.
			InvalidPhoneNumber = false;

			if (!IsAutoLogin)
			{
				// Only numbers that IsZenvezaNumber accepts request an OTP, and the OTP page opens
				// only when RequestOtp returns true.
				if (EntryPhoneNumber.IsZenvezaNumber())
				{
					var result = await LoginHelper.RequestOtp(EntryPhoneNumber);

					if (result)
					{
						// OTP sent to server, let's go
						await NavigationService.PushPage(new OtpLoginPage(EntryPhoneNumber));
					}
				}
				else
				{
					InvalidPhoneNumber = true;
				}
			}
		}
	}
}
