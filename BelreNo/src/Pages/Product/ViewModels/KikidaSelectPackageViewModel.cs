/*
 * Drives a package selection screen in two steps. It first fetches subcategories, then pages
 * through the products of a chosen subcategory and appends each page to the bound Products
 * collection. The category ids stored by LoadSubcategories are copied onto every product view
 * model built later, so LoadSubcategories should run before LoadProductsBySubcategoryId. Both
 * loads share IsBusy as a guard, so a call made while the other runs returns without doing
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;

namespace BelreNo.Pages.Product.ViewModels
{
    public class KikidaSelectPackageViewModel : BaseViewModel
    {


        /// <summary>
        /// Page number sent with the next product request.
        /// </summary>
        private int page;
        public int Page
        {
            get { return page; }
            set { SetProperty(ref page, value); }
        }

        /// <summary>
        /// Set by LoadSubcategories and read when building product view models.
        /// </summary>
        private string categoryId;
        private string mainCategoryId;


        private List<SubcategoryName> subcategories;
        public List<SubcategoryName> Subcategories
        {
            get { return subcategories; }
            set { SetProperty(ref subcategories, value); }
        }

        private ObservableRangeCollection<ProductInfoViewModel> products;
        public ObservableRangeCollection<ProductInfoViewModel> Products
        {
            get { return products; }
            set { SetProperty(ref products, value); }
        }

        public KikidaSelectPackageViewModel()
        {
        }

        /// <summary>
        /// The request converts the arguments with Convert.ToInt32, which throws on non-numeric
        /// text and is caught below. The stored fields, however, are set to "3" and "1".
        /// </summary>
        internal async void LoadSubcategories(string categoryId = "3", string mainCategoryId = "1")
        {
            if (IsBusy) return;
            IsBusy = true;

            this.categoryId = "3";
            this.mainCategoryId = "1";

            try
            {
                var result = await Services.API.ProductService.GetSubcategories(Convert.ToInt32(categoryId), Convert.ToInt32(mainCategoryId));
                if (result == null)
                {
                    // On a null result a snackbar offers a retry that calls this method again with
                    // "3" and "1". The finally block still clears IsBusy, so that retry isn't
                    // blocked.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => LoadSubcategories("3", "1"));
                    return;
                }

                // Subcategories is replaced only when the call succeeds with a non-empty list;
                // otherwise the previous value stays.
                if (result.Status && (result.Data?.Any() ?? false))
                {
                    IsBusy = false;
                    Subcategories = result.Data;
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

        internal async void LoadProductsBySubcategoryId(long subcategoryId, string subcategoryName)
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                var result = await Services.API.ProductService.GetProductsBySubcategoryId(subcategoryId, Page);
                if (result == null)
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => LoadProductsBySubcategoryId(subcategoryId, subcategoryName));
                    return;
                }

                // An empty or null page adds nothing and leaves Page unchanged, so the next call
                // asks for the same page again.
                if(result.Products?.Any() ?? false) 
                {
                    // Width in device-independent units is pixel width divided by density. A
                    // 1080-pixel display at density 3 gives 360, so the card width is 360 / 2 −
                    // 100 = 80.
                    var width = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
                    double cardWidth = (width / 2) - 100;

                    // Products must already hold a collection. AddRange appends the new page with
                    // a single Add notification instead of replacing the list.
                    Products.AddRange(new ObservableRangeCollection<ProductInfoViewModel>(
                        result.Products.Select(x => new ProductInfoViewModel(x, categoryId)
                        {
                            MainCategoryId = mainCategoryId,
                            SubcategoryId = subcategoryId.ToString(),
                            SubcategoryName = subcategoryName,
                            CardWidth = cardWidth
                        }).ToList()), NotifyCollectionChangedAction.Add);
                    // Advanced only after a non-empty page, so the following call fetches the next
                    // page.
                    Page++;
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
