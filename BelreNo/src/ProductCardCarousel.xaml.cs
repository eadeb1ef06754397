/*
 * Renders one product as a card whose size comes from the native screen width, read once through
 * DependencyService when the card is built. Setting Item makes the product the BindingContext, so
 * every XAML binding resolves from it, including the tap and price commands. Movie products also
 * get white labels and the movie background. Errors are logged to the console instead of thrown.
 */
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCardCarousel : ExtendedFrame
    {
        /// <summary>
        /// Item is the card's only data input, and its change callback, not the XAML, assigns the
        /// BindingContext.
        /// </summary>
        public static readonly BindableProperty ItemProperty = BindableProperty.Create(
            propertyName: "Item",
            returnType: typeof(ProductViewModel),
            declaringType: typeof(ProductCardCarousel),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    ProductCardCarousel useControl = bindable as ProductCardCarousel;
                    ProductViewModel value = newValue as ProductViewModel;

                    // A null item changes nothing, so the previous context and colours stay in
                    // place.
                    if (value != null)
                    {
                        useControl.BindingContext = value;

                        // Only movie items are restyled, and the five labels are recoloured
                        // together.
                        if (value.Category == ProductCategoryEnum.Movie)
                        {
                            var descLabel = useControl.RatingLabel;
                            var nameLabel = useControl.NameLabel;
                            var discountLabel = useControl.DiscountLabel;
                            var headerLabel = useControl.DescriptionTitleLabel;
                            var bodyLabel = useControl.DescriptionBodyLabel;

                            descLabel.TextColor = nameLabel.TextColor = discountLabel.TextColor = headerLabel.TextColor = bodyLabel.TextColor = Color.White;
                            useControl.BackgroundColor = Constant.COLOR_BACKGROUND_MOVIE;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MessageHelper.ShowConsole(ex);
                }
            });

        public ProductViewModel Item
        {
            get { return (ProductViewModel)GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        public ProductCardCarousel()
        {
            InitializeComponent();
            try
            {
                // The card is 20 units narrower than the screen, and the square image takes 40% of
                // that; for a 360-wide screen, the card is 340 and the image 136.
                double useWidth = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 20;
                WidthRequest = useWidth;

                double doubleImageWidth = useWidth * 0.4;
                ProductImage.IsVisible = true;
                ProductImage.DownsampleWidth = ProductImage.WidthRequest = doubleImageWidth;
                ProductImage.HeightRequest = doubleImageWidth;

                // Body lines fill the image height minus 80, at 15 units per line: (136 - 80)
                // truncates to 56, and 56 / 15 gives 3. Images under 110 give fewer than 2 lines,
                // so 2 is the floor.
                int intMaxlines = ((int)(doubleImageWidth - 80) / 15);
                DescriptionBodyLabel.MaxLines = intMaxlines < 2 ? 2 : intMaxlines;
            }
            catch (System.Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, so this one runs only
        /// when useImage is passed; it also sets the card height to the image size.
        /// </summary>
        public ProductCardCarousel(bool useImage = true)
        {
            InitializeComponent();
            try
            {
                double useWidth = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 20;
                double doubleImageWidth = useWidth * 0.4;
                HeightRequest = doubleImageWidth;
                WidthRequest = useWidth;

                if (useImage)
                {
                    ProductImage.IsVisible = true;
                    ProductImage.DownsampleWidth = ProductImage.WidthRequest = doubleImageWidth;
                    ProductImage.HeightRequest = doubleImageWidth;
                }
                else
                {
                    // Without an image, the image stays hidden as set in the XAML, the price
                    // button widens from 70 to 90 and the text gets 15-unit side margins.
                    PriceButton.WidthRequest = 90;
                    DescriptionTitleLabel.Margin = new Thickness(15, 0);
                    DescriptionBodyLabel.Margin = new Thickness(15, 0);
                    HeaderLayout.Margin = new Thickness(15, 0);
                }

                // The line count still follows the computed image width even when no image is
                // shown.
                int intMaxlines = ((int)(doubleImageWidth - 80) / 15);
                DescriptionBodyLabel.MaxLines = intMaxlines < 2 ? 2 : intMaxlines;
            }
            catch (System.Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }
    }
}
