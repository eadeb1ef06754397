/*
 * Shows an email address in a popup; the verification button closes it and then runs the caller's
 * callback, and the close button only dismisses it.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationInfoPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Action action;
        public EmailVerificationInfoPopup(string email, Action action)
        {
            InitializeComponent();

            this.action = action;
            labelEmail.Text = email;
        }

        private async void OnRequestVerificationClicked(object sender, EventArgs e)
        {
            // Awaited so the callback runs only after this popup is removed; a null callback just
            // closes it.
            await PopupNavigation.Instance.RemovePageAsync(this);
            action?.Invoke();
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            // Pops the topmost popup rather than this instance.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
