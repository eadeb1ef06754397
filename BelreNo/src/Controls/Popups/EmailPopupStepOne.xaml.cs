/*
 * Popup for entering a new email login, resending verification for the current one, or removing
 * it. The constructor seeds the bound properties from the email the caller passes in and sets
 * itself as the binding context. OK validates the typed address, removes the existing email login,
 * adds the new lower-cased one, and on success opens EmailPopupStepTwo with the server's message.
 * Removal first asks for confirmation through AlertPopup, then calls the same removal service and
 * shows a MessagePopup whose callback reloads the profile page. Each service call is bracketed by
 * StartLoading and StopLoading.
 */
using System;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage;
using BelreNo.Services;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPopupStepOne : BasePopup
    {
        /// <summary>
        /// An expression-bodied property, so each read creates a new Command wrapping OKAction.
        /// </summary>
        public System.Windows.Input.ICommand OKCommand => new Command(OKAction);

        public System.Windows.Input.ICommand RemoveCommand => new Command(RemoveAction);
        /// <summary>
        /// True when the popup was opened with an existing email, so the layout can switch between
        /// the add and change wording.
        /// </summary>
        bool _isChangeEmail;
        public bool IsChangeEmail
        {
            get => _isChangeEmail;
            set
            {
                _isChangeEmail = value;
                OnPropertyChanged("IsChangeEmail");
            }
        }

        /// <summary>
        /// Recomputed on every EmailText assignment, so the clear control only shows while the
        /// field holds text.
        /// </summary>
        bool _isCanBeDelete;
        public bool IsCanBeDelete
        {
            get => _isCanBeDelete;
            set
            {
                _isCanBeDelete = value;
                OnPropertyChanged("IsCanBeDelete");
            }
        }

        /// <summary>
        /// True only when an email exists and the caller reported it as unverified, which is what
        /// exposes the resend option.
        /// </summary>
        bool _isNotVerified;

        public bool IsNotVerified
        {
            get => _isNotVerified;
            set
            {
                _isNotVerified = value;
                OnPropertyChanged("IsNotVerified");
            }
        }

        string _emailText;
        public string EmailText
        {
            get => _emailText;
            set
            {
                _emailText = value;
                // Set before EmailText's own notification, so both bindings update in the same
                // assignment.
                IsCanBeDelete = !StringHelpers.IsEmpty(value);
                OnPropertyChanged("EmailText");
            }
        }
        /// <summary>
        /// The email the popup opened with. It is used to reject an unchanged entry and is the
        /// address verification is resent to.
        /// </summary>
        string _curretEmail;
        public EmailPopupStepOne(Page currentPage, string email, bool isVerified) : base(currentPage)
        {
            InitializeComponent();
            try
            {
                IsChangeEmail = !StringHelpers.IsEmpty(email);
                // Both fields take the same value, so the entry starts out showing the current
                // email.
                EmailText = _curretEmail = email;
                IsNotVerified = !StringHelpers.IsEmpty(email) && !isVerified;
                // Set directly on the named XAML element rather than through a binding.
                removeButton.IsVisible = !StringHelpers.IsEmpty(email);
                // Assigned after all the properties, so the bindings read the finished state once.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepOne EmailPopupStepOne() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async void OKAction(object obj)
        {
            try
            {
                // Checks run in order: empty, then format, then unchanged. Only an address passing
                // all three reaches the service calls.
                if (StringHelpers.IsEmpty(EmailText))
                {
                    ToastHelper.SendToast(Localization.TextResources.PleaseEnterYourNewEmailAddress);
                    return;
                }

                if (!StringHelpers.IsEmpty(EmailText) && !StringHelpers.EmailValidator(EmailText))
                {
                    ToastHelper.SendToast(Localization.TextResources.InvalidEmailFormat);
                    return;
                }

                if (StringHelpers.CheckNullOrNot(EmailText).ToLower().Equals(_curretEmail, StringComparison.OrdinalIgnoreCase))
                {
                    ToastHelper.SendToast(Localization.TextResources.PleaseEnterYourNewEmailAddress);
                    return;
                }
                try
                {
                    StartLoading();
                    // The old email login is removed first. The new address is added only if that
                    // removal returns a non-null response with Status true.
                    var response = await AccountService.RemoveEmailAndSocialLogin("email");
                    if (response != null)
                    {
                        if (response.Status)
                        {
                            var response2 = await AccountService.AddEmailLogin(EmailText.ToLower());
                            if (response2 != null)
                            {
                                if (response2.Status)
                                {
                                    // Step two receives the server message and the lower-cased
                                    // address, the same form that was sent to AddEmailLogin.
                                    PopupController.ShowPopup(_currentPage, new EmailPopupStepTwo(_currentPage, response2.Message, EmailText.ToLower()));
                                }
                                else
                                {
                                    ToastHelper.SendToast(response2.Message);
                                }
                            }
                            else
                            {
                                ToastHelper.SendToast(Localization.TextResources.SorryTryAgain);
                            }
                        }
                        else
                        {
                            ToastHelper.SendToast(Localization.TextResources.SorryTryAgain);
                        }


                    }
                    else
                    {
                        ToastHelper.SendToast(Localization.TextResources.SorryTryAgain);
                    }


                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("EmailPopupStepOne RemoveEmail() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    StopLoading();
                }


                StopLoading();

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepOne OKAction() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                StopLoading();
            }
        }

        void RemoveAction(object obj)
        {
            // Clearing the text also sets IsCanBeDelete to false through the EmailText setter.
            EmailText = string.Empty;
        }

        async void ResendEmailClicked(object sender, EventArgs e)
        {
            try
            {
                StartLoading();
                // Uses the email the popup opened with, not the text in the entry, so edits in the
                // field do not change which address is resent.
                var response = await AccountService.ResendVerifyEmail(_curretEmail);
                if (response != null)
                {
                    if (response.Status)
                    {
                        PopupController.ShowPopup(_currentPage, new EmailPopupStepTwo(_currentPage, response.Message, _curretEmail));
                    }
                    else
                    {
                        ToastHelper.SendToast(response.Message);
                    }
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
                StopLoading();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepOne ResendEmailClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                StopLoading();
            }
        }
        void RemoveEmailClicked(object sender, EventArgs e)
        {
            try
            {
                // RemoveEmail is handed to AlertPopup as its action argument. The push is not
                // awaited, so the catch only sees synchronous failures.
                _currentPage.Navigation.PushPopupAsync(new AlertPopup(Localization.TextResources.AreYouSureYouWouldLikeToRemoveThisAccountFromWelratra, string.Empty, string.Empty, RemoveEmail, string.Empty, null));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepOne RemoveEmailClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);

            }
        }
        async void RemoveEmail()
        {
            try
            {
                StartLoading();
                // The same removal call OK makes before adding a new address. Here nothing is
                // added afterwards.
                var response = await AccountService.RemoveEmailAndSocialLogin("email");
                if (response != null)
                {
                    if (response.Status)
                    {
                        // RefreshPage is passed to the success message so the profile can reload
                        // after the email is gone.
                        PopupController.ShowPopup(_currentPage, new MessagePopup(TextResources.EmailSuccessfullyDeleted, string.Empty, RefreshPage));
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
                    }
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
                StopLoading();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepOne RemoveEmail() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                StopLoading();
            }
        }
        /// <summary>
        /// Expects _currentPage to be a NewProfilePage whose BindingContext is a ProfileViewModel.
        /// It shows the profile view's loading state, then reloads it.
        /// </summary>
        void RefreshPage()
        {
            ((_currentPage as NewProfilePage).BindingContext as ProfileViewModel).ProfileView.StartLoading(string.Empty);
            ((_currentPage as NewProfilePage).BindingContext as ProfileViewModel).ProfileView.ReloadAction();
        }
    }
}
