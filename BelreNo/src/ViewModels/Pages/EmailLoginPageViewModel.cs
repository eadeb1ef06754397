/*
 * Backs the email login page: the login button is enabled only when both email and password are
 * non-empty. LoginCommand checks the email format before calling LoginHelper.LoginWithEmail, and
 * the inherited _onProgress flag drops taps while a login is running.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Pages.Authentications;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
	public class EmailLoginPageViewModel : NewBasePageViewModel
	{
		bool _isEnableButton;
		string _emailAddress;
		string _errorEmailMessage;
		string _password;

		public System.Windows.Input.ICommand CloseCommand
		{
			get { return new Command((obj) => CloseAction(obj)); }
		}
		public System.Windows.Input.ICommand LoginCommand
		{
			get { return new Command((obj) => LoginAction(obj)); }
		}

		public bool IsEnableButton { get { return _isEnableButton; } set { SetValue(ref _isEnableButton, value); } }
		public string EmailAddress
		{
			get { return _emailAddress; }
			set
			{
				SetValue(ref _emailAddress, value);
				// Both setters recompute the flag from both fields, so typing in either box
				// updates the button.
				IsEnableButton = !_password.IsEmpty() && !_emailAddress.IsEmpty();
			}
		}
		public string ErrorEmailMessage { get { return _errorEmailMessage; } set { SetValue(ref _errorEmailMessage, value); } }
		public string Password
		{
			get { return _password; }
			set
			{
				SetValue(ref _password, value);
				IsEnableButton = !_password.IsEmpty() && !_emailAddress.IsEmpty();
			}
		}

		async Task CloseAction(object obj)
		{
			await NavigationService.PopPage();
		}

		async Task LoginAction(object obj)
		{
			// Blocks re-entry while a login is running. The finally block clears the flag even
			// after the early return for a bad email.
			if (_onProgress)
				return;

			try
			{
				_onProgress = true;

				// Clears the previous error before validating, so a corrected address removes the
				// message.
				ErrorEmailMessage = string.Empty;

				if (!EmailAddress.IsEmail())
				{
					ErrorEmailMessage = TextResources.IncorrectEmailFormat;
					return;
				}

				await LoginHelper.LoginWithEmail(EmailAddress, Password);
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
			finally
			{
				_onProgress = false;
			}
		}
	}
}
