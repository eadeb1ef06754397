/*
 * Builds a popup page with a bold "Ooops.." header above an optional message, both white and
 * centered over a translucent black layer that fills the page.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BelreNo
{
    public class ErrorPopup : PopupPage
    {      
        public ErrorPopup(string message = null)
        {
            try
            {
                var container = new StackLayout();
                // An alpha of 0.7 leaves the page beneath visible but dimmed.
                container.BackgroundColor = Color.FromRgba(0, 0, 0, 0.7);
                container.HorizontalOptions = LayoutOptions.FillAndExpand;
                container.VerticalOptions = LayoutOptions.FillAndExpand;

                var headerLabel = new Label();
                headerLabel.Text = "Ooops..";
                headerLabel.HorizontalTextAlignment = TextAlignment.Center;
                headerLabel.TextColor = Color.White;
                headerLabel.FontSize = 32;
                headerLabel.VerticalOptions = headerLabel.HorizontalOptions = LayoutOptions.Center;
                headerLabel.FontAttributes = FontAttributes.Bold;

                var messageLabel = new Label();
                // A null message leaves this label without text, so only the header shows.
                messageLabel.Text = message;
                messageLabel.HorizontalTextAlignment = TextAlignment.Center;
                messageLabel.TextColor = Color.White;
                messageLabel.FontSize = 16;
                messageLabel.VerticalOptions = messageLabel.HorizontalOptions = LayoutOptions.Center;

                container.Children.Add(headerLabel);
                container.Children.Add(messageLabel);

                // Content is set only after both labels are added, so an exception in any earlier
                // step leaves the page without this layout.
                this.Content = container;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The override only calls the base implementation.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
