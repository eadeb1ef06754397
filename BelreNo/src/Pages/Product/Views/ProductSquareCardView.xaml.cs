/*
 * Sizes a product card to fit two across the screen and keeps its image square. Setting the
 * CardWidth bindable property later replaces that computed width, resizing the card, its inner
 * layout and the image together.
 */
using BelreNo.Pages.Product.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.Views
{

    public partial class ProductSquareCardView : StackLayout
    {
        public ProductSquareCardView()
        {
            InitializeComponent();
            int CardColumn = 2;
            // Converts pixels to device-independent units, then subtracts 20 plus 10 per column
            // before splitting; for example 1080 px at density 3 gives 360, minus 40 is 320, so
            // each card is 160.
            double screenWidth = (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density - 20 - (10 * CardColumn)) / CardColumn;

            WidthRequest = screenWidth;
            imageProduct.WidthRequest = screenWidth;
            imageProduct.HeightRequest = screenWidth;

            imageProduct.CacheKeyFactory = new ProductSquareCardCacheKeyFactory();
        }

        /// <summary>
        /// The change callback only applies when the new value is a double.
        /// </summary>
        public static readonly BindableProperty CardWidthProperty = BindableProperty.Create("CardWidth", typeof(double), typeof(ProductSquareCardView), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
        {
            var control = bindable as ProductSquareCardView;

            if (control != null && newValue is double width)
            {

                control.layoutCard.WidthRequest = width;
                control.WidthRequest = width;
                control.imageProduct.HeightRequest = width;
                control.imageProduct.WidthRequest = width;
            }
        });

        public double CardWidth
        {
            get { return (double)GetValue(CardWidthProperty); }
            set { SetValue(CardWidthProperty, value); }
        }
    }
}
