/*
 * Shows a popup that lets the user set, change or reset a password, with the form and the service
 * call chosen by the PopupPassword value given to the constructor. The constructor sets two
 * visibility flags and the password label, then binds the popup to itself so the XAML can read
 * those flags. The OK command sends the NewPassword and ForgetPassword types to NewPassword and
 * the ChangePassword type to ChangePassword. Each checks the entries, calls AccountService and, on
 * success, closes this popup and shows a MessagePopup whose callback reloads the profile page. A
 * separate command requests a reset and ignores repeat taps while a request is running.
 */
using BelreNo.Localization;
using BelreNo.Pages.MenuPage;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups
{
    public partial class ChangePasswordPopup : BasePopup
    {
        /// <summary>
        /// Becomes true only for the ChangePassword type, where the XAML can use it to show the
        /// old-password entry.
        /// </summary>
        private bool _isChangePassword;
        /// <summary>
        /// Starts true and is cleared by the constructor for the NewPassword and ForgetPassword
        /// types, so only ChangePassword keeps it true.
        /// </summary>
        private bool _isNotNewPassword = true;
        /// <summary>
        /// Set while a ForgetEmailPassword request is running, so that further taps on the
        /// forget-password command do nothing.
        /// </summary>
        private bool _onProgress;
        private string _email;
        private PopupPassword _popupPasswordType;
        public bool IsChangePassword
        {
            get => _isChangePassword;
            set
            {
                _isChangePassword = value;
                OnPropertyChanged(nameof(IsChangePassword));
            }
        }

        public bool IsNotNewPassword
        {
            get => _isNotNewPassword;
            set
            {
                _isNotNewPassword = value;
                OnPropertyChanged(nameof(IsNotNewPassword));
            }
        }

        /// <summary>
        /// Each read of these properties builds a new Command around the same private method.
        /// </summary>
        public ICommand OKCommand => new Command(OKAction);
        public ICommand ForgetPasswordCommand => new Command(ForgetPassword);

        /// <summary>
        /// If any step in the try block throws, the error is only logged, and BindingContext is
        /// left unset because that line comes last.
        /// </summary>
        public ChangePasswordPopup(Page currentPage, PopupPassword popupPasswordType, string email) : base(currentPage)
        {
            InitializeComponent();
            try
            {
                _email = email;
                _popupPasswordType = popupPasswordType;

                switch (popupPasswordType)
                {
                    case PopupPassword.NewPassword:
                        IsNotNewPassword = false;
                        LabelPassword.Text = TextResources.Password;
                        break;


                    case PopupPassword.ChangePassword:
                        LabelPassword.Text = TextResources.NewPassword;
                        IsChangePassword = true;
                        break;

                    case PopupPassword.ForgetPassword:
                        LabelPassword.Text = TextResources.Password;
                        IsNotNewPassword = false;
                        break;
                }

                // This is set after the flags and label, so the bindings read their final values
                // when they attach.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ChangePasswordPopup ChangePasswordPopup() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The checks run in order: both entries are non-empty, they match, and they are at least 8
        /// characters long. Only the first failing check shows a toast. For example, "abc1234"
        /// typed twice passes the match check and is then rejected for length.
        /// </summary>
        private async void NewPassword()
        {
            try
            {
                if (StringHelpers.IsEmpty(newPasswordEntry.Text) || StringHelpers.IsEmpty(confirmPasswordEntry.Text))
                {
                    ToastHelper.SendToast(TextResources.PasswordCannotBeEmpty);
                    return;
                }

                if (!newPasswordEntry.Text.Equals(confirmPasswordEntry.Text))
                {
                    ToastHelper.SendToast(TextResources.PasswordAndRepeatPasswordDoNotMatch);
                    return;
                }

                if (newPasswordEntry.Text.Length < 8 || confirmPasswordEntry.Text.Length < 8)
                {
                    ToastHelper.SendToast(TextResources.PasswordIsLessThan8Characters);
                    return;
                }

                APIResponse response;

                // The ForgetPassword type calls ChangeEmailPassword with "2" and an empty old
                // password. The NewPassword type calls SetEmailPassword with only the new
                // password.
                if (_popupPasswordType == PopupPassword.ForgetPassword)
                    response = await AccountService.ChangeEmailPassword("2", "", newPasswordEntry.Text);
                else
                    response = await AccountService.SetEmailPassword(newPasswordEntry.Text);

                // A null response shows the generic retry toast. A response with a false Status
                // shows the server's own message, and the popup stays open so the user can try
                // again.
                if (response != null)
                {
                    if (response.Status)
                    {
                        // This popup is removed before the success message is shown. ReloadProfile
                        // runs later as the MessagePopup callback.
                        await Navigation.RemovePopupPageAsync(this);
                        PopupController.ShowPopup(_currentPage, new MessagePopup(TextResources.PasswordCreationSuccess, "",ReloadProfile));
                    }
                    else
                   
                        ToastHelper.SendToast(response.Message);
                    
                }
                else
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ChangePasswordPopup NewPassword() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The checks run in order: new and old entries are non-empty, new differs from old, the
        /// confirm entry is non-empty, new equals confirm, and all three entries are at least 8
        /// characters. Any failure shows a toast and returns before the loading indicator starts.
        /// </summary>
        private async void ChangePassword()
        {
            try
            {
                if (StringHelpers.IsEmpty(newPasswordEntry.Text) || StringHelpers.IsEmpty(oldPasswordEntry.Text))
                {
                    ToastHelper.SendToast(TextResources.PasswordCannotBeEmpty);
                    return;
                }

                else if (newPasswordEntry.Text==oldPasswordEntry.Text)
                {
                    ToastHelper.SendToast(TextResources.oldAndnew);
                    return;
                }

                if (StringHelpers.IsEmpty(confirmPasswordEntry.Text))
                {
                    ToastHelper.SendToast(TextResources.PasswordCannotBeEmpty);
                    return;
                }



                if (!newPasswordEntry.Text.Equals(confirmPasswordEntry.Text))
                {
                    ToastHelper.SendToast(TextResources.PasswordAndRepeatPasswordDoNotMatch);
                    return;
                }

                if (newPasswordEntry.Text.Length < 8||
                    confirmPasswordEntry.Text.Length < 8 ||
                    oldPasswordEntry.Text.Length < 8)
                {
                    ToastHelper.SendToast(TextResources.PasswordIsLessThan8Characters);
                    return;
                }

                // The loading indicator starts only after every check passes, so the early returns
                // above never leave it showing.
                StartLoading();
                APIResponse response;
                response= await AccountService.ChangeEmailPassword("1", oldPasswordEntry.Text, newPasswordEntry.Text);

                if (response != null)
                {
                    if (response.Status)
                    {
                        await Navigation.RemovePopupPageAsync(this);

                        PopupController.ShowPopup(_currentPage, new MessagePopup(TextResources.PasswordChangedSuccessfully, "", ReloadProfile));
                    }
                    else
                    
                        ToastHelper.SendToast(response.Message);
                    
                }
                else
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                // StopLoading runs after the success, failure and null branches alike. The catch
                // block also calls it, so a failed service call does not leave the indicator on.
                StopLoading();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ChangePasswordPopup ChangePassword() ===> " + ex.Message + "\n" + ex.StackTrace);
                StopLoading();
            }
        }

        /// <summary>
        /// The flag is set before the await, so a second tap while the request is running skips the
        /// whole body. The flag is cleared after the result is handled, and also in the catch
        /// block.
        /// </summary>
        private async void ForgetPassword()
        {
            try
            {
                if (!_onProgress)
                {
                    _onProgress = true;

                    var result = await AccountService.ForgotEmailPassword();

                    if (result != null)
                    {
                        if (result.Status)
                        {
                            await Navigation.RemovePopupPageAsync(this);

                            // Each "<br/>" in the server message is turned into a newline for the
                            // MessagePopup. A null message stays null because of the "?."
                            // operator.
                            var message = result.Message?.Replace("<br/>", "\n");

                            PopupController.ShowPopup(_currentPage, new MessagePopup(message, ""));
                        }
                        else
                            ToastHelper.SendToast(result.Message);
                    }
                    else
                        ToastHelper.SendToast(TextResources.SorryTryAgain);

                    _onProgress = false;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ChangePasswordPopup ForgetPassword() ===> " + ex.Message + "\n" + ex.StackTrace);
                _onProgress = false;
            }
        }

        /// <summary>
        /// This only works when _currentPage is a NewProfilePage whose BindingContext is a
        /// ProfileViewModel. With any other page the "as" casts give null, and the resulting
        /// exception is caught and logged.
        /// </summary>
        private void ReloadProfile()
        {
            try
            {
                ((_currentPage as NewProfilePage).BindingContext as ProfileViewModel).ProfileView.StartLoading("");
                ((_currentPage as NewProfilePage).BindingContext as ProfileViewModel).ProfileView.ReloadAction();


            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ChangePasswordPopup ReloadProfile() ===> " + ex.Message + "\n" + ex.StackTrace);

            }
        }
        /// <summary>
        /// NewPassword and ChangePassword are async void and catch and log their own exceptions.
        /// Failures in their service calls therefore never reach this handler.
        /// </summary>
        private void OKAction(object obj)
        {
            try
            {
                switch (_popupPasswordType)
                {
                    case PopupPassword.NewPassword:
                    case PopupPassword.ForgetPassword:
                        NewPassword();
                        break;

                    case PopupPassword.ChangePassword:
                        ChangePassword();
                        break;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ChangePasswordPopup OKAction() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
