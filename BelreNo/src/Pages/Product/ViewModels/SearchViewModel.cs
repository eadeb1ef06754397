/*
 * Drives a product search screen. Each edit to the search text clears the old results, marks the
 * model busy and restarts a two-second one-shot timer, so lookups run only after typing pauses.
 * When the timer fires, the handler moves to the main thread and runs the autocomplete and
 * category lookups, and the autocomplete path clears the busy flag. Init must run first: it hooks
 * up the timer handler, loads search history and recently viewed products from the cache, and
 * starts the suggestion load. The busy flag is shared, so suggestion loads are skipped while a
 * search is pending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Timers;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.ViewModels;
using Timer = System.Timers.Timer;

namespace BelreNo.Pages.Product.ViewModels
{
    public class SearchViewModel : BaseViewModel
    {
        /// <summary>
        /// With AutoReset false the timer fires once per Start. Calling Stop and then Start on each
        /// edit restarts the 2000 ms wait, so typing "sho" quickly fires a single lookup two
        /// seconds after the last letter.
        /// </summary>
        private readonly Timer timer = new Timer(2000) { AutoReset = false };
        /// <summary>
        /// Replaced on every autocomplete lookup so the previous request's token can be cancelled.
        /// </summary>
        private CancellationTokenSource searchTokenSource;

        private string searchText;
        public string SearchText
        {
            get => searchText;
            set
            {
                SetProperty(ref searchText, value);
                // Stale results are cleared right away. They stay empty until the delayed lookups
                // refill them.
                Categories = null;
                AutoCompleteKeywords = null;
                // Cleared only in the finally block of LookForAutoComplete, which the timer
                // handler calls.
                IsBusy = true;
                
                timer?.Stop();
                timer?.Start();
            }
        }
        
        private List<ProductInfoViewModel> lastSeenProducts;
        public List<ProductInfoViewModel> LastSeenProducts
        {
            get => lastSeenProducts;
            set => SetProperty(ref lastSeenProducts, value);
        }

        private ObservableCollection<string> searchHistory = new ObservableCollection<string>();
        public ObservableCollection<string> SearchHistory
        {
            get => searchHistory;
            set => SetProperty(ref searchHistory, value);
        }
        
        private List<Category> categories;
        public List<Category> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value);
        }

        private List<string> autoCompleteKeywords;
        public List<string> AutoCompleteKeywords
        {
            get => autoCompleteKeywords;
            set => SetProperty(ref autoCompleteKeywords, value);
        }
        
        private List<ProductInfoViewModel> productsInterest;
        public List<ProductInfoViewModel> ProductsInterest
        {
            get => productsInterest;
            set => SetProperty(ref productsInterest, value);
        }

        /// <summary>
        /// Until this subscription is made, the timer's Elapsed event reaches no handler.
        /// </summary>
        internal void Init()
        {
            timer.Elapsed += OnSearchDelayElapsed;
            
            if (CacheProvider.TryLoad("search_history", out ObservableCollection<string> history))
            {
                // The history is shown in reverse of its cached order.
                SearchHistory = new ObservableCollection<string>(history.Reverse());
            }
            
            if (CacheProvider.TryLoad("last_seen_product", out List<ProductInfo> products))
            {
                LastSeenProducts = products
                    .Select(x => new ProductInfoViewModel(x))
                    .Reverse()
                    .ToList();
            }
            LoadSuggestion();
        }

        internal async void LoadSuggestion()
        {
            // This also returns early when a typed search is still waiting, because the SearchText
            // setter leaves IsBusy true.
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                var res = await ProductSearchService.SearchSuggestion();
                if (res?.Status == true && res.Data != null)
                {
                    ProductsInterest = res.Data.ProductsInterest
                        .Select(x => new ProductInfoViewModel(x))
                        .ToList();
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadSuggestion));
            }
            finally
            {
                IsBusy = false;
            }
        }

        internal async void UpdateProductsInterest()
        {
            if (IsBusy) return;
            IsBusy = true;
            // The current list is cleared before the request. It stays null if the call fails or
            // returns no data.
            ProductsInterest = null;

            try
            {
                var res = await ProductSearchService.GetSuggestionInterestedProducts();
                if (res?.Status == true && res.Data != null)
                {
                    ProductsInterest = res.Data
                        .Select(x => new ProductInfoViewModel(x))
                        .ToList();
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadSuggestion));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Elapsed runs off the UI thread, so bound properties are updated inside
        /// BeginInvokeOnMainThread.
        /// </summary>
        private void OnSearchDelayElapsed(object sender, ElapsedEventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                LookForAutoComplete(SearchText);
                LookCategories(SearchText);
            });
        }

        private async void LookCategories(string text)
        {
            // This checks the SearchText property, not the text argument. The filter below uses
            // the argument.
            if (StringHelper.IsEmpty(SearchText))
                return;

            var result = await Services.API.ProductService.GetCategoryMenu(true, true);
            if (result?.Status == true)
            {
                // A case-insensitive substring match: "sho" keeps a category named "Shoes".
                Categories = result.Data
                    .Where(x => x.Name.ToLower().Contains(text.ToLower()))
                    .ToList();
            }
        }

        internal async void LookForAutoComplete(string keyword, bool loadFromCache = false)
        {
            try
            {
                // Setting SearchText restarts the timer. Stopping it right after prevents a
                // second, delayed lookup for the same cached keyword.
                if (loadFromCache)
                {
                    SearchText = keyword;
                    timer.Stop();
                }
                
                searchTokenSource?.Cancel();
                searchTokenSource = new CancellationTokenSource();
                
                // The return happens after the previous token is cancelled, so an empty keyword
                // still abandons an earlier request. The finally block still clears IsBusy.
                if (StringHelper.IsEmpty(keyword))
                    return;
                
                var result = await ProductSearchService.FindAutoComplete(keyword, searchTokenSource, true, loadFromCache);
                // The keywords are only replaced by a non-empty result. Otherwise they stay null,
                // as the setter left them.
                if (result?.Data?.Any() == true)
                {
                    AutoCompleteKeywords = result.Data;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LookForAutoComplete));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
