/*
 * Confirmation popup that, on either button click, closes itself through NavigationService and
 * then runs the caller-supplied callback for that button, skipping a null callback.
 */
using System;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using BelreNo.Utils;

namespace BelreNo.Pages.Dashboard.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialConfirmationPopup : PopupPage
    {
        private readonly Action positiveAction;
        private readonly Action negativeAction;

        public TutorialConfirmationPopup(Action positiveAction, Action negativeAction)
        {
            InitializeComponent();
            this.positiveAction = positiveAction;
            this.negativeAction = negativeAction;
        }

        private async void OnPositiveButtonClicked(object sender, EventArgs e)
        {
            // Awaited, so positiveAction runs only after the popup has been removed.
            await Utils.NavigationService.RemovePopup(this);

            positiveAction?.Invoke();
        }

        private void OnNegativeButtonClicked(object sender, EventArgs e)
        {
            // Not awaited, so negativeAction may start before the popup's removal completes.
            Utils.NavigationService.RemovePopup(this);

            negativeAction?.Invoke();
        }
    }
}
