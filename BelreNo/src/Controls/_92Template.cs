/*
 * Builds a white tile whose width comes from _itemWidth. A three-row Grid holds a cached image in
 * row 0 and a bold, single-line heading in row 1. The tile width, the image width and downsample
 * width, and the image height all depend on _itemWidth, which is recomputed from the main page's
 * current size on every read. Tapping the tile runs DetailCommand, taken from the statically
 * imported CampaignViewModel.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using static BelreNo.ViewModels.CampaignViewModel;

namespace BelreNo.Controls
{
    public class _92Template : ContentView
    {
        public _92Template(string img, string heading, string description)
        {
            Padding = new Thickness(0);
            Margin = new Thickness(5);
            WidthRequest = _itemWidth;
            BackgroundColor = Color.White;
            GestureRecognizers.Add(new TapGestureRecognizer());
            string Image_Background_Banner = Constant.ImageBackgroundHorizontalBanner;
            Grid _ImageGrid = new Grid()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 0
            };
            // A tap anywhere on the tile runs DetailCommand, and no command parameter is passed.
            GestureRecognizers.Add(new TapGestureRecognizer() { Command = DetailCommand });
            // The three equal star rows each get a third of the grid's height.
            _ImageGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            _ImageGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            _ImageGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            //Image Product
            CachedImage Img_Product = new CachedImage()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                LoadingPlaceholder = Image_Background_Banner,
                ErrorPlaceholder = Image_Background_Banner,
                WidthRequest = _itemWidth,
                RetryCount = 0,
                RetryDelay = 200,
                TransparencyEnabled = false,
                HeightRequest = (_itemWidth * 0.467586206896552),
                Aspect = Aspect.AspectFill,
                DownsampleWidth = _itemWidth,
                IsOpaque = Device.RuntimePlatform == "Android",
                DownsampleToViewSize = true,
                Source = img
            };
            Label Lbl_heading = new Label()
            {
                Style = (Style)Application.Current.Resources["LightGrayLabel"],
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = heading,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(5, 5, 0, 0),
            };

            // The image height is _itemWidth times 0.4676, so a 180-wide tile gives an image about
            // 84.2 high. It is downsampled to view size with no retries and shows the banner
            // placeholder while loading and on error.
            _ImageGrid.Children.Add(Img_Product, 0, 0);
            _ImageGrid.Children.Add(Lbl_heading, 0, 1);
            Content = _ImageGrid;

        }

        /// <summary>
        /// Takes half of the page's shorter side less 10. A 400x800 page gives (400-10)/2 = 195,
        /// and an 800x400 page gives the same.
        /// </summary>
        public double _itemWidth
        {
            get { return Application.Current.MainPage.Width < Application.Current.MainPage.Height ? (Application.Current.MainPage.Width - 10) / 2 : (Application.Current.MainPage.Height - 10) / 2; ; }
        }
    }
}
