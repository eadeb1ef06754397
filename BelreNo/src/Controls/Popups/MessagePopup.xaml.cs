/*
 * Shows a popup with a message body and an optional title, using itself as binding context, and
 * runs an optional callback when it disappears. The constructor sets both texts after
 * InitializeComponent, hides the title when it is empty, and logs exceptions instead of throwing
 * them.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePopup : BasePopup
    {
        private string _messagePopup;
        private string _titleTextPopup;
        /// <summary>
        /// Set only in the constructor; when null, nothing runs on disappearing.
        /// </summary>
        private readonly Action _additionalAction;

        public string MessageTextPopup
        {
            get { return _messagePopup; }
            set
            {
                _messagePopup = value;
                OnPropertyChanged(nameof(MessageTextPopup));
            }
        }

        public string TitleTextPopup
        {
            get { return _titleTextPopup; }
            set
            {
                _titleTextPopup = value;
                OnPropertyChanged(nameof(TitleTextPopup));
            }
        }

        public MessagePopup(string textBody, string textTitle = "", Action additionalAction = null)
        {
            InitializeComponent();

            try
            {
                TitleTextPopup = textTitle;
                // Hidden when StringHelpers.IsEmpty reports the title empty, so an untitled popup
                // shows only the body.
                titleText.IsVisible = !StringHelpers.IsEmpty(textTitle);
                MessageTextPopup = textBody;
                _additionalAction = additionalAction;
                // Assigned after both texts are set, so the bindings read the values already in
                // place.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MessagePopup MessagePopup() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                // Runs after base.OnDisappearing; an exception from the callback is logged and
                // swallowed, so closing continues.
                _additionalAction?.Invoke();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("MessagePopup OnDisappearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
