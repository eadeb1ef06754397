using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo
{
    public class ContactActionSelector : PopupPage
    {
        public Action CallClicked { get; set; }

        public Action MessageClicked { get; set; }

        private Label _messageLabel;

        private Button callButton;
        private Button messageButton;

        private Action _onDisappearAction;

        public ContactActionSelector(string messageLabel, System.Action callMethod, System.Action messageMethod)
        {
            try
            {
                CallClicked = callMethod;
                MessageClicked = messageMethod;
                CloseWhenBackgroundIsClicked = true;
                HasSystemPadding = true;
                Padding = new Thickness(20, 20, 20, 20);

                var cardFrame = new Frame
                {
                    BackgroundColor = Color.White,
                    CornerRadius = 5,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(Application.Current.MainPage.Width / 20, 0),
                    Padding = new Thickness(16, 16)
                };

                _messageLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["DarkGrayLabel"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = messageLabel,
                    FontSize = 14,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var topStack = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        _messageLabel
                    },
                    Margin = new Thickness(0, 0, 0, 10)
                };

                callButton = new Button
                {
                    Style = (Style)Application.Current.Resources["ButtonTheme"],
                    Text = "Call",
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 100
                };

                callButton.Clicked += async (sender, e) =>
                {
                    callButton.IsEnabled = false;
                    await Navigation.RemovePopupPageAsync(this, true);
                    CallClicked?.Invoke();
                };

                messageButton = new Button
                {
                    Style = (Style)Application.Current.Resources["ButtonTheme"],
                    Text = "Message",
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 100
                };

                messageButton.Clicked += async (sender, e) =>
                {
                    messageButton.IsEnabled = false;
                    await Navigation.RemovePopupPageAsync(this, true);
                    MessageClicked?.Invoke();
                };

                var buttonsStack = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 10,
                    Children =
                    {
                        callButton,
                        messageButton
                    }
                };

                var mainStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        topStack,
                        buttonsStack
                    }
                };

                cardFrame.Content = mainStack;

                Content = cardFrame;
            }
            catch (Exception)
            {
                return;
            }
        }

        protected override bool OnBackgroundClicked()
        {
            try
            {
                PopupNavigation.PopAsync(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ContactActionSelector OnBackgroundClicked() Navigation ===> {ex.Message}" + "\n" + ex.StackTrace, true);
            }
            return base.OnBackgroundClicked();
        }
    }
}
