/*
 * Shows the products found for a keyword within one subcategory and lets the user refine, page
 * through and re-layout them. Every load goes through the view model taken from BindingContext,
 * passing the stored subcategory and keyword together with the filter view's current price range,
 * position and selected chips. The filter view is the one source of filter state: saving it,
 * closing a tag and scrolling near the end all read it again. Switching layout fades the product
 * layout out, swaps the item template, then fades it back in once the template change is reported.
 */
using System;
using System.Linq;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Pages.Product.Views;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchResultMorePage : BaseContentPage
    {
        readonly SearchSubcategoryViewModel subcategory;
        readonly string keyword;
        /// <summary>
        /// False means grid, true means list; it starts as grid to match the template set in the
        /// constructor.
        /// </summary>
        bool isList;

        SearchResultMoreViewModel ViewModel => BindingContext as SearchResultMoreViewModel;

        Xamarin.Forms.DataTemplate productDataTemplate;
        public Xamarin.Forms.DataTemplate ProductDataTemplate
        {
            get => productDataTemplate;
            set
            {
                productDataTemplate = value;
                OnPropertyChanged(nameof(ProductDataTemplate));
            }
        }

        public SearchResultMorePage(SearchSubcategoryViewModel subcategory, string keyword)
        {
            // Must run first, because the controls used below are created here.
            InitializeComponent();

            this.subcategory = subcategory;
            this.keyword = keyword;

            entrySearch.Text = keyword;
            entrySearch.Placeholder = AppPreferences.GetSearchPlaceholder() ?? "Cari paket di welratra+";

            ProductDataTemplate = (DataTemplate) Resources["productsGridTemplate"];

            // The first load has no price bounds, position 0 and no tags; BindingContext must
            // already hold the view model.
            ViewModel.Load(subcategory, keyword, null, null, 0, null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Search Result More", nameof(SearchResultMorePage));
        }

        async void OnLayoutChangeClicked(object sender, EventArgs e)
        {
            isList = !isList;

            // The fade back in happens in OnLayoutProductPropertyChanged, not here.
            await layoutProduct.FadeTo(0, 250);

            (sender as BaseImage).Source = isList ? "ic_grid" : "ic_list";

            ProductDataTemplate = isList ? (DataTemplate) Resources["productsListTemplate"] : (DataTemplate) Resources["productsGridTemplate"];
        }

        void OnLayoutProductPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The opacity check limits the fade-in to template changes that follow a fade-out.
            if (e.PropertyName == "ItemTemplate" && layoutProduct.Opacity == 0)
            {
                Logger.Send(layoutProduct.Height.ToString(), "");
                layoutProduct.FadeTo(1, 250);
            }
        }

        void OnSearchClicked(object sender, System.EventArgs e)
        {
            Utils.NavigationService.PushModal(new SearchPage(keyword, true), false);
        }

        void OnFilterSaved(object sender, EventArgs e)
        {
            if (sender is SearchFilterView filterView)
            {
                // A null chip string leaves Tags null.
                ViewModel.Tags = filterView.GetSelectedChips()?.Split(',')?.ToList();
                ViewModel.Load(subcategory, keyword, (long) filterView.MinimumPrice, (long) filterView.MaximumPrice, filterView.Position, filterView.GetSelectedChips());
            }
        }

        void OnTagClose(object sender, EventArgs e)
        {
            if (sender is ChipView chip)
            {
                // Drops every tag equal to the chip's text, then deselects the matching chips so
                // the reload below agrees with the tag row.
                ViewModel.Tags = ViewModel.Tags.Where(x => x != chip.Text).ToList();

                foreach (var item in filterView.Chips)
                {
                    if (item.Name == chip.Text)
                    {
                        item.IsSelected = false;
                    }
                }

                ViewModel.Load(subcategory, keyword, (long) filterView.MinimumPrice, (long) filterView.MaximumPrice, filterView.Position, filterView.GetSelectedChips());
            }
        }

        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            if (sender is BaseScrollView scrollView)
            {
                // Loads more past 80% of the content: with height 400 and content 1000, scrolling
                // to 450 gives 850 > 800.
                if (e.ScrollY + scrollView.Height > scrollView.ContentSize.Height * 0.8)
                {
                    ViewModel.LoadMore(subcategory, keyword, (long) filterView.MinimumPrice, (long) filterView.MaximumPrice, filterView.Position, filterView.GetSelectedChips());
                }
            }
        }

        void OnFilterViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(filterView.HeaderHeight))
            {
                // Bottom padding follows the filter header's height each time it changes.
                scrollView.Padding = new Thickness(0, 0, 0, filterView.HeaderHeight);
            }
        }
    }
}
