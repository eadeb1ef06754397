/*
 * Builds a product card entirely in code, as a frame holding a three-row grid: image, bold title,
 * and an optional purchase button. Tapping anywhere on the frame runs the product's DetailCommand.
 * The RFU flag, the square flag and the category choose the image source, its size and the height
 * of the first row. Colours switch to a dark theme only for Movie products shown outside home and
 * not as RFU. All construction sits in one try block, so a failure is logged and the frame is left
 * without content.
 */
namespace BelreNo
{
    using FFImageLoading.Forms;
    using Xamarin.Forms;

    public class ProductCell : ExtendedFrame
    {
        public ProductCell(ProductViewModel product, bool isRfu, bool isNotNco, double itemWidth, bool isFromHome, ProductCategoryEnum category, bool isProductPerfomance)
        {
            try
            {
                this.Padding = new Thickness(0);
                this.Margin = new Thickness(5);
                this.WidthRequest = itemWidth;
                ShadowRadius = 0.1f;
                ShadowOpacity = 0.1f;
                // RFU cards and home cards are always white; only non-RFU Movie cards outside home
                // get the dark secondary colour.
                this.BackgroundColor = isRfu ? Color.White : product.Category == ProductCategoryEnum.Movie && !isFromHome ? Constant.COLOR_DARK_SECONDARY : Color.White;
                this.ClassId = product.Id;
                this.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = product.DetailCommand
                });
                // The same image serves as both the loading and the error placeholder, matched to
                // the banner, square or portrait shape.
                var imageBG = isRfu ? Constant.ImageBackgroundHorizontalBanner : product.IsSquare ? Constant.ImageBackgroundSquare : Constant.ImageBackgroundPortrait;
                var gridContent = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    RowSpacing = 0
                };
                // Row 0 gets a fixed portrait height for Movie, ZenvezaProduct and plain Home
                // cards. Home RFU or performance cards, and every other category, use a star
                // height instead.
                switch (category)
                {
                    case ProductCategoryEnum.Home:
                        if (isRfu || isProductPerfomance)
                        {
                            gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        }
                        else
                        {
                            gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength((itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO), GridUnitType.Absolute) });
                        }
                        break;
                    case ProductCategoryEnum.Movie:
                    case ProductCategoryEnum.ZenvezaProduct:
                        gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength((itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO), GridUnitType.Absolute) });
                        break;
                    default:
                        gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        break;
                }
                // Rows 1 and 2 hold the title and the optional button, sharing the remaining space
                // equally.
                gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // HeightRequest follows the same shape rule as the placeholder: for itemWidth 150,
                // a square image is 150 high, while banner and portrait images scale by their
                // ratio constants. RetryCount 0 means a failed load goes straight to the error
                // placeholder.
                var productImage = new CachedImage
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    LoadingPlaceholder = imageBG,
                    ErrorPlaceholder = imageBG,
                    WidthRequest = itemWidth,
                    RetryCount = 0,
                    RetryDelay = 200,
                    TransparencyEnabled = false,
                    HeightRequest = isRfu ? (itemWidth * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO) : product.IsSquare ? itemWidth : (itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO),
                    Aspect = Aspect.AspectFill,
                    DownsampleWidth = itemWidth,
                    IsOpaque = Device.RuntimePlatform == Device.Android,
                    DownsampleToViewSize = true,
                    Source = (isRfu ? (ImageSource)product.IMG_BANNER : (product.IsSquare ? product.IMG_PRODUCT_SQUARE : (ImageSource)product.IMG_PRODUCT_PORTRAIT))

                };
                var labelTitle = new Label
                {
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Text = product.Product.ProductName,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(5, 10),
                    Style = isRfu ? (Style)Application.Current.Resources["LightGrayLabel"] : product.Category == ProductCategoryEnum.Movie && !isFromHome ? (Style)Application.Current.Resources["WhiteLabel"] : (Style)Application.Current.Resources["LightGrayLabel"],
                };
                gridContent.Children.Add(productImage, 0, 0);
                gridContent.Children.Add(labelTitle, 0, 1);
                // A button is added only when the product has one and isNotNco is true; otherwise
                // row 2 stays empty.
                if (product.HasButton && isNotNco)
                {
                    // Android versions below 21 get ButtonRender, which takes its text through the
                    // constructor. Other platforms and versions get PurchaseButton, which is
                    // coloured through its InnerLayout.
                    if (App.NativeHelper.OSVersion < 21 && Device.RuntimePlatform == Device.Android)
                    {
                        var newBTN = new ButtonRender(product.ButtonDisplay)
                        {
                            Margin = new Thickness(5),
                            Product = product.Product,
                            BackgroundColor = isRfu ? Color.White : product.Category == ProductCategoryEnum.Movie && !isFromHome ? Constant.COLOR_DARK_SECONDARY : Color.White,
                            HorizontalOptions = isRfu ? LayoutOptions.EndAndExpand : LayoutOptions.FillAndExpand
                        };
                        gridContent.Children.Add(newBTN, 0, 2);
                    }
                    else
                    {
                        var newBTN = new PurchaseButton
                        {
                            Margin = new Thickness(5),
                            Text = product.ButtonDisplay,
                            Product = product.Product,
                            HorizontalOptions = isRfu ? LayoutOptions.EndAndExpand : LayoutOptions.FillAndExpand
                        };
                        newBTN.InnerLayout.BackgroundColor = isRfu ? Color.White : product.Category == ProductCategoryEnum.Movie && !isFromHome ? Constant.COLOR_DARK_SECONDARY : Color.White;
                        gridContent.Children.Add(newBTN, 0, 2);
                    }
                }

                // Content is assigned last, so any exception thrown earlier leaves the frame with
                // no content.
                Content = gridContent;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }

        }
    }
}
