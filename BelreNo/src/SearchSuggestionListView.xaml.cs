/*
 * Shows product name suggestions under a search box and opens the chosen product's detail page.
 * Search fetches autocomplete results once the text is at least three characters and not
 * whitespace-only; otherwise it hides the list. ChangeItemsSource then refills the shared
 * collection on the main thread and sizes the list to its rows. Selecting a suggestion clears the
 * list before pushing the detail page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchSuggestionListView : ListView
    {
        /// <summary>
        /// Assigned once as ItemsSource; later updates replace its contents rather than the source.
        /// </summary>
        ObservableRangeCollection<Product> ListItems = new ObservableRangeCollection<Product>();
        /// <summary>
        /// Incremented by every Search call; results of an older call are dropped.
        /// </summary>
        int searchVersion;
		public SearchSuggestionListView() : base(ListViewCachingStrategy.RecycleElement)
        {
            InitializeComponent();
            VerticalOptions = LayoutOptions.StartAndExpand;
            ItemsSource = ListItems;
			ItemSelected += async (sender, e) =>
			{
                try{
					var item = e.SelectedItem;
					var product = (item as Product);
					if (product != null)
					{                    
                        if(App.Root.Detail is NavigationPage)
                        {
                            if(!((App.Root.Detail as NavigationPage).CurrentPage is ProductDetailPage))
                            {
                                // Empty text hides the list and empties it before the detail page
                                // is pushed.
                                await Search(string.Empty);
                                // The second argument is true only when CategoryId converts to 1.
                                var productDetailPageModel = new ProductViewModel(product, Convert.ToInt32(product.CategoryId) == 1, false);
                                await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(productDetailPageModel,false,"",""));
                            }
                        }
						// Clearing the selection lets the same suggestion be picked again. It also
						// runs when no page was pushed.
						this.SelectedItem = null;
					}
                }
				catch (Exception)
				{
				}

			};
        }

		void ChangeItemsSource(List<Product> itemsSource)
		{
            // The collection and height are changed on the main thread because Search calls this
            // after awaiting the service.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    ListItems.Clear();
                    ListItems.AddRange(itemsSource);
                    if (itemsSource != null && itemsSource.Count > 0)
                    {
                        // One extra 45-unit row beyond the results, so three suggestions request
                        // 180.
                        this.HeightRequest = ((itemsSource.Count + 1) * 45);
                    }
                    else
                    {
                        this.HeightRequest = 0;
                    }
                }
                catch (Exception)
                {

                }

			});
		}

        public async Task Search(string text)
        {
            try
            {

                var version = ++searchVersion;
                List<Product> itemsSource = new List<Product>();

                // Length counts spaces, so "ab " passes while "ab" does not.
                if (!String.IsNullOrWhiteSpace(text) && text.Length >= 3)
                {
                    this.IsVisible = true;                    

                    var productList = await ProductService.SearchAutoComplete(text);
                    if (version != searchVersion)
                        return;

					if(productList != null && productList.Any())
						itemsSource.AddRange(productList);
                }
				else
				{
                    this.IsVisible = false;                    
				}

                // Also runs on short text with an empty list, which sets the height to 0.
                ChangeItemsSource(itemsSource);

            }
            catch(Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }
    }
}
