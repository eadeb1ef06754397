/*
 * Builds a card view for one product, sized from the screen width reported by the native helper,
 * and opens the product's video banner in a landscape popup when play is clicked. Movie cards not
 * shown from home get the orange text and movie background.
 */
using System;
using BelreNo.Controls;
using BelreNo.Enums;
using BelreNo.Interfaces;
using BelreNo.Popups;
using BelreNo.Utils.Helpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCardView : ExtendedFrame
    {
        /// <summary>
        /// Kept so PlayClicked can reach the video banner after construction.
        /// </summary>
        readonly ProductViewModel _product;
        public ProductCardView(ProductViewModel product,bool isFromHome = false)
        {
            InitializeComponent();
            try
            {
                // For example, a width of 400 gives a 360-wide card and a 165.6-high image (360 ×
                // 0.46).
                var screenWidth = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 40;
                var screenHeight = screenWidth * 0.46;
                _product = product;
                ProductImage.HeightRequest = screenHeight;
                WidthRequest = screenWidth;
                // The home screen keeps the default colors even for movies.
                if (product.Category==ProductCategoryEnum.Movie && isFromHome==false)
                {
                    NameLabel.TextColor = RatingLabel.TextColor = DescriptionLabel.TextColor = Constant.COLOR_ORANGE_THEME;
                    BackgroundColor = Constant.COLOR_BACKGROUND_MOVIE;
                }
                BindingContext = product;
            }
            catch (Exception err)
            {
                err.ShowConsole();
            }
        }
        void PlayClicked(object sender, EventArgs e)
        {
            // Pushing runs on the main thread, with animation turned off by the false argument.
            Device.BeginInvokeOnMainThread(() =>
           {
               try
                   {
                        var popup = new VideoPopup(_product.VideoBanner, OrientationView.Landscape);
                      PopupNavigation.Instance.PushAsync(popup, false);
                   }
                   catch (Exception err)
                   {
                       err.Console();
                   }
           });
        }
    }
}
