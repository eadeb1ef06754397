/*
 * Changes the email-login password, given the old and new password, or resets it with a Token. On
 * success it pops the current page and shows a toast. A server refusal shows the server's message.
 * A null response shows a connection snackbar with a retry. Both methods share the IsLoading guard
 * and clear it in finally.
 */
using BelreNo.Services.API;
using BelreNo.Utils;
using System;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class ChangeEmailPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// The caller must set this before calling ResetPassword; it is sent as is with the new
        /// password.
        /// </summary>
        public string Token { get; internal set; }

        public ChangeEmailPasswordViewModel()
        {
            
        }

        internal async void ChangePassword(string oldPassword, string newPassword)
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {

                var response = await EmailService.ChangeEmailPassword(oldPassword, newPassword);
                // A null response is treated as a connection failure and offers a retry; a
                // non-null one with Status false is a refusal and shows its Message without a
                // retry.
                if (response != null) {
                    if (response.Status)
                    {
                        // The page is popped first and the success toast is shown after.
                        await Utils.NavigationService.Pop(true);
                        Messenger.SendToast(TextResources.PasswordChangeSuccessfully);
                    }
                    else
                    {
                        Messenger.SendSnackBar(response.Message);
                    }
                }
                else {
                    // By the time Try again is tapped, finally has cleared IsLoading, so the retry
                    // is not skipped.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => {
                        ChangePassword(oldPassword, newPassword);
                    });
                }
               
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "ChangePassword", true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void ResetPassword(string password)
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {

                // Token is read here, so an unset Token is sent as null.
                var response = await EmailService.ResetEmailPassword(Token, password);
                if (response != null)
                {
                    if (response.Status)
                    {
                        await Utils.NavigationService.Pop(true);
                        Messenger.SendToast(TextResources.PasswordChangeSuccessfully);
                    }
                    else
                    {
                        Messenger.SendSnackBar(response.Message);
                    }
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => {
                        ResetPassword(password);
                    });
                }

            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "ChangePassword", true);
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
