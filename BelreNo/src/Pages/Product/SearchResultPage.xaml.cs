/*
 * Shows search results for a keyword and keeps them in step with the filter overlay. The
 * constructor fills the view model that the XAML creates, then starts loading results and
 * categories. Saving filters and removing a tag both reload through LoadData, using the filter
 * view's current price range, position and selected chips. Taps open a new search modally, a
 * subcategory's full list, or a category's deep link.
 */
using System;
using System.Linq;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Pages.Product.Views;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchResultPage : BaseContentPage
    {
        /// <summary>
        /// Null until InitializeComponent runs, because the XAML sets BindingContext to the view
        /// model.
        /// </summary>
        private SearchResultViewModel ViewModel => BindingContext as SearchResultViewModel;

        private DataTemplate productDataTemplate;
        public DataTemplate ProductDataTemplate
        {
            get => productDataTemplate;
            set { productDataTemplate = value; OnPropertyChanged(); }
        }

        public SearchResultPage(string keyword)
        {
            // Must run first, since it creates the view model and the named controls that every
            // later line uses.
            InitializeComponent();
            entrySearch.Placeholder = AppPreferences.GetSearchPlaceholder() ?? TextResources.SearchPackageInWelratra;
            ViewModel.SearchText = keyword;
            // The product FlexLayouts take their item template from this property through a
            // reference binding, so the grid card is set before any results arrive.
            ProductDataTemplate = (DataTemplate)Resources["productsGridTemplate"];
            ViewModel.LoadData(keyword);
            ViewModel.LoadCategories();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AnaltyticsService.TrackScreen("Search Result", nameof(SearchResultPage));
        }

        private void OnSearchClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.PushModal(new SearchPage(ViewModel.SearchText, true));
        }

        private void OnSeeMoreClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new SearchResultMorePage((sender as BaseLabel).CommandParameter as SearchSubcategoryViewModel, ViewModel.SearchText));
        }

        private void OnFilterSaved(object sender, EventArgs e)
        {
            if (sender is SearchFilterView filterView)
            {
                // Tags become the comma-separated chip string split apart, or null when
                // GetSelectedChips returns null. Prices are cast to long, so 99.9 becomes 99.
                ViewModel.Tags = filterView.GetSelectedChips()?.Split(',')?.ToList();
                ViewModel.LoadData(ViewModel.SearchText, (long)filterView.MinimumPrice, (long)filterView.MaximumPrice, filterView.Position, filterView.GetSelectedChips());
            }
        }

        private void OnTagClose(object sender, EventArgs e)
        {
            if (sender is ChipView chip)
            {
                ViewModel.Tags = ViewModel.Tags.Where(x => x != chip.Text).ToList();
                // The matching chip is deselected too, so the reload and any later filter save
                // both leave out the removed tag.
                foreach (var item in filterView.Chips)
                    if (item.Name == chip.Text)
                        item.IsSelected = false;
                ViewModel.LoadData(ViewModel.SearchText, (long)filterView.MinimumPrice, (long)filterView.MaximumPrice, filterView.Position, filterView.GetSelectedChips());
            }
        }

        private void OnFilterViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The filter sits over the bottom of the scroll view, so padding by its header height
            // keeps the last results reachable.
            if (e.PropertyName == nameof(filterView.HeaderHeight))
                scrollView.Padding = new Thickness(0, 0, 0, filterView.HeaderHeight);
        }

        private void OnCategorySuggestionTapped(object sender, EventArgs e)
        {
            if (e is TappedEventArgs t)
            {
                var category = t.Parameter as Category;
                if (!StringHelper.IsEmpty(category.Url))
                    Utils.NavigationService.ExecuteDeeplink(new Uri(category.Url));
            }
        }
    }
}
