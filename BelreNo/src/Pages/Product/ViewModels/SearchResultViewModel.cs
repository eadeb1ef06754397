/*
 * Backs a product search screen. LoadData queries the search service and fills one of two things:
 * Subcategories, with one SearchSubcategoryViewModel per result group, or a no-results message
 * plus recommended products. LoadCategories filters the category menu by SearchText. IsLoading
 * acts as a re-entry guard shared by LoadData and its own retry callback.
 * SearchSubcategoryViewModel wraps one result group and projects its products with the group's id
 * and display name attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;

namespace BelreNo.Pages.Product.ViewModels
{
    public class SearchResultViewModel : BaseViewModel
    {
        private int page;
        
        private string searchText;
        public string SearchText
        {
            get => searchText;
            set => SetProperty(ref searchText, value);
        }
        
        private string noProductMessage;
        public string NoProductMessage
        {
            get => noProductMessage;
            set => SetProperty(ref noProductMessage, value);
        }

        private List<Category> categories;
        public List<Category> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value);
        }

        private List<SearchSubcategoryViewModel> subcategories;
        public List<SearchSubcategoryViewModel> Subcategories
        {
            get => subcategories;
            set => SetProperty(ref subcategories, value);
        }

        private List<ProductInfoViewModel> recommendationProducts;
        public List<ProductInfoViewModel> RecommendationProducts
        {
            get => recommendationProducts;
            set => SetProperty(ref recommendationProducts, value);
        }
        
        private List<string> tags;
        public List<string> Tags
        {
            get => tags;
            set => SetProperty(ref tags, value);
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it; progress shows only through
        /// IsLoading and the bound properties.
        /// </summary>
        internal async void LoadData(
            string keyword, 
            long? minPrice = null, 
            long? maxPrice = null, 
            int selectedFilterOption = default, 
            string tags = null)
        {
            // A call made while a search is running is dropped, not queued, so the snackbar retry
            // runs only once the earlier call has cleared IsLoading.
            if (IsLoading)
                return;

            IsLoading = true;
            // Clearing the three result properties first keeps results of an earlier search from
            // showing beside the new ones.
            Subcategories = null;
            NoProductMessage = null;
            RecommendationProducts = null;

            try
            {
                // selectedFilterOption is cast straight to SortType, so the default 0 maps to
                // whichever SortType member has value 0.
                var res = await ProductSearchService.SearchHomeProducts(keyword, page, minPrice, maxPrice, tags, (SortType)selectedFilterOption);
                
                if (res != null)
                {
                    // A response counts as a hit only when Status is true and Results has at least
                    // one entry; a null Data or Results falls to the recommendation branch.
                    if (res.Status && res.Data?.Results?.Any() == true)
                    {
                        Subcategories = res.Data.Results.Select(x => new SearchSubcategoryViewModel(x)).ToList();
                    }
                    else
                    {
                        var recommendationResult = await ProductSearchService.GetProductRecommendation();
                        // The message is formatted with the SearchText property, not the keyword
                        // argument, so it shows whatever the page has put there.
                        NoProductMessage = string.Format(TextResources.UnfortunatelyNoSearchResultsWereFound, SearchText);
                        // Recommendations stay null when that call returns null or an empty list,
                        // leaving only the message.
                        if (recommendationResult?.Data?.Any() == true)
                        {
                            RecommendationProducts = recommendationResult.Data.Select(x => new ProductInfoViewModel(x)).ToList();
                        }
                    }
                }
                else
                {
                    // A null response is treated as a connection failure; the Try again action
                    // repeats the call with the same arguments.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, 
                        () => LoadData(keyword, minPrice, maxPrice, selectedFilterOption, tags));
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadData));
            }
            finally
            {
                // Reset in finally so a thrown exception does not leave the guard set and block
                // every later search.
                IsLoading = false;
            }
        }

        internal async void LoadCategories()
        {
            // No request is made for empty search text, and Categories keeps its earlier value.
            if (StringHelper.IsEmpty(SearchText))
                return;

            var result = await Services.API.ProductService.GetCategoryMenu(true, true);
            if (result?.Status == true)
            {
                // Matching is case-insensitive substring containment, e.g. search text "Shoe"
                // becomes "shoe", which keeps a category named "Running shoes".
                Categories = result.Data
                    .Where(x => x.Name.ToLower().Contains(SearchText.ToLower()))
                    .ToList();
            }
        }
    }

    public class SearchSubcategoryViewModel : BaseViewModel
    {
        private readonly SearchSubcategory subcategory;
        
        public long Id => subcategory.Id;
        public string CategoryId => subcategory.CategoryId;

        /// <summary>
        /// Evaluated on each read, so the name follows the current language setting; Language.ID
        /// selects NameId, any other language NameEn.
        /// </summary>
        public string Name => AppPreferences.GetLanguage() == Language.ID 
            ? subcategory.NameId 
            : subcategory.NameEn;

        /// <summary>
        /// Builds a new list of new view models on every access, and is null when the wrapped group
        /// has no product list.
        /// </summary>
        public List<ProductInfoViewModel> Products => subcategory.Products?
            .Select(x => new ProductInfoViewModel(x)
            {
                SubcategoryId = Id.ToString(),
                SubcategoryName = Name
            }).ToList();
            
        public SearchSubcategoryViewModel(SearchSubcategory subcategory)
        {
            this.subcategory = subcategory;
        }
    }
}
