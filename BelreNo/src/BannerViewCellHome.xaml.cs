/*
 * Builds a home-screen banner cell entirely in code each time its binding context changes, using
 * the empty frame declared in XAML as the only container. The product view model decides the frame
 * colour, whether a purchase button and play icon appear, and which of two layouts is used: a
 * light version with name, rating and divider, or a shadowed card with the banner image above the
 * name. Tapping the frame or the play icon pushes the product detail page. Any exception during
 * the build is logged and swallowed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	
	public partial class BannerViewCellHome : ViewCell
    {
        /// <summary>
        /// Read once per cell when the cell is constructed, and used for the image width, height
        /// and downsample width.
        /// </summary>
        double _bannerWidth;
        public BannerViewCellHome()
        {
            InitializeComponent();
            // Ten units narrower than the main page, for example 360 gives 350.
            _bannerWidth = Application.Current.MainPage.Width-10;

        }

        /// <summary>
        /// Non-ProductViewModel contexts, including null, return early and leave the frame as it
        /// was. The base method is called only at the end of a successful build.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            try{
            var productCell = BindingContext as ProductViewModel;
            if(productCell == null)
                return;
            
            // Dark primary only for a movie that is not flagged by CheckSearch; every other
            // product gets white.
            bannerFrame.BackgroundColor = productCell?.Category == ProductCategoryEnum.Movie ? productCell?.CheckSearch == true? Color.White: Constant.COLOR_DARK_PRIMARY:Color.White;
            bannerFrame.GestureRecognizers.Clear();
            bannerFrame.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () => {

                    try{
                        // The push happens only when the detail area is a NavigationPage whose
                        // current page is not already a ProductDetailPage, so a repeated tap does
                        // not stack another detail page.
                        if(App.Root?.Detail is NavigationPage)
                        {
                            if(!((App.Root?.Detail as NavigationPage).CurrentPage is ProductDetailPage)){
                                await App.Root?.Detail?.Navigation.PushAsync(new ProductDetailPage(productCell,false, "",""));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("BannerViewCellCellHome OnBindingContextChanged() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
			}), });
            var img = new CachedImage
			{
				LoadingPlaceholder = Constant.ImageBackgroundHorizontalBanner,
				ErrorPlaceholder = Constant.ImageBackgroundHorizontalBanner,
				WidthRequest = _bannerWidth,
				HeightRequest = _bannerWidth*0.467586206896552,
				Source = productCell?.IMG_BANNER,
				Margin = new Thickness(0),
				Aspect = Aspect.AspectFill,
				CacheType = FFImageLoading.Cache.CacheType.All,
                DownsampleToViewSize=true,
                DownsampleWidth = _bannerWidth

			};
            // Three columns (star, auto, auto) and two rows: name or name-and-rating in column 0,
            // the optional purchase button in column 1, and, in the light version, a divider in
            // row 1.
            var infoGrid = new Grid
			{
				Padding = new Thickness(10, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
            var ratingStars = new RatingStars { HeightRequest=10, Rating = (int)(productCell?.Product?.ProductRating ?? 0), HorizontalOptions = LayoutOptions.FillAndExpand };
            // Called after Rating is set so the stars reflect the current product.
            ratingStars.updateStarsDisplay();
            var nameLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0),
			};
            var txtNameLabel = new Label {
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				Text = productCell?.Name,
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Style = (Style)Application.Current.Resources["LightGrayLabel"],
				Margin = new Thickness(0)
			};
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


            nameLayout.Children.Add(txtNameLabel);
            nameLayout.Children.Add(ratingStars);
            // The purchase button goes in column 1 of row 0, beside the name, only when the
            // product asks for one.
            if (productCell.HasButton)
			{
                var purchaseButton = new PurchaseButton
				{
					Text = productCell?.ButtonDisplay,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Margin = new Thickness(0),
					Product = productCell?.Product,
					TextSize = "14",
                    WidthRequest = 90,
					VerticalOptions = LayoutOptions.Center
				};
                purchaseButton.InnerLayout.Padding = new Thickness(7.0, 3.0);
                infoGrid.Children.Add(purchaseButton, 1, 0);
			}

            // The content stack and the play icon share one grid cell; the icon is added last, so
            // it is drawn centred on top of the content.
            var overlayGrid = new Grid {HorizontalOptions= LayoutOptions.FillAndExpand, VerticalOptions= LayoutOptions.FillAndExpand  };
            var contentLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            var iconPlay = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,Source= "ic_play" ,HeightRequest=48, WidthRequest=48,Opacity=0.85 };
            // Shown only when IsYoutube is true; a null view model value counts as false.
            iconPlay.IsVisible = productCell?.IsYoutube ?? false ;
            iconPlay.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () => {

                try{
                    if(App.Root?.Detail is NavigationPage)
                    {
                        if(!((App.Root?.Detail as NavigationPage).CurrentPage is ProductDetailPage)){
                            await App.Root?.Detail?.Navigation.PushAsync(new ProductDetailPage(productCell,false,"",""));
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("BannerViewCellCellHome OnBindingContextChanged() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }


            }), });

            // The light version has no banner image and no shadow, and shows the name-and-rating
            // stack with a divider spanning two columns below it. The other branch shows the image
            // above a row with only the name label, so its rating stars are not displayed.
            if(productCell.IsLightVersion)
            {
                infoGrid.Margin = new Thickness(0,5,0,5);
				infoGrid.Children.Add(nameLayout, 0, 0);
                var divider = new Divider() { Margin = new Thickness(0,5,0,0) };
				infoGrid.Children.Add(divider, 0, 1);
				Grid.SetColumnSpan(divider, 2);
                bannerFrame.HasShadow = false;
                bannerFrame.Margin = new Thickness(0);
                bannerFrame.Padding = new Thickness(0);

            
            }
            else{
                // Android gets 10 above and below, other platforms 15 above and 20 below.
                infoGrid.Margin = (Device.RuntimePlatform == Device.Android) ? new Thickness(0, 10, 0, 10) : new Thickness(0, 15, 0, 20);
                bannerFrame.HasShadow = true;
                bannerFrame.Margin = new Thickness(10,5);
                bannerFrame.Padding = new Thickness(0);
				infoGrid.Children.Add(txtNameLabel, 0, 0);
                contentLayout.Children.Add(img);
            }
            contentLayout.Children.Add(infoGrid);
			overlayGrid.Children.Add(contentLayout);
			overlayGrid.Children.Add(iconPlay);

            bannerFrame.Content = overlayGrid;
        	base.OnBindingContextChanged();
            }

            catch(Exception ex)
            {
                DebugHelper.WriteLine("BannerViewCellHome  OnBindingContextChanged() ===> " + ex?.ToString(), true);
            }
        }
        
    }
}
