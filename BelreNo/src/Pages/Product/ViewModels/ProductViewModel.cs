/*
 * Backs a product listing screen. LoadSubcategories fetches the subcategory tabs for a category
 * and stores the category ids. LoadProductsBySubcategoryId then pages product cards for one
 * subcategory into Products and tags each card with those stored ids. Both loads share the IsBusy
 * flag, so a call made while another request is pending is dropped. LoadSubcategories must run
 * first, because the product cards read the category ids it stores.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.ViewModels
{
    public class ProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Next page to fetch, starting at 1; each non-empty product page increments it.
        /// </summary>
        private int page = 1;
        public int Page
        {
            get { return page; }
            set { SetProperty(ref page, value); }
        }

        /// <summary>
        /// Stored as strings by LoadSubcategories so that each product card can carry them;
        /// mainCategoryId stays null when none was given.
        /// </summary>
        string categoryId;
        string mainCategoryId;

        private int selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set {  SetProperty(ref selectedTabIndex, value); }
        }

        List<SubcategoryName> subcategories;
        public List<SubcategoryName> Subcategories
        {
            get { return subcategories; }
            set { SetProperty(ref subcategories, value); }
        }

        ObservableRangeCollection<ProductInfoViewModel> products;
        public ObservableRangeCollection<ProductInfoViewModel> Products
        {
            get { return products; }
            set { SetProperty(ref products, value); }
        }

        /// <summary>
        /// Async void, so callers can't await it; completion shows only through IsBusy and the
        /// change to Subcategories. A null result means no response, and a snackbar then offers a
        /// retry with the same ids. A response with Status false or no data leaves Subcategories
        /// unchanged.
        /// </summary>
        internal async void LoadSubcategories(long categoryId, long? mainCategoryId = null)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            this.categoryId = categoryId.ToString();
            this.mainCategoryId = mainCategoryId?.ToString();

            try
            {
                var result = await Services.API.ProductService.GetSubcategories(categoryId, mainCategoryId, "Product");
                if (result != null)
                {
                    if (result.Status && result.Data?.Any() == true)
                    {
                        IsBusy = false;
                        Subcategories = result.Data;
                    }
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        LoadSubcategories(categoryId, mainCategoryId);
                    });
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadSubcategories));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Appends one page of products rather than replacing the list, so repeated calls build an
        /// endless-scroll list. An empty page sets CanLoadMore false to stop further paging, and a
        /// null result offers a snackbar retry with the same page argument.
        /// </summary>
        internal async void LoadProductsBySubcategoryId(long subcategoryId, string subcategoryName, int page = 1)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var result = await Services.API.ProductService.GetProductsBySubcategoryId(subcategoryId, page, true, "Product");

                if (result != null)
                {
                    if (result.Products?.Any() == true)
                    {
                        // Card width in device-independent units is half the screen minus 100. For
                        // a 1080-pixel-wide screen at density 2.625: 1080 / 2.625 ≈ 411.4, halved
                        // ≈ 205.7, minus 100 ≈ 105.7.
                        var cardWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
                        cardWidth = cardWidth / 2 - 100;
                        // AddRange with the Add action raises a single collection-changed
                        // notification for the whole batch rather than one per card.
                        Products.AddRange(new ObservableRangeCollection<ProductInfoViewModel>
                        (
                            result.Products.Select(x => new ProductInfoViewModel(x, categoryId)
                            {
                                MainCategoryId = mainCategoryId,
                                SubcategoryId = subcategoryId.ToString(),
                                SubcategoryName = subcategoryName,
                                CardWidth = cardWidth
                            }).ToList()
                        ),
                        NotifyCollectionChangedAction.Add);

                        CanLoadMore = true;
                        Page++;
                    }
                    else
                        CanLoadMore = false;
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        LoadProductsBySubcategoryId(subcategoryId, subcategoryName, page);
                    });
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadProductsBySubcategoryId));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
