/*
 * Shows a full-page live camera QR scanner under a see-through overlay that frames a 100 by 100
 * target square in the middle of the screen, with a hint label below it. The constructor puts the
 * scanner view and the overlay grid in the single cell of an outer grid, so the overlay, added
 * second, draws on top of the camera feed. Scanning runs only while the page is on screen.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Plugin.Vibrate;

using ZXing.Net.Mobile.Forms;


namespace BelreNo.ZENLARIX_View
{
    public class Page_QRScan : ContentPage
    {
        public ZXingScannerView ScannerView { get; set; }


        public Page_QRScan()
        {

            // Outer grid has no row or column definitions, so every child shares its one cell and
            // later children layer over earlier ones.
            Grid Grid_Main = new Grid();

            ScannerView = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsTorchOn = false,

            };

            Grid_Main.Children.Add(ScannerView);


            Grid overlayGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // The middle row is fixed at 100 units and the two star rows split the rest evenly; on
            // a 700-unit tall page each outer row gets (700 - 100) / 2 = 300.
            overlayGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            overlayGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            overlayGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });


            // The same split across the width, so the centre cell is a 100 by 100 square whatever
            // the screen size.
            overlayGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            overlayGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            overlayGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });



            // MultiplyAlpha(0) gives black with zero alpha, so these strips are fully transparent
            // and the camera shows through them.
            StackLayout topStrip = new StackLayout
            {
                BackgroundColor = Color.Black.MultiplyAlpha(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            overlayGrid.Children.Add(topStrip, 0, 0);
            // Spanning all three columns makes the strip cover the whole top row.
            Grid.SetColumnSpan(topStrip, 3);

            overlayGrid.Children.Add(new StackLayout
            {
                BackgroundColor = Color.Black.MultiplyAlpha(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }, 0, 1);
            Label label_Text = new Label
            {
                BackgroundColor = Color.Black.MultiplyAlpha(0),
                Text = "Hold Your Phone Up To The QR Code ",
                TextColor = Color.White,
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };

            overlayGrid.Children.Add(label_Text, 0, 2);
            Grid.SetColumnSpan(label_Text, 3);

             // Fills the fixed centre cell (column 1, row 1), marking where the code should be
             // held.
             overlayGrid.Children.Add(new BorderBox
            {
                BorderColor = Color.FromHex("FF6E00"),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }, 1, 1);

            overlayGrid.Children.Add(new StackLayout
            {
                BackgroundColor = Color.Black.MultiplyAlpha(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }, 2, 1);


            Grid_Main.Children.Add(overlayGrid);

            Content = Grid_Main;
        }

        /// <summary>
        /// Flips the torch on or off on each call; the sender and event arguments are not read.
        /// </summary>
        void ScannerOverlay_FlashButtonClicked(Button sender, EventArgs e)
        {
            ScannerView.IsTorchOn = !ScannerView.IsTorchOn;
        }
        

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ScannerView.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            // Scanning is turned off before the base disappearing logic runs, the reverse of the
            // order in OnAppearing.
            ScannerView.IsScanning = false;

            base.OnDisappearing();
        }

    }
    /// <summary>
    /// Frame with rounded corners of radius 10 and no padding, used as the centre box of the
    /// overlay.
    /// </summary>
    public class BorderBox : Frame
    {
        public Color BorderColor { get; set; }

        public BorderBox()
        {
            CornerRadius = 10f;
            Padding = new Thickness(0, 0, 0, 0); ;
        }
    }
}
