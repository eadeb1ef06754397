/*
 * Runs the search modal: the constructor builds one SearchViewModel, shares it with the category
 * view, and starts its autocomplete lookup and initialisation. Entry submits, history taps and
 * suggestion or product taps each push a result, detail or deeplink target and then pop this modal
 * without animation. Search history is cached under "search_history"/"Default" oldest-first, while
 * the view model's SearchHistory is read in the reverse order, so every cache write reverses it
 * first. Each navigation logs two analytics events: a "Search" category/action pair and a "search"
 * event with a single parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using TappedEventArgs = Xamarin.Forms.TappedEventArgs;

namespace BelreNo.Pages.Product
{
    public partial class SearchPage : BaseContentPage
	{
        /// <summary>
        /// Yields null if BindingContext is ever set to something other than a SearchViewModel.
        /// </summary>
        private SearchViewModel ViewModel => BindingContext as SearchViewModel;

        public SearchPage(string keyword = null, bool loadFromCache = false)
		{
			InitializeComponent();

            var viewModel = new SearchViewModel();
            BindingContext = viewModel;

            // The category view binds to the same view model instance as the page, so both read
            // the same state.
            categoryView.BindingContext = viewModel;
            categoryView.UseTitle = true;
			entrySearch.Placeholder = AppPreferences.GetSearchPlaceholder() ?? "Cari paket di welratra+";
            ViewModel.LookForAutoComplete(keyword, loadFromCache);
            ViewModel.Init();
            categoryView.Load(true, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance, so the entry regains focus when the page is shown again.
            entrySearch.AutoFocus = true;
            AnaltyticsService.TrackScreen("Search", "SearchPage");
        }

        private void CancelClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private async void OnItemSearchHistoryTapped(object sender, EventArgs e)
        {
            var item = sender as BaseLabel;
            var keyword = item.CommandParameter?.ToString();
            // The result page is pushed before the modal is popped, and the analytics events are
            // logged only after both calls.
            await Utils.NavigationService.Push(new SearchResultPage(keyword), true);
            Utils.NavigationService.PopModal(false);
            AnaltyticsService.LogEvent("Search", "Keyword", keyword);
            AnaltyticsService.LogEvent("search", new Dictionary<string, string>
            {
                { "search_term", keyword }
            });
        }

        private void OnClearSearchHistoryClicked(object sender, EventArgs e)
        {
            CacheProvider.Remove("search_history", "Default");
            // A new empty collection replaces the old one so the bound list shows no history,
            // matching the removed cache entry.
            ViewModel.SearchHistory = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        private void OnRemoveItemSearchHistoryClicked(object sender, EventArgs e)
        {
            var cpImage = sender as BaseImage;
            var keyword = cpImage.CommandParameter?.ToString();
            // Reversing turns the displayed order back into cache order; for example, displayed
            // [c, b, a] becomes [a, b, c], and removing b saves [a, c].
            var history = ViewModel.SearchHistory.Reverse().ToList();
            history.Remove(keyword);
            ViewModel.SearchHistory.Remove(keyword);
            if (ViewModel.SearchHistory.Count == 0) ViewModel.SearchHistory = new System.Collections.ObjectModel.ObservableCollection<string>();
            // The trimmed list is saved even when it is empty, so the cache keeps an empty history
            // rather than losing the key.
            CacheProvider.Save(history, "search_history", "Default");
        }

        private void OnSearchCompleted(object sender, EventArgs e)
        {
            var searchEntry = sender as SearchEntry;
            if (searchEntry != null)
                ExecuteSearch(searchEntry.Text ?? entrySearch.Placeholder);
        }

        private void OnItemSuggestionTapped(object sender, EventArgs e)
        {
            var args = e as TappedEventArgs;
            if (args != null)
                ExecuteSearch(args.Parameter?.ToString());
        }

        private void OnCategorySuggestionTapped(object sender, EventArgs e)
        {
            var args = e as TappedEventArgs;
            if (args != null)
            {
                var category = args.Parameter as Category;
                if (!StringHelper.IsEmpty(category.Url))
                    Utils.NavigationService.ExecuteDeeplink(new Uri(category.Url));
                Utils.NavigationService.PopModal(false);
                AnaltyticsService.LogEvent("Search", "Category Suggestion", category.Name);
                AnaltyticsService.LogEvent("search", new Dictionary<string, string>
                {
                    { "category_suggestion", category.Name }
                });
            }
        }

        private async void OnProductTapped(object sender, EventArgs e)
        {
            var args = e as TappedEventArgs;
            var product = args.Parameter as ProductInfoViewModel;
            // Tap parameters that are not ProductInfoViewModel are ignored, so nothing is
            // navigated or logged for them.
            if (product != null)
            {
                await Utils.NavigationService.Push(new ProductDetailPage(product.Id, (UtmInfo)null), true);
                Utils.NavigationService.PopModal(false);
                AnaltyticsService.LogEvent("Search", "Last Seen Product", product.Name);
                AnaltyticsService.LogEvent("search", new Dictionary<string, string>
                {
                    { "last_seen_product", product.Name }
                });
            }
        }

        private async void OnProductInterestTapped(object sender, EventArgs e)
        {
            var args = e as TappedEventArgs;
            var product = args.Parameter as ProductInfoViewModel;
            if (product != null)
            {
                await Utils.NavigationService.Push(new ProductDetailPage(product.Id, (UtmInfo)null), true);
                Utils.NavigationService.PopModal(false);
                AnaltyticsService.LogEvent("Search", "Product Interest", product.Name);
                AnaltyticsService.LogEvent("search", new Dictionary<string, string>
                {
                    { "product_interest", product.Name }
                });
            }
        }

        private async void ExecuteSearch(string keyword)
        {
            // Nothing is saved or navigated for an empty keyword.
            if (StringHelper.IsEmpty(keyword)) return;
            if (!ViewModel.SearchHistory.Contains(keyword))
            {
                // The history is put back in oldest-first order and the new keyword is appended;
                // above five entries the oldest is dropped. For example, [a, b, c, d, e] plus f
                // becomes [b, c, d, e, f]. Only the cache changes here, not SearchHistory.
                var history = ViewModel.SearchHistory.Reverse().ToList();
                history.Add(keyword);
                if (history.Count > 5) history.RemoveAt(0);
                // A keyword already in the history is not saved again, so its position stays the
                // same.
                CacheProvider.Save(history, "search_history", "Default");
            }
            await Utils.NavigationService.Push(new SearchResultPage(keyword), true);
            Utils.NavigationService.PopModal(false);
            AnaltyticsService.LogEvent("Search", "Keyword", keyword);
            AnaltyticsService.LogEvent("search", new Dictionary<string, string>
            {
                { "search_term", keyword }
            });
        }

        private void OnUpdateProductInterestClicked(object sender, EventArgs e)
        {
            // Refreshing the product interest list is left to the view model.
            ViewModel.UpdateProductsInterest();
        }
    }
}
