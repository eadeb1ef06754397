/*
 * Runs a keyword search within one subcategory, with optional price range, tag and sort filters,
 * and shows the results as pages of product cards. Load starts a fresh search from page 0 and
 * clears the previous results, paging state and no-results message. LoadMore then fetches the
 * following page with the arguments it is given and appends it, so callers should pass it the same
 * filters Load used. The two methods guard with different flags, IsLoading and IsBusy, and
 * LoadMore also stops once canLoadMore is false.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.Contracts;
using System.Linq;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BelreNo.Pages.Product.ViewModels
{
    public class SearchResultMoreViewModel : BaseViewModel
    {
        /// <summary>
        /// Last page loaded successfully; Load resets it to 0 and LoadMore advances it only after a
        /// non-empty page arrives.
        /// </summary>
        private int page;
        /// <summary>
        /// Cleared when a LoadMore response is empty or unsuccessful; once cleared, only Load sets
        /// it back to true.
        /// </summary>
        private bool canLoadMore = true;
        private string noProductMessage;
        public string NoProductMessage
        {
            get { return noProductMessage; }
            set { SetProperty(ref noProductMessage, value); }
        }

        private List<string> tags;
        public List<string> Tags
        {
            get { return tags; }
            set { SetProperty(ref tags, value); }
        }

        ObservableRangeCollection<ProductInfoViewModel> products;
        public ObservableRangeCollection<ProductInfoViewModel> Products
        {
            get { return products; }
            set { SetProperty(ref products, value); }
        }

        /// <summary>
        /// selectedFilterOption is cast straight to SortType, so it must match that enum's
        /// numbering. A null result returns silently, leaving Products null and no message. Status
        /// false, missing data or an empty result list all show the no-results message formatted
        /// with the keyword.
        /// </summary>
        internal async void Load(SearchSubcategoryViewModel subcategory, string keyword, long? minPrice = null, long? maxPrice = null, int selectedFilterOption = 0, string tags = null)
        {
            if (IsLoading)
                return;

            IsLoading = true;

            page = 0;
            canLoadMore = true;
            // Clearing before the request makes the view drop the old results while the new search
            // runs.
            Products = null;
            NoProductMessage = null;

            try
            {
                var result = await ProductSearchService.SearchProductsBySubcategoryId(subcategory.Id, keyword, page, minPrice, maxPrice, tags, (SortType)selectedFilterOption);

                if (result == null)
                    return;

                if (result.Status == false || result.Data == null)
                {
                    NoProductMessage = string.Format(TextResources.UnfortunatelyNoSearchResultsWereFound, keyword);
                    return;
                }

                if (result?.Data?.Results?.Any() == true)
                {
                    Products = new ObservableRangeCollection<ProductInfoViewModel>(result.Data.Results.Select(x => new ProductInfoViewModel(x) { SubcategoryId = subcategory.Id.ToString(), SubcategoryName = subcategory.Name }).ToList());
                }
                else
                {
                    NoProductMessage = string.Format(TextResources.UnfortunatelyNoSearchResultsWereFound, keyword);
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(Load));
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Requests page + 1 and commits that number only when results arrive. A null response or
        /// an exception therefore leaves page and canLoadMore unchanged, and the next call retries
        /// the same page. For example, with page 2 loaded a call asks for 3, and an empty reply
        /// stops paging at 2.
        /// </summary>
        internal async void LoadMore(SearchSubcategoryViewModel subcategory, string keyword, long? minPrice = null, long? maxPrice = null, int selectedFilterOption = 0, string tags = null)
        {
            if (!canLoadMore)
                return;

            if (IsBusy)
                return;

            IsBusy = true;

            int nextPage = page + 1;

            try
            {
                var result = await ProductSearchService.SearchProductsBySubcategoryId(subcategory.Id, keyword, nextPage, minPrice, maxPrice, tags, (SortType)selectedFilterOption);

                if (result != null)
                {
                    if (result.Status && result.Data != null)
                    {
                        if (result?.Data?.Results?.Any() == true)
                        {
                            Products.AddRange(new ObservableRangeCollection<ProductInfoViewModel>
                            (
                                result.Data.Results.Select(x => new ProductInfoViewModel(x)
                                {
                                    SubcategoryId = subcategory.Id.ToString(),
                                    SubcategoryName = subcategory.Name
                                }).ToList()
                             ), NotifyCollectionChangedAction.Add);

                            page = nextPage;
                            canLoadMore = true;
                        }
                        else
                            canLoadMore = false;
                    }
                    else
                        canLoadMore = false;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadMore));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
