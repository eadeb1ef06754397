/*
 * Shows product search results in a ListView bound to an observable collection and pages through
 * them as the user scrolls. Search requests page 1, replaces the list and sets CurrentLoadPage to
 * 2. LoadMore requests CurrentLoadPage and appends the results. LoadMore runs when the last row
 * appears, through an ItemAppearing handler that OnAppearing attaches and OnDisappearing removes.
 * Pull to refresh reruns Search with the stored SearchText, and IsLoadingMore keeps page loads
 * from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Localization;
using System.Threading.Tasks;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductSearchPage : ContentPage
	{
        /// <summary>
        /// Bound as ItemsSource in both constructors, so Search clearing it and LoadMore appending
        /// to it update the list on screen.
        /// </summary>
        private ObservableRangeCollection<ProductViewModel> SearchList = new ObservableRangeCollection<ProductViewModel>();
        #region Publick Property
        public bool CanLoadMore { get; set; }
        public bool IsLoadingMore { get; set; }
        public int CurrentLoadPage { get; set; }
        public string SearchText { get; set; }
        #endregion

        /// <summary>
        /// Puts the given query in the navigation search box and in SearchText, so the first search
        /// in OnAppearing and each pull to refresh use it.
        /// </summary>
        public ProductSearchPage (string text)
		{
            try
            {
                InitializeComponent();
                activityLayout.Nav.AddSearch();
                activityLayout.Nav.Search.Text = text;
                activityLayout.SearchSuggetion.IsVisible = false;
                NavigationPage.SetHasNavigationBar(this, false);
                SearchText = text;
                SearchList.Clear();
                this.productBannerList.SeparatorVisibility = SeparatorVisibility.None;
                this.productBannerList.ItemsSource = SearchList;
                // Set pull to refresh
                productBannerList.RefreshCommand = new Command(async () =>
                {
                    await Search(SearchText);
                });

            }
            catch(Exception ex) { DebugHelper.WriteLine("ProductSearchPage ProductSearchPage() ===> " + ex.Message + "\n" + ex.StackTrace); }
		}
        /// <summary>
        /// Sets up no search box or query, so SearchText stays null until Search is called with
        /// one.
        /// </summary>
        public ProductSearchPage()
        {
            InitializeComponent();
            try {
                NavigationPage.SetHasNavigationBar(this, false);
                SearchList.Clear();
                this.productBannerList.SeparatorVisibility = SeparatorVisibility.None;
                this.productBannerList.ItemsSource = SearchList;
                // Set pull to refresh
                productBannerList.RefreshCommand = new Command(async () =>
                {
                    await Search(SearchText);
                });
            } catch(Exception ex) { DebugHelper.WriteLine("ProductSearchPage ProductSearchPage() ===> " + ex.Message + "\n" + ex.StackTrace); }



        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try {
                GoogleAnalyticService.TrackPage(this);
                // The handler is added on every appearance and removed in OnDisappearing, so it is
                // attached only once while the page is shown.
                productBannerList.ItemAppearing += ProductBannerList_ItemAppearing;
                // Searches only while the list is empty, so coming back to the page keeps the
                // results already loaded.
                if (SearchList.Count == 0)
                {
                    GoogleAnalyticService.TrackEvent(this, "Product", "Search", SearchText);
                    await Search(SearchText);
                }
            } catch(Exception ex) { DebugHelper.WriteLine("ProductSearchPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace); }
        }
        private async void ProductBannerList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try {
                var items = (sender as ListView).ItemsSource as ObservableRangeCollection<ProductViewModel>;
                // Compares by reference with the last row: with 20 rows, the row at index 19
                // appearing starts LoadMore. On an empty list, items[-1] throws and the catch logs
                // it.
                if (e.Item as ProductViewModel == items[items.Count - 1])
                {
                    await LoadMore();
                }
            }
            catch (Exception ex) { DebugHelper.WriteLine("ProductSearchPage ProductBannerList_ItemAppearing() ===> " + ex.Message + "\n" + ex.StackTrace); }
}
        protected override void OnDisappearing()
        {
            productBannerList.ItemAppearing -= ProductBannerList_ItemAppearing;
            base.OnDisappearing();
        }

        public async Task LoadMore()
		{
			try
			{
				// A call made while a load is pending returns at once. The flag is cleared inside
				// the result callback, not when this method returns.
				if (IsLoadingMore)
					return;
				IsLoadingMore = true;
				var searchtext = SearchText;
                List<ProductViewModel> itemsResult = new List<ProductViewModel>();
				await TaskHelper.OnSuccess(ProductService.Search(searchtext, CurrentLoadPage), (items) => Device.BeginInvokeOnMainThread(() =>
				{
                    try
                    {
                        // An empty page ends paging: CanLoadMore goes false and the load-more
                        // indicator stops.
                        if(items.Count == 0)
                        {
                            CanLoadMore = false;
                            Device.BeginInvokeOnMainThread(() => loadMoreIndicator.IsRunning = false);
                            IsLoadingMore = false;
                        }
                        else
                        {
                            // The page number advances before the rows are appended. After Search
                            // sets it to 2, the first LoadMore requests page 2 and leaves it at 3.
                            CurrentLoadPage++;
                            foreach (var item in items)

                            {
                                // CategoryId is converted with Convert.ToInt32, and a value of 1
                                // passes true to the view model constructor.
                                if (Convert.ToInt32(item.CategoryId) == 1)
                                    itemsResult.Add(new ProductViewModel(item, true));
                                else
                                    itemsResult.Add(new ProductViewModel(item, false));
                            }
                            // Appends the whole batch in one AddRange call on the main thread
                            // instead of adding the rows one by one.
                            Device.BeginInvokeOnMainThread(() => SearchList.AddRange(itemsResult, NotifyCollectionChangedAction.Add));
                            IsLoadingMore = false;
                        }
                    }
                    catch (Exception ex) { IsLoadingMore = false; DebugHelper.WriteLine("ProductSearchPage LoadMore() ===> " + ex.Message + "\n" + ex.StackTrace); }
				}), false, false);

			}
			catch (Exception ex) { DebugHelper.WriteLine("ProductSearchPage LoadMore() ===> " + ex.Message + "\n" + ex.StackTrace); }
		}

		/// <summary>
		/// Clears the current rows and shows the loading view before fetching page 1 of the query.
		/// </summary>
		public async Task Search(string query)
		{
			try
			{
                activityLayout.SearchSuggetion.IsVisible = false;
                activityLayout.LoadingStart();
                // Stored so that pull to refresh and LoadMore use the newest query.
                SearchText = query;
				var text = query;
                SearchList.Clear();
                GoogleAnalyticService.TrackEvent(this, "Product", "Search", text);
                List<ProductViewModel> itemsResult = new List<ProductViewModel>();

				await TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.Search(text, 1), (items) =>
                {
                    // A null result is shown as a connection problem. An empty list is shown as
                    // product not found.
                    if (items == null)
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
						});
						return;
					}
					// Page 1 has just been fetched, so the next LoadMore starts at page 2.
					CurrentLoadPage = 2;
                    // True only when page 1 returned more than 3 items; for example, 4 items gives
                    // true and 3 gives false.
                    CanLoadMore = items.Count > 3;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (items.Count == 0)
                        {
                            activityLayout.ShowError(TextResources.ProductNotFound, false);
                            return;
                        }
                        foreach (var item in items)
                        {
                            if (Convert.ToInt32(item.CategoryId) == 1)
                                itemsResult.Add(new ProductViewModel(item, true));
                            else
                                itemsResult.Add(new ProductViewModel(item, false));
                        }

                        Device.BeginInvokeOnMainThread(() => SearchList.AddRange(itemsResult, NotifyCollectionChangedAction.Add));
                    });
				}, true, false), (ex) =>
				{
					// An exception from the search is shown to the user with its message.
					activityLayout.ShowError(ex.Message, false);
				});
				// Runs after the awaited search completes, hiding the loading view and stopping
				// the pull-to-refresh spinner.
				activityLayout.LoadingFinish();
				productBannerList.EndRefresh();
			}
			catch (Exception ex) { DebugHelper.WriteLine("ProductSearchPage Search() ===> " + ex.Message + "\n" + ex.StackTrace); }
		}
    }
}
