/*
 * Builds the search page in code: a search bar on top, and below it a scrolling start view that is
 * overlaid, since it is added later in the same row, by suggestions shown only while SearchText is
 * non-empty.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Pages.Product.Views;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace BelreNo.Pages.Product
{
    public partial class SearchPage : BaseContentPage
    {
        Views.CategoryMenuView categoryView;
        Grid layoutSearchBar;
        SearchEntry entrySearch;

        void InitializeComponent()
        {
            SetValue(BaseContentPage.HasNavigationProperty, false);
            BindingContext = new SearchViewModel();

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Start content: last seen, search history, interesting products, categories
            var startLayout = new StackLayout
            {
                Spacing = 40,
                Padding = new Thickness(0, 20),
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var lastSeenLayout = new StackLayout { Padding = new Thickness(20, 0) };
            lastSeenLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("LastSeenProducts", converter: Resource<IValueConverter>("ListIsNotNullOrEmptyConverter")));

            var lastSeenLabel = new BaseLabel
            {
                FontFamily = Resource<string>("FontBold"),
                FontSize = 18,
                Margin = new Thickness(0, 10)
            };
            lastSeenLabel.SetBinding(Label.TextProperty, Translate("LastSeen"));
            lastSeenLayout.Children.Add(lastSeenLabel);

            var lastSeenItems = new StackLayout
            {
                Spacing = 5,
                Orientation = StackOrientation.Horizontal
            };
            lastSeenItems.SetBinding(BindableLayout.ItemsSourceProperty, "LastSeenProducts");
            BindableLayout.SetItemTemplate(lastSeenItems, new DataTemplate(CreateProductItem));

            var lastSeenScroll = new BaseScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = lastSeenItems
            };
            lastSeenScroll.SetValue(BaseScrollView.IsBouncesProperty, false);
            lastSeenLayout.Children.Add(lastSeenScroll);
            startLayout.Children.Add(lastSeenLayout);

            var searchHistoryLayout = new StackLayout
            {
                Spacing = 25,
                Padding = new Thickness(20, 0)
            };
            searchHistoryLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("SearchHistory", converter: Resource<IValueConverter>("ListIsNotNullOrEmptyConverter")));

            var searchHistoryHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            var lastSearchLabel = new BaseLabel
            {
                FontFamily = Resource<string>("FontBold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            lastSearchLabel.SetBinding(Label.TextProperty, Translate("LastSearch"));
            searchHistoryHeader.Children.Add(lastSearchLabel);

            var deleteAllLabel = new BaseLabel
            {
                TextColor = Resource<Color>("ColorOrange"),
                FontFamily = Resource<string>("FontBold"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            deleteAllLabel.SetBinding(Label.TextProperty, Translate("DeleteAll"));
            deleteAllLabel.Clicked += OnClearSearchHistoryClicked;
            searchHistoryHeader.Children.Add(deleteAllLabel);
            searchHistoryLayout.Children.Add(searchHistoryHeader);

            var searchHistoryItems = new StackLayout { Spacing = 0 };
            searchHistoryItems.SetBinding(BindableLayout.ItemsSourceProperty, "SearchHistory");
            BindableLayout.SetItemTemplate(searchHistoryItems, new DataTemplate(CreateSearchHistoryItem));
            searchHistoryLayout.Children.Add(searchHistoryItems);
            startLayout.Children.Add(searchHistoryLayout);

            var interestLayout = new StackLayout
            {
                Spacing = 15,
                Padding = new Thickness(20, 0)
            };
            interestLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ProductsInterest", converter: Resource<IValueConverter>("ListIsNotNullOrEmptyConverter")));

            var interestHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            var interestLabel = new BaseLabel
            {
                FontFamily = Resource<string>("FontBold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            interestLabel.SetBinding(Label.TextProperty, Translate("YouMayBeInterested"));
            interestHeader.Children.Add(interestLabel);

            var updateLabel = new BaseLabel
            {
                TextColor = Resource<Color>("ColorOrange"),
                FontFamily = Resource<string>("FontBold"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            updateLabel.SetBinding(Label.TextProperty, Translate("Update"));
            updateLabel.Clicked += OnUpdateProductInterestClicked;
            interestHeader.Children.Add(updateLabel);
            interestLayout.Children.Add(interestHeader);

            var interestItems = new FlexLayout
            {
                JustifyContent = FlexJustify.SpaceBetween,
                Wrap = FlexWrap.Wrap
            };
            interestItems.SetBinding(BindableLayout.ItemsSourceProperty, "ProductsInterest");
            BindableLayout.SetItemTemplate(interestItems, new DataTemplate(CreateProductItem));
            interestLayout.Children.Add(interestItems);
            startLayout.Children.Add(interestLayout);

            categoryView = new Views.CategoryMenuView();
            categoryView.StyleId = "categoryView";
            categoryView.SetValue(Views.CategoryMenuView.UseTitleProperty, true);
            startLayout.Children.Add(categoryView);

            var startScroll = new BaseScrollView { Content = startLayout };
            Grid.SetRow(startScroll, 1);
            startScroll.SetValue(BaseScrollView.IsBouncesProperty, false);
            rootGrid.Children.Add(startScroll);

            // Suggestions shown while a search text is entered
            var suggestionGrid = new Grid();
            suggestionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            suggestionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var categoryItems = new StackLayout
            {
                Spacing = 5,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(categoryItems, 0);
            categoryItems.SetBinding(BindableLayout.ItemsSourceProperty, "Categories");
            BindableLayout.SetItemTemplate(categoryItems, new DataTemplate(LoadCategoryTemplate));
            suggestionGrid.Children.Add(categoryItems);

            var keywordItems = new StackLayout { Spacing = 5 };
            Grid.SetRow(keywordItems, 1);
            keywordItems.SetBinding(BindableLayout.ItemsSourceProperty, "AutoCompleteKeywords");
            BindableLayout.SetItemTemplate(keywordItems, LoadDataTemplate());
            suggestionGrid.Children.Add(keywordItems);

            var loadingView = new LoadingAutoCompleteView();
            Grid.SetRow(loadingView, 0);
            Grid.SetRowSpan(loadingView, 2);
            loadingView.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            suggestionGrid.Children.Add(loadingView);

            var suggestionScroll = new BaseScrollView
            {
                BackgroundColor = Color.White,
                Content = suggestionGrid
            };
            Grid.SetRow(suggestionScroll, 1);
            suggestionScroll.SetBinding(VisualElement.IsVisibleProperty, new Binding("SearchText", converter: Resource<IValueConverter>("IsNotNullOrEmptyConverter")));
            rootGrid.Children.Add(suggestionScroll);

            // Search bar
            layoutSearchBar = new Grid { ColumnSpacing = 15 };
            layoutSearchBar.StyleId = "layoutSearchBar";
            SafeAreaEffect.SetSafeArea(layoutSearchBar, new SafeArea(false, true, false, false));
            layoutSearchBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            layoutSearchBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layoutSearchBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            entrySearch = new SearchEntry { BackgroundColor = Color.FromRgb(238, 238, 238) };
            entrySearch.StyleId = "entrySearch";
            Grid.SetColumn(entrySearch, 0);
            entrySearch.SetBinding(SearchEntry.TextProperty, "SearchText");
            entrySearch.Completed += OnSearchCompleted;
            layoutSearchBar.Children.Add(entrySearch);

            var cancelLabel = new BaseLabel
            {
                TextColor = Color.FromRgb(255, 58, 0),
                FontFamily = Resource<string>("FontBold"),
                BackgroundColor = Color.White,
                WidthRequest = 60,
                HeightRequest = 35,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(cancelLabel, 1);
            cancelLabel.SetBinding(Label.TextProperty, Translate("Cancel"));
            cancelLabel.Clicked += CancelClicked;
            layoutSearchBar.Children.Add(cancelLabel);

            var searchBarContainer = new PancakeView
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(15, 7),
                Shadow = new DropShadow
                {
                    Color = Color.Black,
                    Offset = new Point(0, -2),
                    BlurRadius = 4,
                    Opacity = 0.4f
                },
                Content = layoutSearchBar
            };
            Grid.SetRow(searchBarContainer, 0);
            rootGrid.Children.Add(searchBarContainer);

            SetValue(BaseContentPage.ViewProperty, rootGrid);
        }

        /// <summary>
        /// Casts the app-level resource to T, so a stored value of another type throws.
        /// </summary>
        static T Resource<T>(string key) => (T)Application.Current.Resources[key];

        /// <summary>
        /// Binds one-way to the manager's indexer, so labels pick up its text for that key.
        /// </summary>
        static BindingBase Translate(string key) =>
            new Binding($"[{key}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);
    }
}
