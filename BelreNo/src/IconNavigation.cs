/*
 * Holds one navigation-bar icon's settings (image, title, side, badge use and count, command) plus
 * the controls that show it: a button and a round badge made of a label inside a frame, which the
 * constructor builds and styles.
 */
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.DownloadManager;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace BelreNo
{
    public class IconNavigation
    {        
        public string IconFile { get; set; }
        public string IconTitle { get; set; }
        public bool IsLeftIcon { get; set; }
        public bool UseBadge { get; set; }
        /// <summary>
        /// Badge count kept as a number; nothing shown here writes it into BadgeLabel's text.
        /// </summary>
        public int TextBadge { get; set; }        
        public Command IconAction { get; set; }        
        public Label BadgeLabel{ get; set; } = new Label();
        public Frame BadgeLayout { get; set; } = new Frame();
        public Button IconButton { get; set; } = new Button();
        public IconNavigation()
        {
            // Field initializers run before this body, so these assignments replace the instances
            // created above.
            BadgeLabel = new Label
            {
                FontSize = 8,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // A 20 by 20 frame with corner radius 10 draws a circle; the negative top and right
            // margins push it 10 units up and right.
            BadgeLayout = new Frame()
            {
                BackgroundColor = Color.Teal,
                HasShadow = false,
                Padding = new Thickness(0, 0, 0, 0),
                HeightRequest = 20,
                WidthRequest = 20,
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -10, -10, 0)
            };
            BadgeLayout.Content = BadgeLabel;
            IconButton = new Button();
        }

    }
}
