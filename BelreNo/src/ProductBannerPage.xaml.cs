/*
 * Shows a paged list of banner products for one category, fetching them from ProductService into
 * an observable collection bound to the list view. Load fetches page 1 and replaces the
 * collection; it runs when the page appears and on pull-to-refresh. LoadMore appends the next page
 * when the last row scrolls into view or on a tap, using CurrentLoadPage, which Load resets to 2
 * and each non-empty page advances. The Home category reads banners from the BannerList of a
 * response object, while other categories receive the product list directly; otherwise both
 * branches take the same steps. IsLoadingMore keeps load-more requests from overlapping, and a
 * flag of -99 turns load-more off.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using BelreNo.Localization;

namespace BelreNo
{
    public partial class ProductBannerPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// Read only by LoadMore, where -99 disables paging. The three-parameter constructor leaves
        /// it at 0, so paging is off only through the flag constructor.
        /// </summary>
        int flag;
        /// <summary>
        /// Load sets it true only when more than three items arrive, e.g. 4 items gives true and 3
        /// gives false; an empty page sets it false.
        /// </summary>
        public bool CanLoadMore { get; set; }
        /// <summary>
        /// Set true before a load-more request and cleared on each outcome, so a second trigger
        /// during a request returns early.
        /// </summary>
        public bool IsLoadingMore { get; set; }
        /// <summary>
        /// Page number LoadMore asks for next.
        /// </summary>
        public int CurrentLoadPage { get; set; }
        ProductCategoryEnum _productCategory;
        bool isFromMovie;

        /// <summary>
        /// Chains with isFromMovie false, so pages built here always end with a transparent
        /// background, then stores flag.
        /// </summary>
        public ProductBannerPage(ProductCategoryEnum productCategory, int flag = -99) : this(productCategory, false, false)
        {
            this.flag = flag;
        }

        #endregion
        /// <summary>
        /// Load clears and refills it and LoadMore appends to it, both through the main thread
        /// because the list view is bound to it.
        /// </summary>
        ObservableRangeCollection<ProductViewModel> BannerList = new ObservableRangeCollection<ProductViewModel>();

        #region IniitalizeComponent

        public ProductBannerPage(ProductCategoryEnum productCategory, bool hideNavigationBar = false, bool isFromMovie = false)
        {
            InitializeComponent();
            try
            {
                this.isFromMovie = isFromMovie;
                // The navigation bar is hidden whatever hideNavigationBar holds.
                NavigationPage.SetHasNavigationBar(this, false);
                _productCategory = productCategory;
                // The dark colour survives only when the category is Movie and isFromMovie is
                // true; every other combination ends transparent.
                BackgroundColor = productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;
                if (!isFromMovie)
                {
                    BackgroundColor = Color.Transparent;
                }

                bannerListView.SeparatorVisibility = SeparatorVisibility.None;
                bannerListView.ItemsSource = BannerList;
                // Pull-to-refresh passes isOnAppearing false, so it refetches page 1 even when
                // items are already shown.
                bannerListView.RefreshCommand = new Command(async () =>
                {
                    await Load();
                });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductBannerPage ProductBannerPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        #endregion

        #region LifeCycle

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Adding here and removing in OnDisappearing keeps one handler attached across
            // repeated appearances.
            bannerListView.ItemAppearing += BannerListView_ItemAppearing;

            GoogleAnalyticService.TrackPage(this);

            // Passing true lets Load skip the fetch when items are already loaded, e.g. on
            // returning to this page.
            await Load(true);
        }

        protected override void OnDisappearing()
        {
            bannerListView.ItemAppearing -= BannerListView_ItemAppearing;

            base.OnDisappearing();
        }

        #endregion

        #region Methods

        async Task Load(bool isOnAppearing = false)
        {
            try
            {
                if (isOnAppearing && BannerList.Count > 0)
                    return;

                activityLayout.LoadingStart();

                List<ProductViewModel> items = new List<ProductViewModel>();

                if (_productCategory == ProductCategoryEnum.Home)
                {
                    // Always page 1; isOnAppearing is also forwarded to the service.
                    await TaskHelper.OnSuccess(ProductService.HomeDisplayBanner(1, isOnAppearing), (ProductResponse result) =>
                      {
                          if (result == null)
                          {
                              activityLayout.ShowError(TextResources.Message_ConnectionProblem);
                              return;
                          }
                          else if (result.BannerList?.Count == 0)
                          {
                              // An empty page only stops paging; items already in BannerList stay
                              // on screen.
                              Device.BeginInvokeOnMainThread(() =>
                              {
                                  CanLoadMore = false;

                                  loadMoreIndicator.IsVisible = false;
                                  IsLoadingMore = false;
                              });
                              return;
                          }

                          // If BannerList is null, the count check above compares null with 0,
                          // which is false, so flow reaches here, CanLoadMore becomes false and
                          // the list is left unchanged.
                          CurrentLoadPage = 2;
                          CanLoadMore = result.BannerList?.Count > 3;
                          items = new List<ProductViewModel>();
                          if (result.BannerList != null)
                          {
                              foreach (var item in result.BannerList)
                              {
                                  // The second argument is true only when the item's CategoryId
                                  // converts to 1.
                                  items.Add(new ProductViewModel(item, Convert.ToInt32(item.CategoryId) == 1, isFromMovie));
                              }

                              // Items are built inside the callback, and the swap of the bound
                              // collection is queued to the main thread.
                              Device.BeginInvokeOnMainThread(() =>
                              {
                                  BannerList.Clear();
                                  BannerList.AddRange(items);
                              });
                          }

                      }, true);
                }
                else
                {
                    await TaskHelper.OnSuccess(ProductService.BannerAllPerCategory(_productCategory, 1, isOnAppearing), (List<Product> result) =>
                    {
                        if (result == null)
                        {
                            activityLayout.ShowError(TextResources.Message_ConnectionProblem);
                            return;
                        }
                        else if (result.Count == 0)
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
                        foreach (var item in result)
                        {
                            items.Add(new ProductViewModel(item, Convert.ToInt32(item.CategoryId) == 1, isFromMovie));
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BannerList.Clear();
                            BannerList.AddRange(items);
                        });


                    }, true);
                }

                // Returns inside the callbacks leave only the callback, so these run after every
                // branch unless the awaited call throws.
                bannerListView.EndRefresh();
                activityLayout.LoadingFinish();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductBannerPage Load() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async Task LoadMore()
        {
            try
            {
                // Returns at once while a request is running or when paging is disabled by flag.
                if (IsLoadingMore || flag == -99)
                    return;

                List<ProductViewModel> items = new List<ProductViewModel>();

                IsLoadingMore = true;
                // The indicator replaces the label while loading; failure paths show the label
                // again so the user can retry.
                loadMoreIndicator.IsVisible = true;
                loadMoreLabel.IsVisible = false;

                if (_productCategory == ProductCategoryEnum.Home)
                {
                    // The OnError callback restores the label and clears IsLoadingMore when the
                    // wrapped task fails.
                    await TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.HomeDisplayBanner(CurrentLoadPage, false), (ProductResponse result) =>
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
                          else if (result.BannerList?.Count == 0)
                          {
                              Device.BeginInvokeOnMainThread(() =>
                              {
                                  CanLoadMore = false;

                                  loadMoreIndicator.IsVisible = false;
                                  IsLoadingMore = false;
                              });
                              return;
                          }

                          // Only a non-empty page advances the counter, so a null result is
                          // retried with the same number. Example: Load leaves 2; a successful
                          // page 2 here makes it 3.
                          CurrentLoadPage++;
                          if (result.BannerList != null)
                          {
                              foreach (var item in result.BannerList)
                              {
                                  items.Add(new ProductViewModel(item, Convert.ToInt32(item.CategoryId) == 1, isFromMovie));
                              }

                              Device.BeginInvokeOnMainThread(() =>
                              {
                                  // Appends without clearing, unlike Load, so earlier pages stay
                                  // in place.
                                  BannerList.AddRange(items);
                              });
                          }

                          // Released right after the append is queued, so the next trigger can
                          // start a request.
                          IsLoadingMore = false;

                      }, true), (ex) =>
                       {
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
                    // Same steps as the Home branch, except the result is the product list itself
                    // rather than a response wrapping it.
                    await TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.BannerAllPerCategory(_productCategory, CurrentLoadPage, false), (List<Product> result) =>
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
                        else if (result.Count == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CanLoadMore = false;

                                loadMoreIndicator.IsVisible = false;
                                IsLoadingMore = false;
                            });
                            return;
                        }

                        // Advanced only on a non-empty page, as in the Home branch.
                        CurrentLoadPage++;
                        foreach (var item in result)
                        {
                            items.Add(new ProductViewModel(item, Convert.ToInt32(item.CategoryId) == 1, isFromMovie));
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BannerList.AddRange(items);
                        });

                        IsLoadingMore = false;

                    }, true), (ex) =>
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
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductBannerPage LoadMore() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        #endregion

        #region Event

        async void BannerListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // Takes the collection from the sender's ItemsSource, which the constructor set to
                // BannerList.
                ObservableRangeCollection<ProductViewModel> items = (sender as ListView).ItemsSource as ObservableRangeCollection<ProductViewModel>;
                // Only the last row appearing triggers paging; with 10 items, the one at index 9.
                if (e.Item as ProductViewModel == items[items.Count - 1])
                {
                    await LoadMore();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductBannerPage BannerListView_ItemAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Goes through the same guards, so a tap does nothing when flag is -99 or a request is
        /// running.
        /// </summary>
        async void LoadMore_Tapped(object sender, EventArgs e)
        {
            await LoadMore();
        }

        #endregion
    }
}
