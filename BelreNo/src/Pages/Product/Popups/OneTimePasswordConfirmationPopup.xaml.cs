/*
 * Code-behind for a pop-up that asks for a one-time code to confirm a payment amount to a phone
 * number, and reports the outcome to the caller through a Task of bool. The XAML creates the view
 * model as the binding context, and the constructor hands it the number and amount. The back arrow
 * and the hardware back button both complete the result with false. Request and send taps go to
 * the view model, and send passes the text from the six-digit pin view.
 */
using BelreNo.Controls;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;

namespace BelreNo.Pages.Product.Popups
{
    /// <summary>
    /// Pop-up OTP.
    /// </summary>
    /// <seealso cref="PopupPage" />
    public partial class OneTimePasswordConfirmationPopup : PopupPage
    {
        /// <summary>
        /// Gets the task result.
        /// </summary>
        /// <value>
        /// The task result.
        /// </value>
        internal Task<bool> Result => ViewModel.Result.Task;

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        private OneTimePasswordConfirmationViewModel ViewModel => BindingContext as OneTimePasswordConfirmationViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="OneTimePasswordConfirmationPopup" /> class.
        /// </summary>
        /// <param name="targetMsisdn">The target msisdn.</param>
        /// <param name="amount">The amount.</param>
        public OneTimePasswordConfirmationPopup(string targetMsisdn, double amount)
        {
            // InitializeComponent must run first, because it creates the view model from XAML;
            // before it, ViewModel is null and Init would throw.
            InitializeComponent();

            ViewModel.Init(targetMsisdn, amount);
        }

        /// <summary>
        /// On back button pressed.
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // TrySetResult does not throw if the result is already complete, so a value set
            // earlier is kept.
            ViewModel.Result?.TrySetResult(false);
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Raises the back clicked event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event.</param>
        private void OnBackClicked(object sender, System.EventArgs e)
        {
            ViewModel.Result?.TrySetResult(false);
            // The hardware back path lets the base class close the pop-up, but this path removes
            // it directly through NavigationService.
            Utils.NavigationService.RemovePopup(this);
        }

        /// <summary>
        /// Raises the request otp clicked event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event.</param>
        private void OnRequestOtpClicked(object sender, System.EventArgs e)
        {
            // A XAML trigger disables this label while TimerIsRunning is true, so a new code can
            // only be requested after the countdown.
            ViewModel.RequestOtp();
        }

        /// <summary>
        /// Raises the send clicked event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event.</param>
        private void OnSendClicked(object sender, System.EventArgs e)
        {
            ViewModel.SubmitOtpConfirmation(pinView.Text);
        }
    }
}
