/*
 * Builds one product tile as a three-row grid: the product image, its name in a label, and an
 * optional purchase button, with a tap on the tile running the product's detail command. The isRfu
 * flag switches the tile to the banner image, ratio and placeholder. Otherwise the square flag
 * picks square or portrait artwork. The category and the from-home flag decide the first row
 * height, the dark background and the label style. Any exception while building is only written to
 * debug output, so the tile may be left partly built.
 */
using System;
using BelreNo;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace BelreNo
{
    public class ProductCellKitkat : Grid
    { 
        /// <summary>
        /// True only for Movie products shown outside home and not as a banner, the same case that
        /// gets the dark background below.
        /// </summary>
        public bool IsMovie;


        public ProductCellKitkat(ProductViewModel product, bool isRfu, bool isNotNco, double itemWidth, bool isFromHome, ProductCategoryEnum category, bool isProductPerfomance)
        {
            try
            {
            Padding = new Thickness(0);
            Margin = new Thickness(5);
            RowSpacing = 2;
            WidthRequest = itemWidth;
            IsMovie = product.Category == ProductCategoryEnum.Movie && !isFromHome && !isRfu;
            // isRfu is checked first, so banner tiles stay white even for movies.
            BackgroundColor = isRfu ? Color.White :
                product.Category == ProductCategoryEnum.Movie && !isFromHome ? Constant.COLOR_DARK_SECONDARY : Color.White;

            ClassId = product.Id;

            switch (category)
            {
                case ProductCategoryEnum.Home:
                    // Banner and performance tiles on the home category let the image row size
                    // itself; other home tiles get a fixed portrait height.
                    if ((isRfu | isProductPerfomance)) {
                        this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        } else {
                        // The fixed height is width times the portrait ratio, so a 120-wide tile
                        // gets a row of 120 × IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO.
                        this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO, GridUnitType.Absolute) }); 

                    }
                    break;

                case ProductCategoryEnum.Movie:
                case ProductCategoryEnum.ZenvezaProduct:
                    this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO, GridUnitType.Absolute) });
                    break;

                default:
                    this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    break;
            }
            
            // Rows 1 and 2 hold the label and the button; they are auto-sized, so a tile without a
            // button adds no height.
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            this.GestureRecognizers.Add(new TapGestureRecognizer { Command = product.DetailCommand });
           
            // Same priority as the image height and source below (banner, then square, then
            // portrait), so the placeholder matches the final image shape.
            string placeholder = isRfu ? Constant.ImageBackgroundHorizontalBanner :
               product.IsSquare ? Constant.ImageBackgroundSquare :
               Constant.ImageBackgroundPortrait;

            // A square image is as tall as it is wide; the other shapes scale itemWidth by their
            // ratio constant.
            var image = new CachedImage
            {
                WidthRequest = itemWidth,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LoadingPlaceholder = placeholder,
                ErrorPlaceholder = placeholder,
                RetryCount = 1,
                RetryDelay = 200,
                HeightRequest = isRfu ? itemWidth * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO :
                                product.IsSquare ? itemWidth :
                                itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO,
                Aspect = Aspect.AspectFill,                
                DownsampleWidth = itemWidth,
                IsOpaque = Device.RuntimePlatform == Device.Android,
                DownsampleToViewSize = true,
                Source = isRfu ? product.IMG_BANNER :
                                product.IsSquare ? product.IMG_PRODUCT_SQUARE :
                                product.IMG_PRODUCT_PORTRAIT
            };

            var label = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Style = isRfu ? (Style)Application.Current.Resources["LightGrayLabel"] :
                product.Category == ProductCategoryEnum.Movie && !isFromHome ? (Style)Application.Current.Resources["WhiteLabel"] : (Style)Application.Current.Resources["LightGrayLabel"],
                Text = product.Name,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(5, 5)
            };

            Children.Add(image, 0, 0);
            Children.Add(label, 0, 1);


                // A button appears only when the product has one and isNotNco is true.
                if ((product.HasButton & isNotNco))
                {
                    // Android below OS version 21 gets ButtonRender; every other platform or
                    // version gets PurchaseButton.
                    if ((App.NativeHelper.OSVersion < 21) && (Device.RuntimePlatform == Device.Android))
                    {
                        var button_kitkat = new ButtonRender(product.ButtonDisplay)
                        {
                            Margin = new Thickness(5,0,5,5),
                            Product = product.Product,
                            BackgroundColor = isRfu ? Color.White :
                            product.Category == ProductCategoryEnum.Movie && !isFromHome ? Constant.COLOR_DARK_SECONDARY : Color.White,
                            HorizontalOptions = isRfu ? LayoutOptions.EndAndExpand : LayoutOptions.FillAndExpand
                        };
                        Children.Add(button_kitkat, 0, 2);
                    }
                    else
                    {
                        var button = new PurchaseButton
                        {
                            Margin = new Thickness(5),
                            Text = product.ButtonDisplay,
                            Product = product.Product,
                            HorizontalOptions = isRfu ? LayoutOptions.EndAndExpand : LayoutOptions.FillAndExpand
                        };
                        // The background is set on the button's InnerLayout, not on the button
                        // itself, and uses the same color rule as the tile.
                        button.InnerLayout.BackgroundColor = isRfu ? Color.White :
                        product.Category == ProductCategoryEnum.Movie && !isFromHome ? Constant.COLOR_DARK_SECONDARY : Color.White;
                        Children.Add(button, 0, 2);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are not rethrown, so a failed cell still reaches the caller.
                System.Diagnostics.Debug.WriteLine(ex);
            }
            
        }
    }
}
