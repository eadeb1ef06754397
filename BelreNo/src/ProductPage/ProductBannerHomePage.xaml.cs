/*
 * Shows a pull-to-refresh list of product banners that loads more pages as the user scrolls. When
 * the page appears it hooks the list's ItemAppearing event and runs Load. Load fetches page 1,
 * from HomeDisplayBanner for the Movie category or from BannerAllPerCategory for any other
 * category, wraps each Product in a ProductViewModel and replaces the bound BannerList on the main
 * thread. Scrolling to the last row, or tapping the load-more label, runs LoadMore, which requests
 * CurrentLoadPage and appends the results. IsLoadingMore and CurrentLoadPage are the state these
 * paths share, and the flag field can switch paging off.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo.ProductPage
{
    public partial class ProductBannerHomePage : ContentPage
    {
        /// <summary>
        /// Chosen at construction; Load and LoadMore use it to pick between the Movie call and the
        /// per-category call.
        /// </summary>
        private ProductCategoryEnum _productCategory;

        /// <summary>
        /// Only the constructor that takes it sets this; the other constructor leaves it at 0.
        /// LoadMore does nothing while it is -99, which is that constructor's default, so paging
        /// works only when a caller passes another value.
        /// </summary>
        private int flag;

        /// <summary>
        /// Passed to every ProductViewModel built here. Together with the Movie category, it
        /// decides whether the page gets the dark background.
        /// </summary>
        private bool isFromMovie;
        /// <summary>
        /// Chains to the main constructor with both booleans false, then records the paging flag.
        /// </summary>
        public ProductBannerHomePage(ProductCategoryEnum productCategory, int flag = -99) : this(productCategory, false, false)
        {
            this.flag = flag;
        }

        public bool CanLoadMore { get; set; }
        /// <summary>
        /// Stops page requests from overlapping. LoadMore sets it when it starts and clears it on
        /// success, on an empty or null result, and on error.
        /// </summary>
        public bool IsLoadingMore { get; set; }

        /// <summary>
        /// The next page number to request. Load resets it to 2 after page 1, and each non-empty
        /// LoadMore result adds one.
        /// </summary>
        public int CurrentLoadPage { get; set; }

        /// <summary>
        /// Bound as the list's ItemsSource. Load replaces its contents and LoadMore appends to it,
        /// both on the main thread.
        /// </summary>
        ObservableRangeCollection<ProductViewModel> BannerList = new ObservableRangeCollection<ProductViewModel>();

        public ProductBannerHomePage(ProductCategoryEnum productCategory, bool hideNavigationBar = false, bool isFromMovie = false)
        {
            InitializeComponent();

            try
            {
                this.isFromMovie = isFromMovie;

                NavigationPage.SetHasNavigationBar(this, false);

                _productCategory = productCategory;

                // Only Movie gets the dark color here, and the next check clears it unless
                // isFromMovie is true. So Movie with isFromMovie false ends up transparent.
                BackgroundColor = productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;

                if (!isFromMovie)
                {
                    BackgroundColor = Color.Transparent;
                }

                bannerListView.SeparatorVisibility = SeparatorVisibility.None;
                bannerListView.ItemsSource = BannerList;

                // Pull-to-refresh calls Load with false, so it skips the already-loaded shortcut
                // and always fetches page 1 again.
                bannerListView.RefreshCommand = new Command(async () =>
                {
                    await Load(false);
                });

            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductBannerHomePage ProductBannerHomePage() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Removed again in OnDisappearing, so coming back to the page does not attach the
            // handler twice, and a hidden page does not trigger LoadMore.
            bannerListView.ItemAppearing += BannerListView_ItemAppearing;

            GoogleAnalyticService.TrackPage(this);

            await Load(true);
        }

        protected override void OnDisappearing()
        {
            bannerListView.ItemAppearing -= BannerListView_ItemAppearing;

            base.OnDisappearing();
        }

        #region Initial Load

        async Task Load(bool isOnAppearing = false)
        {
            try
            {
                // On appearing, a list that already has items is kept as it is, so navigating back
                // does not fetch again or lose pages loaded later.
                if (isOnAppearing && BannerList.Count > 0)
                {
                    return;
                }

                activityLayout.LoadingStart();

                List<ProductViewModel> items = new List<ProductViewModel>();

                if (_productCategory == ProductCategoryEnum.Movie)
                {
                    // Page 1 of the Movie banners; isOnAppearing is passed through to the service.
                    await TaskHelper.OnSuccess(ProductService.HomeDisplayBanner(1, isOnAppearing), (ProductResponse result) =>
                     {
                         if (result == null)
                         {
                             activityLayout.ShowError(TextResources.Message_ConnectionProblem);
                             return;
                         }

                         // A null BannerList makes this test false. It then falls through with
                         // CanLoadMore false, and the items check below skips, so the list stays
                         // as it was.
                         if (result.BannerList?.Count == 0)
                         {
                             Device.BeginInvokeOnMainThread(() =>
                             {
                                 CanLoadMore = false;

                                 loadMoreIndicator.IsVisible = false;

                                 IsLoadingMore = false;
                             });
                             return;
                         }

                         // Page 1 is loaded, so the next LoadMore asks for page 2.
                         CurrentLoadPage = 2;

                         // For example, 4 banners set this to true and 3 set it to false.
                         CanLoadMore = result.BannerList?.Count > 3;

                         items = new List<ProductViewModel>();

                         if ((result.BannerList?.Count ?? 0) > 0)
                         {
                             foreach (var news in result.BannerList)
                             {
                                 // The second argument is true only when CategoryId converts to 1.
                                 items.Add(new ProductViewModel(news, Convert.ToInt32(news.CategoryId) == 1 ? true : false, isFromMovie));
                             }

                             Device.BeginInvokeOnMainThread(() =>
                             {
                                 try
                                 {
                                     // Clearing first makes a refresh replace the rows instead of
                                     // adding duplicates. It runs on the main thread because the
                                     // collection is bound to the ListView.
                                     BannerList.Clear();

                                     BannerList.AddRange(items);
                                 }
                                 catch (Exception e)
                                 {
                                     DebugHelper.WriteLine("ProductBannerHomePage Load() MainThread ===> " + e.Message + "\n" + e.StackTrace, true);
                                 }
                             });
                         }

                     }, true, false);
                }

                else
                {
                    // The other categories get a plain list of products instead of a response
                    // wrapper, and it is handled the same way.
                    await TaskHelper.OnSuccess(ProductService.BannerAllPerCategory(_productCategory, 1, isOnAppearing), (List<Product> result) =>
                     {
                         if ((result) == null)
                         {
                             activityLayout.ShowError(TextResources.Message_ConnectionProblem);
                             return;
                         }

                         if (result.Count == 0)
                         {
                             Device.BeginInvokeOnMainThread(() =>
                             {
                                 CanLoadMore = false;

                                 loadMoreIndicator.IsVisible = false;

                                 IsLoadingMore = false;
                             });
                             return;
                         }

                         CurrentLoadPage = 2;

                         CanLoadMore = result.Count > 3;

                         items = new List<ProductViewModel>();

                         foreach (var news in result)
                         {
                             items.Add(new ProductViewModel(news, Convert.ToInt32(news.CategoryId) == 1 ? true : false, isFromMovie));
                         }

                         Device.BeginInvokeOnMainThread(() =>
                         {
                             try
                             {
                                 BannerList.Clear();

                                 BannerList.AddRange(items);
                             }
                             catch (Exception e)
                             {
                                 DebugHelper.WriteLine("ProductBannerHomePage Load() MainThread ===> " + e.Message + "\n" + e.StackTrace, true);
                             }
                         });
                     }, true, false);
                }

                // Runs after the awaited call in both branches. It stops the pull-to-refresh
                // spinner and the loading overlay.
                bannerListView.EndRefresh();

                activityLayout.LoadingFinish();
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductBannerHomePage Load() ===> " + e.Message + "\n" + e.StackTrace, true);
                // Ends the refresh here too, so the spinner does not stay, and shows the
                // connection message.
                Device.BeginInvokeOnMainThread(() => { bannerListView.EndRefresh(); activityLayout.ShowError(TextResources.Message_ConnectionProblem); });
            }
        }
        #endregion

        #region Load More
        async Task LoadMore()
        {
            try
            {
                // Returns early while a request is running, because ItemAppearing can fire again
                // for the same last row. It also returns when the flag of -99 switches paging off.
                if (IsLoadingMore || flag == -99) return;

                IsLoadingMore = true;
                // While a request runs, the indicator shows and the tap label hides. The failure
                // paths bring the label back so the user can retry through LoadMore_Tapped.
                loadMoreIndicator.IsVisible = true;
                loadMoreLabel.IsVisible = false;

                List<ProductViewModel> items = new List<ProductViewModel>();

                if (_productCategory == ProductCategoryEnum.Movie)
                {
                    // Unlike Load, this passes no isOnAppearing argument.
                    await TaskHelper.OnSuccess(ProductService.HomeDisplayBanner(CurrentLoadPage), (ProductResponse result) =>
                    {
                        // A null result brings back the tap label and leaves CurrentLoadPage
                        // unchanged, so a retry asks for the same page.
                        if (result == null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {

                                loadMoreLabel.IsVisible = true;
                                loadMoreIndicator.IsVisible = false;
                                IsLoadingMore = false;
                            });
                            return;
                        }

                        if (result.BannerList?.Count == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CanLoadMore = false;

                                loadMoreIndicator.IsVisible = false;
                                IsLoadingMore = false;
                            });
                            return;
                        }

                        // Moves on only after a non-empty result. For example, right after Load
                        // this fetches page 2 and CurrentLoadPage becomes 3.
                        CurrentLoadPage++;

                        if (result.BannerList?.Count > 0)
                        {
                            foreach (var news in result.BannerList)
                            {
                                items.Add(new ProductViewModel(news, Convert.ToInt32(news.CategoryId) == 1 ? true : false, isFromMovie));
                            }

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                BannerList.AddRange(items);
                            });
                        }

                        // Cleared on the callback's own thread, not inside the main-thread block,
                        // which lets the next scroll request the following page.
                        IsLoadingMore = false;
                    }, true, false).OnError((ex) =>
                    {
                        // A failed request recovers the same way as a null result: label shown,
                        // indicator hidden, guard cleared.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            loadMoreLabel.IsVisible = true;
                            loadMoreIndicator.IsVisible = false;
                            IsLoadingMore = false;
                        });
                    });
                }

                else
                {
                    // Same paging as the Movie branch, but the service takes the category and
                    // returns the products directly.
                    await TaskHelper.OnSuccess(ProductService.BannerAllPerCategory(_productCategory, CurrentLoadPage), (List<Product> result) =>
                    {
                        if (result == null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {

                                loadMoreLabel.IsVisible = true;
                                loadMoreIndicator.IsVisible = false;
                                IsLoadingMore = false;
                            });
                            return;
                        }

                        if (result.Count == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CanLoadMore = false;

                                loadMoreIndicator.IsVisible = false;
                                IsLoadingMore = false;
                            });
                            return;
                        }

                        // For example, a non-empty page 2 moves the counter to 3 before its rows
                        // are appended.
                        CurrentLoadPage++;
                        foreach (var news in result)
                        {
                            items.Add(new ProductViewModel(news, Convert.ToInt32(news.CategoryId) == 1 ? true : false, isFromMovie));
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BannerList.AddRange(items);
                        });

                        IsLoadingMore = false;
                    }, true, false).OnError((ex) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            loadMoreLabel.IsVisible = true;
                            loadMoreIndicator.IsVisible = false;
                            IsLoadingMore = false;
                        });
                    });
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("ProductBannerHomePage LoadMore() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }
        #endregion

        async void BannerListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // Reads the collection back through the sender's ItemsSource, which the
                // constructor set to BannerList.
                ObservableRangeCollection<ProductViewModel> products = (sender as ListView).ItemsSource as ObservableRangeCollection<ProductViewModel>;

                // Only the last row triggers paging. If the source is empty, the index is -1, and
                // the resulting exception is logged below.
                if ((e.Item as ProductViewModel) == products[products.Count - 1])
                {
                    await LoadMore();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductBannerHomePage BannerListView_ItemAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Tap handler for the load-more label, which is the retry path after a failed or null
        /// page.
        /// </summary>
        async void LoadMore_Tapped(object sender, EventArgs e)
        {
            await LoadMore();
        }
    }
}
