/*
 * Shows a modal popup with a message and an OK button. Set fills in the text, an optional onClose
 * action and a permanent flag before the popup is shown. In normal mode OK removes the popup, and
 * OnDisappearing then re-enables the button and runs onClose. In permanent mode the popup stays
 * open, and each OK tap runs onClose directly.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace BelreNo
{
    public class DialogAlertPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Label _messageLabel;
        private Action _onDisappearAction;
        private Button okButton;
        private bool isPermanent;

        public DialogAlertPopup()
        {
            try
            {
                // Tapping outside the frame does not dismiss the popup; it closes only through the
                // OK button or code that removes it.
                CloseWhenBackgroundIsClicked = false;
                Padding = new Thickness(20f, 20f, 20f, 20f);
                // The horizontal margin is a tenth of the main page width, for example 40 on each
                // side for a 400-wide page, so MainPage must already exist.
                var frame = new Frame
                {
                    BackgroundColor = Color.White,
                    CornerRadius = 5,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(Xamarin.Forms.Application.Current.MainPage.Width / 10, 0.0),
                    Padding = new Thickness(16, 16)
                };
                _messageLabel = new Label { Style = (Style)Xamarin.Forms.Application.Current.Resources["DarkGrayLabel"], HorizontalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = 14 };
                var messageStackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = { _messageLabel },
                    Margin = new Thickness(0, 0, 0, 10)
                };
                okButton = new Button
                {
                    Text = "OK",
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["ButtonTheme"],
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 120,
                };
                // ok button click
                okButton.Clicked += async (object sender, System.EventArgs e) =>
                {
                    // Disabled first so repeated taps cannot start a second removal or a second
                    // onClose while the first is running.
                    okButton.IsEnabled = false;
                    if (!isPermanent)
                    {
                        // Removing the page leads to OnDisappearing, which is where onClose runs
                        // for a non-permanent popup.
                        await Navigation.RemovePopupPageAsync(this);
                    }
                    else
                    {
                        _onDisappearAction?.Invoke();
                        // The one-second wait limits how often a permanent popup can run onClose
                        // from rapid taps.
                        await Task.Delay(1000);
                        okButton.IsEnabled = true;
                    }
                };
                var buttonStackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { messageStackLayout, okButton }
                };
                frame.Content = buttonStackLayout;
                Content = frame;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Call before showing; onClose runs once on disappearance, or on every OK tap when
        /// isPermanent is true.
        /// </summary>
        public void Set(string message, Action onClose = null, bool isPermanent = false)
        {
            try
            {
                _messageLabel.Text = message;
                _onDisappearAction = onClose;
                this.isPermanent = isPermanent;
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Re-enabled here so a reused instance shows a working OK button the next time it
            // opens.
            okButton.IsEnabled = true;
            _onDisappearAction?.Invoke();
        }
    }
}
