/*
 * Shows a confirmation popup for changing language, whose text depends on whether the body
 * argument equals "english". The constructor fills the title, message and button labels and stores
 * the two callbacks. AlertAction, reached through AlertCommand, closes the popup and then runs the
 * callback matching the parameter.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups
{
    public partial class AlertPopupLanguage : BasePopup
    {
        private string _messagePopup;
        private string _titleTextPopup;
        private Action _yesAction;
        private Action _noAction;

        /// <summary>
        /// Builds a new Command on each get, so every binding gets its own instance wired to
        /// AlertAction.
        /// </summary>
        public ICommand AlertCommand { get { return new Command(AlertAction); } }

        public string MessageTextPopup
        {
            get => _messagePopup;
            set
            {
                _messagePopup = value;
                OnPropertyChanged("MessageTextPopup");
            }
        }

        public string TitleTextPopup
        {
            get => _titleTextPopup;
            set
            {
                _titleTextPopup = value;
                OnPropertyChanged("TitleTextPopup");
            }
        }

        /// <summary>
        /// textBody only selects the language; the message shown is always one of two fixed
        /// sentences, and yesButton and notButton are not used.
        /// </summary>
        public AlertPopupLanguage(string textBody, string textTitle = "", string yesButton = "", Action yesAction = null, string notButton = "",
            Action noAction = null)
        {
            InitializeComponent();
            try
            {
                
                string ButtonNo = string.Empty;
                string ButtonYes= string.Empty;
                // Any value other than exactly "english", including null, falls through to the
                // Vietnamese text.
                if (textBody == "english")
                {
                    textBody = "Are you sure want to change language?";
                     ButtonNo = "Yes";
                     ButtonYes = "No";
                }
                else
                {
                    
                    textBody = "Bạn có chắc chắn muốn thay đổi ngôn ngữ không?";
                    ButtonNo = "Có";
                    ButtonYes = "Không";
                }



                CloseWhenBackgroundIsClicked = false;

                TitleTextPopup = textTitle;
                titleText.IsVisible = !textTitle.IsEmpty();

                MessageTextPopup = textBody;

                // Through the swapped local names, YesButton gets "Yes" or "Có" and NoButton gets
                // "No" or "Không".
                YesButton.Text = ButtonNo;
                _yesAction = yesAction;

                NoButton.Text = ButtonYes;
                _noAction = noAction;

                // Set last, so bindings read the title and message already assigned above.
                BindingContext = this;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AlertPopup AlertPopup() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }


        #region Private Method

        private void AlertAction(object obj)
        {
            try
            {
                // A non-string parameter throws InvalidCastException, which is caught and logged
                // below. Any string other than "0" or "1" does nothing.
                switch ((string)obj)
                {
                    case "0":
                        // Closes before invoking the callback, so the callback runs after the
                        // popup has been dismissed.
                        CloseCommand?.Execute(null);
                        _noAction?.Invoke();
                        break;
                    case "1":
                        CloseCommand?.Execute(null);
                        _yesAction?.Invoke();
                        break;
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("AlertPopup AlertPopup() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        #endregion
    }
}
