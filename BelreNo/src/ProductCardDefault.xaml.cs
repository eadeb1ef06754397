/*
 * Builds a product card whose width is 30% of the screen width, then picks square or portrait
 * artwork, placeholders and image height from the product's category and whether the card appears
 * on the home screen. Any exception during setup is written to the console, leaving the card
 * partly configured.
 */
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCardDefault : ExtendedFrame
    {
        public ProductCardDefault(ProductViewModel item, bool isFromHome = false)
        {
            InitializeComponent();

            try
            {
                BindingContext = item;
                // For example, a reported screen width of 400 gives a card width of 120.
                WidthRequest = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth * 0.3;

                var isNco = item.Category == ProductCategoryEnum.NCO;
                var isMusic = item.Category == ProductCategoryEnum.Music;
                var isMovie = item.Category == ProductCategoryEnum.Movie;
                var isGame = item.Category == ProductCategoryEnum.Game;

                var isSquareImage = isNco || isMusic || isGame;

                // Movie cards outside the home screen get the movie background color and white
                // name text.
                if (isMovie && !isFromHome)
                {
                    NameLabel.TextColor = Color.White;
                    BackgroundColor = Constant.COLOR_BACKGROUND_MOVIE;
                }
                
                // Home cards always use portrait images, even for NCO, Music and Game products.
                isSquareImage &= !isFromHome;

                ProductImage.LoadingPlaceholder = isSquareImage ? Constant.DEFAULT_IMAGE_SQUARE : Constant.DEFAULT_IMAGE_PORTRAIT;
                ProductImage.ErrorPlaceholder = isSquareImage ? Constant.DEFAULT_IMAGE_SQUARE : Constant.DEFAULT_IMAGE_PORTRAIT;
                // Portrait images are 1.5 times as tall as they are wide, so a width of 120 gives
                // a height of 180.
                ProductImage.HeightRequest = isSquareImage ? WidthRequest : WidthRequest * 1.5;
                ProductImage.WidthRequest = WidthRequest;
                ProductImage.Source = isSquareImage ? item.IMG_PRODUCT_SQUARE : item.IMG_PRODUCT_PORTRAIT;
                PriceButton.IsVisible = !isNco || isMusic;
            }
            catch (System.Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }
    }
}
