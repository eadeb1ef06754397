/*
 * Drives the password-reset form. It checks the entered address locally, then asks the email
 * service to send a reset link. On success it pops the page and shows a toast. A rejection shows
 * the server's message under the field. A null reply offers a snack bar whose retry re-runs the
 * whole request. IsBusy blocks overlapping requests and is always cleared in finally.
 */
using System;
using BelreNo.Models;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Xamarin.CommunityToolkit.Helpers;

namespace BelreNo.Pages.Authentication.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        string email;
        string emailErrorMessage;
        bool isErrorEmail;

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        /// <summary>
        /// Assigning any message, null included, also turns IsErrorEmail on, so setting the text is
        /// enough to show the error.
        /// </summary>
        public string EmailErrorMessage
        {
            get => emailErrorMessage;
            set
            {
                IsErrorEmail = true;
                SetProperty(ref emailErrorMessage, value);
            }
        }

        public bool IsErrorEmail
        {
            get => isErrorEmail;
            set => SetProperty(ref isErrorEmail, value);
        }

        public ForgotPasswordViewModel()
        {
        }

        internal async void RequestForgetPassword()
        {
            // This is cleared first so that an error left from a previous attempt disappears once
            // the new address passes the check.
            IsErrorEmail = false;

            // Validation runs before the busy check, so an invalid address shows its error even
            // while a request is in flight.
            if (!StringHelper.IsEmail(Email))
            {
                IsErrorEmail = true;
                EmailErrorMessage = TextResources.EmailNotValid;

                return;
            }

            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                BaseModel result = await EmailService.RequestForgetPassword(Email);
                if (result != null)
                {
                    if (result.Status)
                    {
                        await Utils.NavigationService.Pop();
                        Messenger.SendToast(TextResources.ForgotPasswordLinkSent);
                    }
                    else
                    {
                        IsErrorEmail = true;
                        EmailErrorMessage = result.Message;

                    }
                }
                else
                {
                    // A null result is treated as a failed connection. The retry action is this
                    // same method, so it starts again from validation with whatever Email holds
                    // then.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, RequestForgetPassword);
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, "RequestForgetPassword");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
