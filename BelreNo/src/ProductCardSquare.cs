/*
 * Sizes a product card from the screen width and the number of cards per row, shows or hides the
 * detail and button, applies movie colors outside the home screen, then binds the product, logging
 * any exception instead of throwing.
 */
using System;
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;


namespace BelreNo
{
    public partial class ProductCardSquare
    {
        public ProductCardSquare(ProductViewModel product, int itemCount, bool useDetail, bool useButton = true ,bool isFromHome =false)
        {
            InitializeComponent();

            try
            {
                if (itemCount == 1)
                {
					// A single card spans the screen minus 20, and its image is 1.5 × 30% of
					// screen width; a 360-wide screen gives an image 162 high.
					double imageHeight = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth * 0.3;
					WidthRequest = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 20;
					ProductImage.HeightRequest = imageHeight * 1.5;
                }
                else
                {
                    int horSpacing = (5 * itemCount);
                    // For example, with a width of 360 and 2 items: spacing 10, so (360 − 20 − 10)
                    // / 2 = 165, used for both the card width and the image height.
                    double displayWidth = (DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 20 - horSpacing) / itemCount;
		
					ProductImage.HeightRequest = displayWidth ;
					WidthRequest = displayWidth;
                }

				NameLabel.IsVisible = layoutDetail.IsVisible = useDetail;
                prodButton.IsVisible = useButton;

				if (product.Category == ProductCategoryEnum.Movie && !isFromHome)
                {
					NameLabel.TextColor = RatingLabel.TextColor =Color.White;
                    BackgroundColor = Constant.COLOR_BACKGROUND_MOVIE;
                }
                BindingContext = product;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex, false);
            }
        }
    }
}
