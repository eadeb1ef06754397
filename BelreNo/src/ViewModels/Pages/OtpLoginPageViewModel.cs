/*
 * Backs the OTP login page. RequestOtpCommand clears the code and asks LoginHelper to send a new
 * OTP. LoginCommand submits the phone number with the entered code. Both validate the number with
 * IsZenvezaNumber and set InvalidPhoneNumber on failure. They share the inherited _onProgress
 * flag, so a tap on either is dropped while the other runs.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
	public class OtpLoginPageViewModel : NewBasePageViewModel
	{
		string _entryPhoneNumber;
		string _entryOTP;
		bool _invalidPhoneNumber;

		public System.Windows.Input.ICommand CloseCommand
		{
			get { return new Command(CloseAction); }
		}
		public System.Windows.Input.ICommand LoginCommand
		{
			get { return new Command(obj => LoginAction(obj)); }
		}
		public System.Windows.Input.ICommand RequestOtpCommand
		{
			get { return new Command(obj => RequestOtpAction(obj)); }
		}
		public System.Windows.Input.ICommand CheckPhoneNumberCommand
		{
			get { return new Command(CheckPhoneNumberAction); }
		}
		public string EntryPhoneNumber { get { return _entryPhoneNumber; } set { SetValue(ref _entryPhoneNumber, value); } }
		public string EntryOTP { get { return _entryOTP; } set { SetValue(ref _entryOTP, value); } }
		public bool InvalidPhoneNumber { get { return _invalidPhoneNumber; } set { SetValue(ref _invalidPhoneNumber, value); } }

		async Task LoginAction(object obj)
		{
			if (_onProgress)
				return;

			try
			{
				_onProgress = true;

				InvalidPhoneNumber = false;

				if (EntryPhoneNumber.IsZenvezaNumber())
				{
					// A valid number with an empty code returns silently, and the finally block
					// still clears _onProgress.
					if (EntryOTP.IsEmpty())
						return;

					await LoginHelper.LoginWithOtp(EntryPhoneNumber, EntryOTP);
				}
				else
				{
					InvalidPhoneNumber = true;
				}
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

		async Task RequestOtpAction(object obj)
		{
			if (_onProgress)
				return;

			try
			{
				_onProgress = true;

				InvalidPhoneNumber = false;
				// The old code is cleared before validation, so it is emptied even when the number
				// turns out to be invalid.
				EntryOTP = string.Empty;

				if (EntryPhoneNumber.IsZenvezaNumber())
				{
					await LoginHelper.RequestOtp(EntryPhoneNumber);
				}
				else
				{
					InvalidPhoneNumber = true;
				}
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

		void CheckPhoneNumberAction(object obj)
		{
			MessageHelper.SendToast(App.DeviceIdentifier?.GetNetworkOperatorName());
		}

		void CloseAction(object obj)
		{
			NavigationService.PopPage();
		}
	}
}
