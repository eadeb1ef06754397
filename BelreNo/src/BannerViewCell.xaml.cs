/*
 * Builds the cell's whole view tree in code each time a ProductViewModel is bound, and places it
 * into the bannerFrame declared in the XAML. The constructor fixes the banner width once. The
 * binding handler then reads the product to choose colours and label style, create the image,
 * rating stars and an optional purchase button, and arrange them in one of two layouts chosen by
 * IsLightVersion. A tap recognizer on the frame opens a detail page for the bound product, and
 * build or navigation errors are logged rather than thrown.
 */
using System;

using FFImageLoading.Cache;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class BannerViewCell : ViewCell
    {
        /// <summary>
        /// Captured once at construction and reused for the image size and downsampling, so later
        /// changes to the page width are not picked up.
        /// </summary>
        private double _bannerWidth;

        public BannerViewCell()
        {
            InitializeComponent();
            // Application.Current.MainPage must already be set when the cell is created; 10 is
            // subtracted, so a page 380 wide gives a banner 370 wide.
            _bannerWidth = Application.Current.MainPage.Width - 10;
        }

        /// <summary>
        /// Rebuilds the frame content on every binding context change; a context that is not a
        /// ProductViewModel, including null, returns early and leaves the cell as it was.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            ProductViewModel product = this.BindingContext as ProductViewModel;
            if (product == null)
                return;

            try
            {
                bannerFrame.BackgroundColor = product.Category == ProductCategoryEnum.Movie ? (product.CheckSearch ? Color.White : Constant.COLOR_DARK_PRIMARY): Color.White;
                // The frame colour that remains is decided by IsFromMovie: white when false, the
                // dark primary colour when true.
                if (!product.IsFromMovie)
                {
                    bannerFrame.BackgroundColor = Color.White;
                }
                else
                {
                    bannerFrame.BackgroundColor = Constant.COLOR_DARK_PRIMARY;
                }

                // Earlier tap recognizers are removed, so a tap opens only this call's product.
                bannerFrame.GestureRecognizers.Clear();
                bannerFrame.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            // Navigation happens only when the root's Detail is a NavigationPage,
                            // and it is skipped while a ProductDetailPage is already on top, so
                            // repeated taps do not stack detail pages.
                            if (App.Root?.Detail is NavigationPage)
                            {
                                if (!((App.Root?.Detail as NavigationPage).CurrentPage is ProductDetailPage))
                                    await App.Root?.Detail.Navigation.PushAsync(new ProductDetailPage(product,false,"",""));
                            }
                        }
                        catch (Exception e)
                        {
                            DebugHelper.WriteLine("BannerViewCell OnBindingContextChanged() Tapped ===> " + e.Message + "\n" + e.StackTrace, true);
                        }
                    })
                });

                // Loading and error placeholders use the same background image, so a slow or
                // failed IMG_BANNER still shows a banner shape; height is a fixed fraction of
                // width, so a width of 370 gives a height of about 173, and the bitmap is
                // downsampled to that width.
                var bannerImage = new CachedImage {
                    LoadingPlaceholder = Constant.ImageBackgroundHorizontalBanner,
                    ErrorPlaceholder = Constant.ImageBackgroundHorizontalBanner,
                    WidthRequest = _bannerWidth,
                    HeightRequest = _bannerWidth * 0.467586206896552,
                    Source = product?.IMG_BANNER,
                    Aspect = Aspect.AspectFill,
                    Margin = new Thickness(0),
                    CacheType = CacheType.All,
                    DownsampleWidth = _bannerWidth,                    
                    DownsampleToViewSize = true
                };

                // Column 0 is star-sized and takes the remaining width for the name area, column 1
                // sizes to the button, and row 1 holds the divider only in the light layout.
                Grid priceAvailableLayout = new Grid
                {
                    Padding = new Thickness(10, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                RatingStars ratingStars = new RatingStars
                {
                    HeightRequest = 10,
                    Rating = (int)(product?.Product?.ProductRating ?? 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                ratingStars.updateStarsDisplay();

                StackLayout nameLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0)
                };

                Label nameLabel = new Label
                {
                    Text = product?.Name,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Style = product?.Category != ProductCategoryEnum.Movie ? (Style)Application.Current.Resources["LightGrayLabel"] : (Style)Application.Current.Resources["WhiteLabel"],
                    Margin = new Thickness(0),
                };

                // As with the frame, the final label style follows IsFromMovie: light gray on a
                // white background, white on the dark background.
                if (!product.IsFromMovie)
                {
                    nameLabel.Style = (Style)Application.Current.Resources["LightGrayLabel"];
                }
                else
                {
                    nameLabel.Style = (Style)Application.Current.Resources["WhiteLabel"];
                }

                priceAvailableLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                priceAvailableLayout.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
                priceAvailableLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                priceAvailableLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                priceAvailableLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                nameLayout.Children.Add(nameLabel);
                nameLayout.Children.Add(ratingStars);

                // The button is created only when HasButton is true and goes to column 1, row 0,
                // to the right of the name; its inner background follows IsFromMovie to match the
                // frame.
                if (product.HasButton)
                {
                    var actionBtn = new PurchaseButton
                    {
                        Text = product?.ButtonDisplay,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Margin = new Thickness(0),
                        Product = product?.Product,
                        TextSize = "14",
                        WidthRequest = 90,
                        InnerLayout = {
                            Padding = new Thickness(7,3)
                        },
                        VerticalOptions = LayoutOptions.Center,
                    };
                    actionBtn.InnerLayout.BackgroundColor = product.Category != ProductCategoryEnum.Movie ? Color.White : Constant.COLOR_DARK_PRIMARY;
                    if (!product.IsFromMovie)
                    {
                        actionBtn.InnerLayout.BackgroundColor = Color.White;
                    }
                    else
                    {
                        actionBtn.InnerLayout.BackgroundColor = Constant.COLOR_DARK_PRIMARY;
                    }
                    priceAvailableLayout.Children.Add(actionBtn, 1, 0);
                }

                // Stacks the image (standard layout only) above the grid, with zero spacing so the
                // two touch.
                StackLayout bannerContainer = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (product?.Category == ProductCategoryEnum.Movie) ? Constant.COLOR_DARK_PRIMARY : Color.White,
                    Spacing = 0
                };

                // Overrides the Category-based colour above, so the container matches the frame.
                if (!product.IsFromMovie)
                {
                    bannerContainer.BackgroundColor = Color.White;
                }
                else
                {
                    bannerContainer.BackgroundColor = Constant.COLOR_DARK_PRIMARY;
                }


                // Light layout: no image; the name and stars share cell 0,0, a divider spans
                // columns 0 and 1 beneath them, and the frame has no shadow or margin. Standard
                // layout: the image sits on top, only the name label goes into the grid without
                // stars, and the frame has a shadow and margins.
                if (product.IsLightVersion)
                {
                    priceAvailableLayout.Margin = new Thickness(0, 5, 0, 5);
                    priceAvailableLayout.Children.Add(nameLayout, 0, 0);

                    Divider divider = new Divider
                    {
                        Margin = new Thickness(0, 5, 0, 0),
                    };
                    priceAvailableLayout.Children.Add(divider, 0, 1);
                    Grid.SetColumnSpan(divider, 2);

                    bannerFrame.HasShadow = false;
                    bannerFrame.Margin = new Thickness(0);
                    bannerFrame.Padding = new Thickness(0);
                }
                else
                {
                    // Android gets 10 above and below the grid; other platforms get 15 above and
                    // 20 below.
                    priceAvailableLayout.Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, 10, 0, 10) : new Thickness(0, 15, 0, 20);

                    bannerFrame.HasShadow = true;
                    bannerFrame.Margin = new Thickness(10, 5);
                    bannerFrame.Padding = new Thickness(0);

                    priceAvailableLayout.Children.Add(nameLabel, 0, 0);
                    bannerContainer.Children.Add(bannerImage);
                }

                // Added last so the grid sits below the image in the stack.
                bannerContainer.Children.Add(priceAvailableLayout);
                bannerFrame.Content = bannerContainer;

                // The base call comes after the view is built and inside the try, so it is reached
                // only when building succeeds.
                base.OnBindingContextChanged();
            }
            catch (Exception e)
            {
                // Any failure while building is logged with the full exception text, and the cell
                // keeps whatever had been applied before the failure.
                DebugHelper.WriteLine("BannerViewCell  OnBindingContextChanged() ===> " + e, true);
            }
        }
    }
}
