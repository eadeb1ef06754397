/*
 * Shows the details of one product: pictures, rating, a description that can be collapsed, a
 * download or play button, a wishlist toggle, a banner video and a list of upsell products. The
 * constructor does most of the work. It copies the UTM values onto the product, sizes the images
 * from the shorter screen side and, in Live mode, refreshes metadata in the background. It also
 * checks the wishlist, attaches the tap handlers, starts loading upsell products and sends a
 * "Viewed" analytics event. OnAppearing subscribes to the "StopVideo" message and calls Update,
 * which reapplies the same layout; OnDisappearing undoes the subscription and the App.DetailPage
 * registration. Most members catch their exceptions and log them through DebugHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Models.Settings;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
        /// <summary>
        /// Assigned only near the end of the constructor, so the constructor code before that point
        /// works with the viewModel parameter; tap handlers, Update and the upsell loader read this
        /// field.
        /// </summary>
        ProductViewModel _viewModel;

        /// <summary>
        /// OnAppearing compares AboutLineCount with this value; more than three lines switches the
        /// description to its collapsed label and shows the More button.
        /// </summary>
        const int COLLAPSED_DESCRIPTION_LINE = 3;

        /// <summary>
        /// Cleared when the "StopVideo" message arrives or when DismissVideo runs outside full
        /// screen.
        /// </summary>
        public bool IsPlayingMovie { get; set; }

		/// <summary>
		/// Gates the NormalscreenAction calls in Update and PlayVideo; while false, both skip all
		/// video work.
		/// </summary>
		bool IsYoutubeInitialized;
        bool isPlayVideo;

		/// <summary>
		/// An empty value makes analytics use product performance tracking with the product name; a
		/// non-empty value makes them use UTM tracking. This choice applies to both the "Viewed"
		/// and "Download" events.
		/// </summary>
		string _utmSource;
		string _linkShortener;

        /// <summary>
        /// Removed from the popup stack by the "StopVideo" handler in OnAppearing.
        /// </summary>
        FullScreenVideoPopup fullScreenPopup;
		public bool IsFullScreen { get; set; }

		/// <summary>
		/// Mirrors the current btnWishlist image; AddWishList decides between add and remove by
		/// comparing this value with "ic_wishlist".
		/// </summary>
		string wishListImage { get; set; } = "ic_wishlist";

        /// <summary>
        /// The UTM and shortener parameters default to empty strings, which selects product
        /// performance tracking instead of UTM tracking.
        /// </summary>
        public ProductDetailPage(ProductViewModel viewModel, bool isPlayVideo = false, string utmSource = "", string linkShortener = "" )
        {
			InitializeComponent();

            this.isPlayVideo = isPlayVideo;

            NavigationPage.SetHasNavigationBar(this, false);
            try
            {
				// Any exception from these assignments is discarded here, so this step on its own
				// does not abort the rest of the setup.
				try
				{
					// The chained assignment stores the same value both on the product and in the
					// page field used by the analytics calls.
					viewModel.Product.UTMSource = _utmSource = utmSource;
					viewModel.Product.LinkShortener = _linkShortener = linkShortener;
				}
				catch (Exception) { }

                // Clears the banner video before popping the page, so playback is stopped before
                // the page leaves the stack.
                nav.AdditionalBackAction = () =>
                {
                    try
                    {
                        BANNER_VIDEO.Clear();
                        Navigation.PopAsync();
                    }
                    catch (Exception e)
                    {
                        DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> "
                                         + e.Message + "\n" + e.StackTrace);
                    }

                };

                // w is the shorter screen side, so sizing matches portrait in either orientation;
                // for example, an 800 x 400 page gives w = 400.
                var w = Application.Current.MainPage.Width;
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                {
                    w = Application.Current.MainPage.Height;
                }

                // Music download links get the play label and icon, and Game links get the
                // download label and icon; other categories keep the defaults from XAML. The
                // download tutorial is offered for every download link.
                if (viewModel.Product.IsDownloadLink)
                {
                    if (viewModel.Product.CategoryName == "Music")
                    {
                        downloadtext.Text = TextResources.PlayText;
                        DownloadButton.Source = "ic_play_green";
                    }
                    else if (viewModel.Product.CategoryName == "Game")
                    {
                        downloadtext.Text = TextResources.Download;
                        DownloadButton.Source = "download";
                    }
                    ShowTutorialDownload();
                }
                if (App.Identity != null)
                {
                    // In Live mode the product is fetched again by id on a thread pool thread. Its
                    // Metadata and images are then applied on the main thread, and exceptions
                    // there, such as a null response, are discarded.
                    if ((int)App.Identity.AppMode == (int)AppModeEnum.Live)
                    {
                        Task.Run(async () =>
                        {
                            ProductIDResponse product = await ProductService.GetProductById(viewModel.Id);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    if (viewModel != null)
                                    {
                                        viewModel.Product.Metadata = product.Product.Metadata;
                                        PRODUCT_PICTURE.Source = viewModel.IsSquare
                                        ? viewModel.IMG_PRODUCT_SQUARE
                                        : viewModel.IMG_PRODUCT_PORTRAIT;

                                        BANNER_PICTURE.Source = viewModel.IMG_BANNER;
                                    }
                                }
                                catch (Exception) { }
                            });
                            return;
                        });
                    }
                }

                // CheckWishList is async void and not awaited, so the wishlist check runs
                // alongside the rest of this constructor.
                CheckWishList(viewModel.Id);
                ProductService.LastViewed(viewModel.Id);
                _viewModel = viewModel;
                // Bindings are attached only here, after _viewModel is set, so the tap handlers
                // below and the bindings see the same view model.
                BindingContext = viewModel;

                bool isTvod = (BindingContext as ProductViewModel).Product.CategoryId == "-99";
                // The download tap does nothing for an empty link. Otherwise it sends a "Download"
                // analytics event and opens the link; a malformed link throws from the Uri
                // constructor, which leads to the toast.
                DownloadButton.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(obj =>
                   {
                       try
                       {
                           if (!_viewModel.Product.DownloadLink.IsEmpty())
                           {
							   if (_utmSource.IsEmpty())
							   {
								   GoogleAnalyticService.TrackProductPerformance(_viewModel.Product.ProductName, "Download", App.Identity.Msisdn);
							   }
							   else
							   {
								   GoogleAnalyticService.TrackUTMSource(_utmSource, _linkShortener, "Download");
							   }
							   Device.OpenUri(new Uri(_viewModel.Product.DownloadLink));
                           }
                       }
                       catch(Exception ex)
                       {
                           App.Toast.SendToast("Invalid download url");
                           DebugHelper.WriteLineError(ex, false);
                       }
                   })
                });

                // Movie products use the dark primary color for these backgrounds; Update repeats
                // the same styling.
                FullscreenLayout.BackgroundColor = viewModel.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.White;
				PRODUCT_PURCHASE_BUTTON.InnerLayout.BackgroundColor = viewModel.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.White;
				PRODUCT_PURCHASE_BUTTON.InnerLayout.Padding = new Thickness(15, 10, 15, 10);
				PRODUCT_PURCHASE_BUTTON.HorizontalOptions = LayoutOptions.End;

				ProductDetailLayout.BackgroundColor = viewModel.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;

				// Unlike w above, this uses WidthRequest and HeightRequest, and takes the smaller
				// of the two as the banner width.
				if (Application.Current.MainPage.WidthRequest > Application.Current.MainPage.HeightRequest) // For Landscaple mode ==> Height is width, Width is the height
				{
					BANNER_PICTURE.WidthRequest = Application.Current.MainPage.HeightRequest;
				}
				else // For Portrait mode
				{
					BANNER_PICTURE.WidthRequest = Application.Current.MainPage.WidthRequest;
				}

				// Three pictures fit across the shorter side after margins; for example, w = 360
				// gives (360 - 10) / 3 - 10 ≈ 106.7.
				PRODUCT_PICTURE.WidthRequest = (w - 10) / 3 - 10;

				// The placeholder is shown while loading and on error, and matches the picture's
				// square or portrait aspect.
				PRODUCT_PICTURE.ErrorPlaceholder = PRODUCT_PICTURE.LoadingPlaceholder = viewModel.IsSquare
					? Constant.ImageBackgroundSquare
					: Constant.ImageBackgroundPortrait;

				PRODUCT_PICTURE.Source = viewModel.IsSquare
																		   ? viewModel.IMG_PRODUCT_SQUARE
																		   : viewModel.IMG_PRODUCT_PORTRAIT;

				// The cast truncates the rating, so 4.7 shows as 4 stars; updateStarsDisplay
				// redraws the stars for the new value.
				PRODUCT_RATING.Rating = (int)_viewModel.Product.ProductRating;

				PRODUCT_RATING.updateStarsDisplay();

				// The page starts by showing the banner picture only; the play overlay appears
				// after "StopVideo" or DismissVideo resets the video.
				BANNER_VIDEO.IsVisible = false;
				BANNER_PICTURE_PLAY.IsVisible = false;
				BANNER_PICTURE.IsVisible = true;

				BANNER_PICTURE_PLAY.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(obj =>
					{
						PlayVideo();
					})
				});

				// Registers this page as the current detail page; OnAppearing sets it again and
				// OnDisappearing clears it.
				App.DetailPage = this;

				// Tapping the product picture opens a zoom popup with the same square or portrait
				// image that is shown.
				PRODUCT_PICTURE.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(async obj =>
					{
						try
						{
							await Navigation.PushPopupAsync(new ZoomViewPopUp(viewModel.IsSquare ? viewModel.IMG_PRODUCT_SQUARE : viewModel.IMG_PRODUCT_PORTRAIT));
						}
						catch(Exception e)
						{
							DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Command ===> "
							 + e.Message + "\n" + e.StackTrace);
						}

					})
				});

				// The button text is chosen before the visibility is flipped: while the collapsed
				// label is visible the text becomes Less, and the labels then swap.
				MoreButtonContainer.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(() =>
					{
						try
						{
							MoreButton.Text = DescriptionCollapseLabel.IsVisible ? TextResources.Less : TextResources.More;
							DescriptionCollapseLabel.IsVisible = !DescriptionCollapseLabel.IsVisible;
							DescriptionExpandLabel.IsVisible = !DescriptionExpandLabel.IsVisible;
						}
						catch (Exception e)
						{
							DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Command ===> "
											 + e.Message + "\n" + e.StackTrace);
						}
					})
				});

				// Android loads the how-to HTML here, while iOS loads it in OnAppearing.
				HowToWebView.Data = viewModel;
				if (Device.RuntimePlatform == Device.Android)
				{
					HowToWebView.Update(_viewModel.ProductHowToHtml);
				}

				// The returned Task is not awaited, so the upsell list is appended after the view
				// model finishes loading; errors are logged inside AddUpSellProduct.
				AddUpSellProduct();

				// Uses a null-conditional on App.Identity, so a missing identity sends a null
				// Msisdn.
				if (_utmSource.IsEmpty())
				{
					GoogleAnalyticService.TrackProductPerformance(viewModel.Product.ProductName, "Viewed", App.Identity?.Msisdn);
				}
				else
				{
					GoogleAnalyticService.TrackUTMSource(_utmSource, _linkShortener, "Viewed");
				}
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() ===> "
                                     + e.Message + "\n" + e.StackTrace);
            }
        }

		/// <summary>
		/// Compared with COLLAPSED_DESCRIPTION_LINE in OnAppearing; at the default 0 the
		/// description visibility is left unchanged.
		/// </summary>
		public int AboutLineCount { get; set; }

        /// <summary>
        /// Subscribes on every appearance and unsubscribes in OnDisappearing, so one subscription
        /// is active while the page is shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

			// "StopVideo" removes the fullscreen popup without awaiting it, clears the video and
			// returns the banner to the picture with its play overlay.
			MessagingCenter.Subscribe<App>(this, "StopVideo", (obj) =>
			{
				try
				{
					PopupNavigation.RemovePageAsync(fullScreenPopup);
					IsPlayingMovie = false;
                    BANNER_VIDEO.IsVisible = false;
					BANNER_VIDEO.Clear?.Invoke();
                    BANNER_PICTURE.IsVisible = true;
					BANNER_PICTURE_PLAY.IsVisible = true;
				}
				catch (Exception) { }
			});
			App.DetailPage = this;

            try
            {
				GoogleAnalyticService.TrackPage(this);

				if (Device.RuntimePlatform == Device.iOS)
				{
					HowToWebView.Update(_viewModel.ProductHowToHtml);
				}

                // With three or fewer lines the labels and the More button keep their current
                // state.
                if (AboutLineCount > COLLAPSED_DESCRIPTION_LINE)
                {
                    MoreButton.IsVisible = true;
                    DescriptionCollapseLabel.IsVisible = true;
                    DescriptionExpandLabel.IsVisible = false;
                }
                Update();
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage OnAppearing() ===> "
                                     + e.Message + "\n" + e.StackTrace);
            }
            // Runs even if the block above threw, because those exceptions are caught and logged
            // before this line.
            await LoadingHelper.HideLoading();
        }

		/// <summary>
		/// In full screen this only returns the video to normal size. Otherwise it stops playback
		/// and shows the picture and the play overlay, the same reset as "StopVideo" but without
		/// removing the popup.
		/// </summary>
		public void DismissVideo()
		{
			try
			{
                if (IsFullScreen)
				{
					BANNER_VIDEO.NormalscreenAction?.Invoke();
				}
                else
				{
					IsPlayingMovie = false;
					BANNER_VIDEO.IsVisible = false;
					BANNER_VIDEO.Clear?.Invoke();
					BANNER_PICTURE.IsVisible = true;
					BANNER_PICTURE_PLAY.IsVisible = true;
				}
			}
			catch (Exception e)
			{
				DebugHelper.WriteLine("ProductDetailPage DismissVideo() ===> "
								 + e.Message + "\n" + e.StackTrace);
			}
		}

        /// <summary>
        /// Clears the video and drops both the App.DetailPage registration and the "StopVideo"
        /// subscription, so a hidden page no longer reacts to that message.
        /// </summary>
        protected override void OnDisappearing()
        {
			BANNER_VIDEO.Clear();
			base.OnDisappearing();
			App.DetailPage = null;
			MessagingCenter.Unsubscribe<App>(this, "StopVideo");
        }

        /// <summary>
        /// Reads the screen size on the calling thread, then reapplies on the main thread the
        /// styling and sizing the constructor used, so the page reflects the current size after it
        /// returns.
        /// </summary>
        public void Update()
        {
            try
            {
                // width is the shorter screen side, chosen the same way as w in the constructor.
                var width = Application.Current.MainPage.Width;
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                {
                    width = Application.Current.MainPage.Height;
                }

                var height = Application.Current.MainPage.Height;

                var height2 = Application.Current.MainPage.Height;
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                {
                    height2 = Application.Current.MainPage.Width;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    FullscreenLayout.BackgroundColor = _viewModel.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.White;
					PRODUCT_PURCHASE_BUTTON.InnerLayout.BackgroundColor = _viewModel.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.White;
					PRODUCT_PURCHASE_BUTTON.InnerLayout.Padding = new Thickness(15, 10, 15, 10);
					PRODUCT_PURCHASE_BUTTON.HorizontalOptions = LayoutOptions.End;

					ProductDetailLayout.BackgroundColor = _viewModel.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;

					if (Application.Current.MainPage.WidthRequest > Application.Current.MainPage.HeightRequest) // For Landscaple mode ==> Height is width, Width is the height
					{
						BANNER_PICTURE.WidthRequest = Application.Current.MainPage.HeightRequest;
					}
					else // For Portrait mode
					{
						BANNER_PICTURE.WidthRequest = Application.Current.MainPage.WidthRequest;
					}

					PRODUCT_PICTURE.WidthRequest = (width - 10) / 3 - 10;

					PRODUCT_PICTURE.ErrorPlaceholder = PRODUCT_PICTURE.LoadingPlaceholder = _viewModel.IsSquare
						? Constant.ImageBackgroundSquare
						: Constant.ImageBackgroundPortrait;

					PRODUCT_PICTURE.Source = _viewModel.IsSquare
																			   ? _viewModel.IMG_PRODUCT_SQUARE
																			   : _viewModel.IMG_PRODUCT_PORTRAIT;

					PRODUCT_RATING.Rating = (int)_viewModel.Product.ProductRating;

					PRODUCT_RATING.updateStarsDisplay();

					// When the player is initialized it is returned to normal screen; on iOS the
					// player is updated first.
					if (IsYoutubeInitialized)
					{
						if (Device.RuntimePlatform == Device.iOS)
						{
							BANNER_VIDEO.Update();
							BANNER_VIDEO.NormalscreenAction();
						}
						else
						{
							BANNER_VIDEO.NormalscreenAction();
						}
					}
				});
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage Update() ===> "
                                     + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Runs from the play overlay tap and does nothing unless the product has a video and the
        /// player is initialized.
        /// </summary>
        private void PlayVideo()
        {
            try
            {
                if (_viewModel.HasVideo)
                {
                    if (IsYoutubeInitialized)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    BANNER_VIDEO.Update();
                                    BANNER_VIDEO.NormalscreenAction();
                                }
                                else
                                {
                                    BANNER_VIDEO.NormalscreenAction();
                                }
                            }
                            catch (Exception e)
                            {
                                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Command ===> "
                                                         + e.Message + "\n" + e.StackTrace);
                            }
                        });
                    }
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Command ===> "
                                     + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Shows the download tutorial once. First throws if the download section has no entry, and
        /// that exception is logged here; the section is marked only after the popup push
        /// completes.
        /// </summary>
        private async void ShowTutorialDownload()
        {
            try
            {
                if (!App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.DownloadSection).Value)
                {
                    await Navigation.PushPopupAsync(new TutorialPopup("tutorial_download"));
                    App.TnC.Update(TutorialSectionEnum.DownloadSection);
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage ShowTutorialDownload() ===> "
                                     + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Shows the five-step detail tutorial once. Each step pairs an image with Left and Right
        /// flags, and the section is marked after the popup push completes.
        /// </summary>
        private async void showToturialProductDetail()
        {
            try
            {
                if (!App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.ProductDetailPage).Value)
                {
                    List<Models.ToturialData> toturialDatas = new List<Models.ToturialData>()
                    {
                        new Models.ToturialData(){Name="img_detail_tutorial_step_1",Left=true,Right=false},
                        new Models.ToturialData(){ Name = "img_detail_tutorial_step_2", Left = true, Right = false },
                        new Models.ToturialData(){Name="img_detail_tutorial_step_3",Left=false,Right=true},
                        new Models.ToturialData(){Name="img_detail_tutorial_step_4",Left=true,Right=false},
                        new Models.ToturialData(){Name="img_detail_tutorial_step_5",Left=false,Right=true},


                    };

                    await Navigation.PushPopupAsync(new NewToturialPopUp(toturialDatas));
                    App.TnC.Update(TutorialSectionEnum.ProductDetailPage);
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage ShowTutorialDownload() ===> "
                                      + e.Message + "\n" + e.StackTrace);
            }
        }


        /// <summary>
        /// Waits for the view model to load its upsell products, wraps each one in a new view model
        /// and appends them as one horizontal list; the negative horizontal margin of 11 widens the
        /// list past the container padding.
        /// </summary>
        public async Task AddUpSellProduct()
        {
            try
            {
                await _viewModel.AddUpSell();

                List<ProductViewModel> products = new List<ProductViewModel>();
                foreach (Product p in _viewModel.Product.UpSell)
                {
                    // Overwrites each upsell product's CategoryId with the parent's value before
                    // wrapping it.
                    p.CategoryId = _viewModel.Product.CategoryId;
                    products.Add(new ProductViewModel(p, false, false));
                }

                ProductHorizontalListView productListView = new ProductHorizontalListView(_viewModel.Id, products, true)
                { Margin = new Thickness(-11, 0), HorizontalOptions = LayoutOptions.FillAndExpand };

                VwUpSell.Children.Add(productListView);
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductDetailPage AddUpSellProduct() ===> "
                                      + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Authenticated users get the add-number popup for the Product passed as the tap
        /// parameter. Others are asked to log in, and answering Yes replaces the whole main page
        /// with the login page.
        /// </summary>
        public async void TransferPackageClicked(object sender, TappedEventArgs e)
        {
            try
            {
                if (App.Identity.IsAuthenticated)
                {
                    await Navigation.PushPopupAsync(new AddNumberPopUp((Product)e.Parameter));
                    return;
                }

                if (await App.Root.RootDetail.DisplayAlert(TextResources.Sorry, TextResources.PleaseLogin, TextResources.Yes, TextResources.No))
                {
                    Application.Current.MainPage = new LoginRevamp();
                }
                return;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage TransferPackageClicked() ===> "
                                                         + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds or removes the product, using the tap parameter as its id. The icon and
        /// wishListImage change only when the response is non-null and its Status is true, so a
        /// failed call leaves both unchanged.
        /// </summary>
        async void AddWishList(object sender, TappedEventArgs e)
        {
            try
            {
                if (wishListImage == "ic_wishlist")
                {
                    APIResponse response = await ProductService.AddMyWishList(e.Parameter as string);
                    if (response != null && response.Status)
                    {
                        btnWishlist.Source = "ic_wishlist_selected";
                        wishListImage = "ic_wishlist_selected";
                    }
                }
                else
                {
                    APIResponse response = await ProductService.RemoveMyWishList(e.Parameter as string);
                    if (response != null && response.Status)
                    {
                        btnWishlist.Source = "ic_wishlist";
                        wishListImage = "ic_wishlist";
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage AddWishList() ===> "
                                                         + ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs only for authenticated users and shows the wishlist button once a response arrives.
        /// A null response calls this method again with the same id, so it keeps retrying until a
        /// non-null response comes back; exceptions are not caught here.
        /// </summary>
        async void CheckWishList(string id)
        {
            if (App.Identity.IsAuthenticated)
            {
                APIResponse response = await ProductService.CheckWishList(id);
                if (response != null)
                {
                    if (response.Status)
                    {
                        btnWishlist.Source = "ic_wishlist_selected";
                        wishListImage = "ic_wishlist_selected";
                    }
                    btnWishlist.IsVisible = true;
                }
                else
                {
                    CheckWishList(id);
                }
            }
        }
    }
}
