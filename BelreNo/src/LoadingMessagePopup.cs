/*
 * Shows a popup page that cannot be dismissed by tapping outside it, with a spinning activity
 * indicator beside a text label. The constructor builds the whole view tree once, and SetMessage
 * later swaps only that label's text.
 */
using System;

using Xamarin.Forms;

namespace BelreNo
{
    public class LoadingMessagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {

        Label _messageLabel;

        public LoadingMessagePopup(string message = "")
        {
            try
            {
                this.CloseWhenBackgroundIsClicked = false;
                StackLayout layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                var frame = new Frame
                {
                    Padding = new Thickness(25, 25, 25, 25),
                    CornerRadius = 4,
                    Margin = new Thickness(20, 0, 20, 0)
                };

                var container = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 10, Orientation = StackOrientation.Horizontal };
                container.Children.Add(new ActivityIndicator { IsRunning = true, WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center });
                // The label is kept in _messageLabel so SetMessage can change it in place; its
                // style comes from the NormalFont key in the application resources.
                container.Children.Add(_messageLabel = new Label { Style = (Style)Application.Current.Resources["NormalFont"], Text = message, VerticalTextAlignment = TextAlignment.Center });

                frame.Content = container;
                layout.Children.Add(frame);
                this.Content = layout;
            }
            catch (Exception ex) { }
        }

        public void SetMessage(string message)
        {
            _messageLabel.Text = message;
        }
    }
}
