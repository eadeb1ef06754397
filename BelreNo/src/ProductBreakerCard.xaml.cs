/*
 * Builds a product card bound to one ProductViewModel, sizing its image from the screen width and
 * using movie colours for Movie products.
 */
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class ProductBreakerCard : ExtendedFrame
    {
        public ProductBreakerCard(ProductViewModel item)
        {
            InitializeComponent();
            try
            {
                this.BindingContext = item;
                // Height is 22.5% of screen width (0.15 * 1.5), so a 400-wide screen gives 90.
                productImage.HeightRequest = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth * 0.15 * 1.5;
                productImage.Source = item.IMG_BREAKER;

                if (item.Category == ProductCategoryEnum.Movie)
                {
                    productName.TextColor = productButton.TextColor = Constant.COLOR_ORANGE_THEME;
                    productButton.BackgroundColor = Constant.COLOR_BUTTON_MOVIE;
                    this.BackgroundColor = item.Category == ProductCategoryEnum.Movie ? Constant.COLOR_BACKGROUND_MOVIE : Color.White;
                }
            }
            catch (Exception x)
            {
                // Errors are only logged, so the card keeps whatever binding and styling were
                // applied before the failure.
                MessageHelper.ShowConsole(x, false);
            }
        }
    }
}
