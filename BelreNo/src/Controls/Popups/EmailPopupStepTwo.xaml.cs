/*
 * Shows a server message in a popup bound to itself, with line-break tags turned into newlines,
 * and lets the user ask for the email again. The resend button passes the email address it was
 * given to AccountService.AddEmailLogin and reports the outcome in a toast. When the popup disappears, the
 * profile view of the page it was given is put into loading and reloaded. Each step only logs its
 * failures.
 */
using BelreNo.ConstantValues;
using BelreNo.Extensions;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailPopupStepTwo : BasePopup
    {
        string _emailText;
        readonly string _email;
        /// <summary>
        /// The setter raises PropertyChanged so the Label bound to EmailText updates when the text
        /// is set after construction.
        /// </summary>
        public string EmailText
        {
            get { return _emailText; }
            set
            {
                _emailText = value;
                OnPropertyChanged("EmailText");
            }
        }
        public EmailPopupStepTwo(Page currentPage, string emailText, string email = null)
        : base(currentPage)
        {
            InitializeComponent();
            _email = email;
            try
            {
                // A null message stays null through the ?. call; "Verify<br/>email" becomes
                // "Verify" and "email" on two lines.
                var newConent = emailText?
                    .Replace("<br/>", "\n");
                EmailText = newConent;
                // Binding to the popup itself lets the XAML resolve EmailText and CloseCommand on
                // this instance.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepTwo EmailPopupStepTwo() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// As an async void event handler it must keep exceptions inside its own try; StopLoading
        /// is called on both the normal and the failing path.
        /// </summary>
        async void ResendEmailClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                StartLoading();
                var emailPopupStepOne = await AccountService.AddEmailLogin(_email);
                // Only an answer whose Status is true counts as success. Null, including the null
                // it returns after any exception, and a refusal show the retry toast.
                if (emailPopupStepOne?.Status == true)
                {
                    ToastHelper.SendToast(TextResources.Success);
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
                StopLoading();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepTwo ResendEmailClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                StopLoading();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // If _currentPage is not a NewProfilePage, its binding context is not a
            // ProfileViewModel, or ReloadAction is null, the chain throws and the exception is
            // only logged, so closing the popup itself does not fail.
            try
            {
                ((_currentPage as NewProfilePage).BindingContext as ViewModels.ProfileViewModel).ProfileView.StartLoading("");
                ((_currentPage as NewProfilePage).BindingContext as ViewModels.ProfileViewModel).ProfileView.ReloadAction.Invoke();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("EmailPopupStepTwo OnDisappearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
