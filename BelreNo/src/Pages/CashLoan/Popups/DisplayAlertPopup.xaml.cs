/*
 * Alert popup whose positive button runs a replaceable action that by default closes the popup;
 * the message-only constructor hides the title and the negative button.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.Popups
{
    public partial class DisplayAlertPopup : PopupPage
    {
        /// <summary>
        /// Settable after construction; a replacement action must remove the popup itself or the
        /// popup stays open.
        /// </summary>
        public Action PositveAction { get; set; }

        public DisplayAlertPopup(string message)
        {
            InitializeComponent();
            labelTitle.IsVisible = false;
            labelMessage.Text = message;
            buttonNegative.IsVisible = false;
            PositveAction = () =>
            {
                NavigationService.RemovePopupPage(this);
            };
        }

        public DisplayAlertPopup(string title, string message, string textPositiveButton = "OK", Action action = null)
        {
            InitializeComponent();
            labelTitle.Text = title;
            labelMessage.Text = message;
            buttonPositive.Text = textPositiveButton;

            // A supplied action replaces the default, so the popup only closes if that action
            // closes it.
            PositveAction = action ?? (() => NavigationService.RemovePopupPage(this));
        }

        void NegativeButtonClicked(object sender, EventArgs e)
        {
            // The negative button always just closes the popup.
            NavigationService.RemovePopupPage(this);
        }

        void PositiveButtonClicked(object sender, EventArgs e)
        {
            PositveAction?.Invoke();
        }
    }
}
