/*
 * Shows a message with an action label, runs the supplied action when the label is tapped, and
 * removes itself then or after 4.5 seconds.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;


namespace BelreNo.Controls.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SnackBarPopup : PopupPage
    {
        private readonly Action action;
        public SnackBarPopup(string message, string actionText, Action action)
        {
            InitializeComponent();
            this.action = action;

            labelMessage.Text = message;
            labelAction.Text = actionText;

            // The countdown starts in the constructor, not when the popup is shown.
            StartDismiss();
        }

        private void OnActionClicked(object sender, EventArgs e)
        {
            // A null action makes a tap only close the popup.
            action?.Invoke();
            RemoveThisPopUp();
        }

        private async void StartDismiss()
        {
            await Task.Delay(4500);
            RemoveThisPopUp();
        }

        private async void RemoveThisPopUp()
        {
            // Both the tap and the timer call this, so removal can run twice; any exception is
            // swallowed.
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch { }
        }
    }
}
