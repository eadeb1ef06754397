/*
 * Shows a confirmation popup with a message and up to two buttons, where each button runs the
 * action supplied for it through commands bound from XAML with the popup as binding context.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups
{
    public partial class NewConfirmationPopup : BasePopup
    {
        private string _messagePopup;
        private Action _okAction;
        private Action _noAction;

        public Action OKAction
        {
            get => _okAction;
            set
            {
                _okAction = value;
                // Assigning null hides the positive button, so it shows only while there is an
                // action to run.
                PositiveButton.IsVisible = value != null;
            }
        }

        public Action NOAction
        {
            get => _noAction;
            set
            {
                _noAction = value;
                NegativeButton.IsVisible = value != null;
            }
        }

        public string MessageTextPopup
        {
            get => _messagePopup;
            set
            {
                _messagePopup = value;
                // Raising the change lets a bound label pick up the new message.
                OnPropertyChanged(nameof(MessageTextPopup));
            }
        }

        /// <summary>
        /// Each read builds a new Command wrapping OkAction.
        /// </summary>
        public ICommand OKCommand => new Command(OkAction);

        public ICommand NOCommand => new Command(NoAction);

        public NewConfirmationPopup(string textBody, string yesText, string noText, Action okAction = null, Action noAction = null)
        {
            // Must run before the buttons are touched, since it creates the named XAML elements.
            InitializeComponent();

            MessageTextPopup = textBody;
            // A null label keeps whatever text the XAML gave the button.
            PositiveButton.Text = yesText ?? PositiveButton.Text;
            NegativeButton.Text = noText ?? NegativeButton.Text;

            // With no action, the button's visibility stays as the XAML defines it.
            if (okAction != null)
            {
                PositiveButton.IsVisible = true;
                _okAction = okAction;
            }

            if (noAction != null)
            {
                NegativeButton.IsVisible = true;
                _noAction = noAction;
            }

            // Lets the XAML bindings resolve MessageTextPopup, OKCommand and NOCommand on this
            // popup.
            BindingContext = this;
        }

        private void OkAction(object obj)
        {
            // Does nothing when no action is set.
            OKAction?.Invoke();
        }

        private void NoAction(object obj)
        {
            NOAction?.Invoke();
        }
    }
}
