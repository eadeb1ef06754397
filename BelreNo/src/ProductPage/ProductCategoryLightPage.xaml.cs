/*
 * Shows a pull-to-refresh product list for one subcategory, or for the recommended set when the
 * category is Recommended and the subcategory id is -99, and pages further results in as the user
 * scrolls. The constructor sets colours and wires the refresh command, and OnAppearing runs the
 * first Load and only then hooks the scroll handler. Load fetches page 1 and replaces the list.
 * LoadMore appends later pages, counted by CurrentLoadPage, while CanLoadMore and IsLoadingMore
 * guard against extra or overlapping requests. The list is changed only inside
 * Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.ViewModels;
using BelreNo.Services;

namespace BelreNo.ProductPage
{
	public partial class ProductCategoryLightPage : ContentPage
	{
		private ProductCategoryEnum _productCategory;

		private int                 _subCategoryID;
		private string              _nameSubCategory;
		/// <summary>
		/// Passed through to ProductService.ProductsPerSubCategory on both the first load and later
		/// pages.
		/// </summary>
		private bool                _isFromHome;
		/// <summary>
		/// Passed to every ProductViewModel, and together with the Movie category it selects the
		/// dark colour scheme.
		/// </summary>
		private bool 				_isFromMovie;

		/// <summary>
		/// Set from the size of the last page fetched: more than 3 products allows another
		/// LoadMore, and an empty page turns it off.
		/// </summary>
		public           bool       CanLoadMore      { get; set; }
		/// <summary>
		/// Set to true while a LoadMore request is in flight, so scroll events that arrive in the
		/// meantime return early instead of requesting the same page twice.
		/// </summary>
		public           bool       IsLoadingMore    { get; set; }
		/// <summary>
		/// Next page number to request. Load sets it to 2 after fetching page 1, and each non-empty
		/// LoadMore result adds one.
		/// </summary>
		public 			 int        CurrentLoadPage  { get; set; }
		/// <summary>
		/// The list view's ItemsSource for the page's lifetime: Load clears and refills it, and
		/// LoadMore appends to it.
		/// </summary>
		private readonly ObservableRangeCollection<ProductViewModel> _productList = new ObservableRangeCollection<ProductViewModel>();
		
		public ProductCategoryLightPage(ProductCategoryEnum productCategory, int subCategoryID, bool isFromHome = false, string nameSubCategory = "", bool isFromMovie = false)
		{
			InitializeComponent();

			try
			{
				NavigationPage.SetHasNavigationBar(this, false);

				_productCategory      = productCategory;

				_subCategoryID        = subCategoryID;
				_nameSubCategory      = nameSubCategory;
				_isFromHome           = isFromHome;
				_isFromMovie 		  = isFromMovie;

				Title = _nameSubCategory;
				// The side menu header is shown only when a subcategory name was given.
				activityLayout.SideMenuHeader.IsVisible = !StringHelpers.IsEmpty(_nameSubCategory);
				activityLayout.SideMenuHeader.HideIcon();

				BindingContext        = this;

				// The dark colour needs both the Movie category and isFromMovie. For example,
				// Movie with isFromMovie false is set dark here and then reset to transparent just
				// below.
				BackgroundColor = productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;

				if(!isFromMovie) {
					BackgroundColor = Color.Transparent;
				}
				FooterLabel.BackgroundColor = productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;
				// White text and indicator are used only on the dark movie background.
				if(productCategory == ProductCategoryEnum.Movie && isFromMovie) {

                    loadMoreLabel.TextColor = Color.White;
					loadMoreIndicator.Color = Color.White;
				}

				if(!isFromMovie) {
					FooterLabel.BackgroundColor = Color.Transparent;
				}
				// Binding the shared collection once means later Clear and AddRange calls update
				// the view without resetting ItemsSource.
				productListView.ItemsSource = _productList;

				//Refresh

				productListView.RefreshCommand = new Command(async() => {
					
					// Pull-to-refresh calls Load without isOnAppearing, so page 1 is refetched and
					// replaces the current items.
					await Load();
				});
			}
			catch(Exception e)
			{ 
				DebugHelper.WriteLine("ProductCategoryLightPage ProductCategoryLightPage() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			GoogleAnalyticService.TrackPage(this);
			// Load(true) returns at once when items already exist, so coming back to this page
			// keeps the loaded list rather than reloading it.
			await Load(true);

			// The handler is attached after the first load finishes, and OnDisappearing detaches
			// it, so each appearance adds exactly one subscription.
			productListView.ItemAppearing += ProductListView_ItemAppearing;

			await LoadingHelper.HideLoading();

		}

		protected override void OnDisappearing()
		{
			productListView.ItemAppearing -= ProductListView_ItemAppearing;
			base.OnDisappearing();
		}

		/// <summary>
		/// isOnAppearing means the call comes from OnAppearing: it skips the fetch when the list is
		/// filled and is also passed on to the service calls.
		/// </summary>
		private async Task Load(bool isOnAppearing = false)
		{
            try
            {
                if(isOnAppearing && _productList.Count > 0)
                {
                    return;
                }

                activityLayout.LoadingStart();

                List<ProductViewModel> items = new List<ProductViewModel>();

                // The -99 subcategory marks the recommended-for-you list, which comes from
                // RecommendedAll instead of the per-subcategory endpoint.
                if(_productCategory == ProductCategoryEnum.Recommended && _subCategoryID == -99)
                {
                    await TaskHelper.OnError(
                        TaskHelper.OnSuccess<RecommendedForYouResponse>(ProductService.RecommendedAll(isOnAppearing), (result) =>
                        {
                            if(result == null)
                            {
                                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, null);
                                return;
                            }
                            // When Products is null this check is false, and CanLoadMore below
                            // becomes false because null > 3 is false. The list is then left as it
                            // was.
                            if(result.Products?.Count == 0)
                            {
                                Device.BeginInvokeOnMainThread(delegate {
                                    CanLoadMore                            = false;
                                    loadMoreIndicator.IsVisible            = false;
                                    IsLoadingMore = false;
                                });
                                return;
                            }

                            // Page 1 has now been shown, so the next LoadMore asks for page 2.
                            CurrentLoadPage = 2;
                            // Example: 3 products gives false, so scrolling stops paging, while 4
                            // products gives true.
                            CanLoadMore     = result.Products?.Count > 3;
                            items           = new List<ProductViewModel>();
                            if(result.Products != null)
                            {
                                foreach(var product in result.Products)
                                {
                                    // With CategoryId set to "-99", the Convert.ToInt32(...) == 1
                                    // test is always false for recommended items.
                                    product.CategoryId = "-99";
                                    items.Add(new ProductViewModel(product, Convert.ToInt32(product.CategoryId) == 1, this._isFromMovie));
                                }

                                Device.BeginInvokeOnMainThread(delegate {
                                    _productList.Clear();
                                    _productList.AddRange(items);
                                });
                            }
                        }, true), (ex) =>
                        {
                            // The retry action given to the error view simply runs Load again.
                            Device.BeginInvokeOnMainThread(delegate {
                                activityLayout.ShowError(TextResources.SorryConnectionIssue, false, async() =>
                                {
                                    await Load();
                                }, null);
                            });
                        });
                }
                else
                {
                    // Always requests page 1, whether it comes from a first appearance or from
                    // pull-to-refresh.
                    await TaskHelper.OnSuccess<List<Product>>(
                        ProductService.ProductsPerSubCategory(this._subCategoryID, 1, isOnAppearing, _isFromHome), (result) =>
						{
							if(result == null)
							{
								activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, null);
								return;
							}
                            if(result.Count == 0)
                            {
                                Device.BeginInvokeOnMainThread(delegate {
                                    CanLoadMore                            = false;
                                    loadMoreIndicator.IsVisible            = false;
                                    IsLoadingMore = false;
                                });
								return;
							}

							CurrentLoadPage = 2;
                            CanLoadMore     = result.Count > 3;
							items = new List<ProductViewModel>();
							foreach(var product in result)
							{
                                // The second constructor argument is true only when the product's
                                // CategoryId parses to 1.
                                items.Add(new ProductViewModel(product, Convert.ToInt32(product.CategoryId) == 1, this._isFromMovie));
							}

							Device.BeginInvokeOnMainThread(delegate {
                                _productList.Clear();
								_productList.AddRange(items);
							});
						}, true);
                }

                // Stops the pull-to-refresh spinner once the request and its success callback have
                // finished.
                productListView.EndRefresh();
                activityLayout.LoadingFinish();
            }
            catch(Exception e)
            {
                DebugHelper.WriteLine("ProductCategoryLightPage Load() ===> " + e.Message + "\n" + e.StackTrace, true);
                // The error view is driven on the main thread, and its retry action runs Load
                // again.
                Device.BeginInvokeOnMainThread(delegate {
                    productListView.EndRefresh();
                    activityLayout.LoadingFinish();
                    activityLayout.ShowError(TextResources.SorryConnectionIssue, false, async() =>
                    {
                        await Load();
                    }, null);
                });
            }
		}

		private async Task LoadMore()
		{
			try
			{
				// Both guards hide the indicator and return, which covers a request already in
				// flight and the end of the results.
				if(IsLoadingMore || !CanLoadMore)
				{
					loadMoreIndicator.IsVisible = false;
					return;
				}

				List<ProductViewModel> items = new List<ProductViewModel>();

				// Set before the await so that ItemAppearing events during the request see it and
				// return.
				IsLoadingMore = true;

				loadMoreIndicator.IsVisible = true;
				loadMoreLabel.IsVisible     = false;

                await TaskHelper.OnError(
                    TaskHelper.OnSuccess<List<Product>>(
                                ProductService.ProductsPerSubCategory(_subCategoryID, CurrentLoadPage, false, _isFromHome), (result) =>
                                {
                                    if(result == null)
                                    {
                                        // Brings back the tappable load-more label so the user can
                                        // retry by hand.
                                        Device.BeginInvokeOnMainThread(delegate {
                                            loadMoreLabel.IsVisible     = true;
                                            loadMoreIndicator.IsVisible = false;
                                            IsLoadingMore               = false;
                                        });
                                        activityLayout.ShowError(TextResources.Message_ConnectionProblem, false, null);
                                        return;
                                    }
                                    if(result.Count == 0)
                                    {
                                        Device.BeginInvokeOnMainThread(delegate {
                                            CanLoadMore                 = false;
                                            loadMoreIndicator.IsVisible = false;
                                            IsLoadingMore               = false;
                                        });
                                        return;
                                    }

                                    // Example: after Load, CurrentLoadPage is 2. A successful call
                                    // here fetches page 2 and leaves it at 3.
                                    CurrentLoadPage = CurrentLoadPage + 1;
                                    CanLoadMore     = result.Count > 3;

                                    foreach(var product in result)
                                    {
                                        items.Add(new ProductViewModel(product, Convert.ToInt32(product.CategoryId) == 1, this._isFromMovie));
                                    }

                                    Device.BeginInvokeOnMainThread(delegate {
                                        // Appends rather than replaces, so items already on screen
                                        // keep their place.
                                        _productList.AddRange(items);
                                    });

                                    IsLoadingMore = false;
                                }, true), (ex) =>
                                {
                                    // On a failed request the label comes back and the flag is
                                    // cleared, so a tap or a later scroll can try the same page
                                    // again.
                                    Device.BeginInvokeOnMainThread(delegate {
                                        loadMoreLabel.IsVisible     = true;
                                        loadMoreIndicator.IsVisible = false;
                                        IsLoadingMore               = false;
                                    });
                                });
			}
			catch(Exception e)
			{
				DebugHelper.WriteLine("ProductCategoryLightPage LoadMore() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}

		private async void ProductListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			try
			{
				var productList = (sender as ListView).ItemsSource as ObservableRangeCollection<ProductViewModel>;
				// More is requested only when the last item in the collection scrolls into view.
				// On an empty list the index is -1, which throws and is only logged.
				if((e.Item as ProductViewModel) == productList[productList.Count - 1])
				{
					await LoadMore();
				}
			}
			catch(Exception ex)
			{
				DebugHelper.WriteLine("ProductCategoryLightPage ProductListView_ItemAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Manual path for the load-more label. It goes through LoadMore, so the same guards apply.
		/// </summary>
		private async void LoadMore_Tapped(object sender, EventArgs e)
		{
			await LoadMore();
		}
	}
}
