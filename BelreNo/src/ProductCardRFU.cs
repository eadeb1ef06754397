/*
 * Builds a product card sized to half the screen width, shows or hides its detail and rating
 * parts, recolors movie cards shown outside home, then binds the product; any setup error is
 * logged rather than thrown.
 */
using System;
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class ProductCardRFU : ExtendedFrame
    {
        public ProductCardRFU(ProductViewModel product, bool useDetail, bool isFromHome = false, bool isRfu = false)
        {
            InitializeComponent();
            try
            {
                // Half the screen after a 28-unit margin, so two cards fit per row; a 400-wide
                // screen gives 186 wide and about 85.6 image height.
                double width = (DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 28) / 2;
                double height = width * 0.46;
                WidthRequest = width;
                ProductImage.HeightRequest = height;
                layoutDetail.IsVisible = useDetail;
                RatingLabel.IsVisible = RatingView.IsVisible = !isRfu;

                if (product.Category == ProductCategoryEnum.Movie && !isFromHome)
                {
                    RatingLabel.TextColor = NameLabel.TextColor = Color.White;
                    BackgroundColor = Constant.COLOR_BACKGROUND_MOVIE;
                }

                BindingContext = product;
            }
            catch (Exception ex)
            {
                // Once logged, the card remains partly set up, possibly without its binding
                // context.
                MessageHelper.ShowConsole(ex, false);
            }
        }
    }
}
