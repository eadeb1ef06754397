/*
 * Links an email address to the account and manages its password. RequestEmailVerification first
 * calls RemoveEmail to unlink any current address, then asks for a verification mail for Email. On
 * success it records the address as unverified, opens a popup that can resend the mail, and drops
 * EditEmailPage from the navigation stack. Success in both RequestEmailVerification and
 * SetEmailPassword broadcasts "LoadProfile" through MessagingCenter. Every public action shares
 * the IsLoading guard.
 */
using BelreNo.Pages.Account.Popups;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class ConnectEmailViewModel : BaseViewModel
    {
        private string email;
        private string currentEmail;
        private bool isVerified;
        private bool showEntryPassword;

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        public string CurrentEmail
        {
            get => currentEmail;
            set => SetProperty(ref currentEmail, value);
        }

        public bool IsVerified
        {
            get => isVerified;
            set => SetProperty(ref isVerified, value);
        }

        public bool ShowEntryPassword
        {
            get => showEntryPassword;
            set => SetProperty(ref showEntryPassword, value);
        }

        public ConnectEmailViewModel()
        {
            
        }

        internal async void RequestEmailVerification()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                // RemoveEmail does not check IsLoading itself, so it can run here while this
                // method holds the flag.
                var removeEmail = await RemoveEmail();
                if (removeEmail) {
                    var response = await EmailService.RequestEmailVerification(Email);
                    if (response != null)
                    {
                        if (response.Status)
                        {
                            // CurrentEmail changes only on success, so a failed request that is
                            // retried tries the removal of the old address again.
                            CurrentEmail = Email;
                            IsVerified = false;
                            await PopupNavigation.Instance.PushAsync(new EmailVerificationInfoPopup(Email, ResendEmailVerification));
                            // Only the first EditEmailPage found in the stack is removed, so going
                            // back skips the edit page. A null navigation or stack just skips this
                            // step.
                            var page = Utils.NavigationService.GetNavigation()?.NavigationStack?.FirstOrDefault(x => x is EditEmailPage);
                            if (page != null)
                                Utils.NavigationService.Remove(page);
                            MessagingCenter.Send(this, "LoadProfile");
                        }
                        else
                        {
                            // Try again reruns the whole flow, removal included, not only the
                            // verification request.
                            Messenger.SendSnackBar(response.Message, TextResources.TryAgain, RequestEmailVerification);
                        }
                    }
                    else
                    {
                        Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, RequestEmailVerification);
                    }
                }
                else
                {
                    // Removal failed (false response, null or exception), so no verification mail
                    // is requested.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, RequestEmailVerification);
                }

            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "RequestEmailVerification", true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void ResendEmailVerification()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                var response = await EmailService.ResendEmailVerification(Email);
                if (response?.Status ?? false)
                {
                    // The popup gets this method as its resend callback, so resending can repeat
                    // from the popup.
                    await PopupNavigation.Instance.PushAsync(new EmailVerificationInfoPopup(Email, ResendEmailVerification));
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, ResendEmailVerification);
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "RequestEmailVerification", true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Returns true when there is no current email to remove or the server confirms removal.
        /// Returns false on a null response, a false Status or an exception.
        /// </summary>
        internal async Task<bool> RemoveEmail()
        {
            if (StringHelper.IsEmpty(CurrentEmail))
                return true;

            try
            {
                // The "email" argument picks the linked account type to remove.
                var response = await EmailService.RemoveSocialAccount("email");
                if (response?.Status ?? false)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "RemoveEmail", true);

                return false;
            }
        }

        internal async void SetEmailPassword(string text)
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {

                var response = await EmailService.SetEmailPassword(text);
                if (response != null)
                {
                    if (response.Status)
                    {
                        await Utils.NavigationService.Pop(true);
                        Messenger.SendToast(TextResources.PasswordSuccessfullySet);
                        MessagingCenter.Send(this, "LoadProfile");
                    }
                    else
                    {
                        // Unlike the password change view model, a server refusal here also offers
                        // a retry with the same password.
                        Messenger.SendSnackBar(response.Message, TextResources.TryAgain, () => {
                            SetEmailPassword(text);
                        });
                    }
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => {
                        SetEmailPassword(text);
                    });
                }

            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "RequestEmailVerification", true);
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
