/*
 * Backs a product detail screen. The main product is loaded either by id from the product service
 * or from an existing view model. Add-on and upsell lists are loaded separately and take the main
 * product's category and subcategory. Each product shown is recorded in a cached recently-viewed
 * list of at most six entries. LoadAddOnProducts and LoadUpsellProducts read the product field
 * when their results arrive, so they use whichever product is loaded at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using Xamarin.Essentials;

namespace BelreNo.Pages.Product.ViewModels
{
    public class ProductDetailViewModel : BaseViewModel
    {
        private ProductInfoViewModel product;
        public ProductInfoViewModel Product
        {
            get { return product; }
            set { SetProperty(ref product, value); }
        }

        private List<ProductInfoViewModel> addOnProducts;
        public List<ProductInfoViewModel> AddOnProducts
        {
            get { return addOnProducts; }
            set { SetProperty(ref addOnProducts, value); }
        }

        private List<ProductInfoViewModel> upsellProducts;
        public List<ProductInfoViewModel> UpsellProducts
        {
            get { return upsellProducts; }
            set { SetProperty(ref upsellProducts, value); }
        }

        /// <summary>
        /// Display width in device-independent units, minus 40, scaled by 0.3781. A screen 360
        /// units wide gives (360 − 40) × 0.3781 ≈ 121.
        /// </summary>
        public double BannerHeight => ((DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density) - 40) * 0.3781;


        /// <summary>
        /// Copied onto the view model that LoadProduct(string) creates, so it must be set before
        /// that call to take effect.
        /// </summary>
        public UtmInfo Utm;


        public ProductDetailViewModel()
        {
        }



        internal async void LoadProduct(string id)
        {
            // Guarded by IsLoading rather than IsBusy.
            if (IsLoading) return;
            IsLoading = true;

            try
            {
                var result = await Services.API.ProductService.GetProductById(id);
                if (result == null)
                {
                    // A null result means no response, and the snackbar retry calls this method
                    // again with the same id.
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () => LoadProduct(id));
                }
                else
                {
                    if (result.Product == null)
                    {
                        // A response without a product shows the server message as a toast and
                        // leaves Product unchanged.
                        Messenger.SendToast(result.Message);
                    }
                    else
                    {
                        Product = new ProductInfoViewModel(result.Product)
                        {
                            Utm = Utm
                        };

                        UpdateLastSeenProduct();
                    }
                }
            }
            catch (Exception e)
            {
                // The product id goes into the log parameters so the failing product can be
                // identified.
                var param = new Logger.ParamArgs { { "Class", nameof(ProductDetailViewModel) }, { "Method", nameof(LoadProduct) }, { "Product Id", id } };
                Logger.SendExecption(e, nameof(LoadProduct), true, param);
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal void LoadProduct(ProductInfoViewModel product)
        {
            Product = product;
            // ProductAddOn is cleared on the passed instance itself, so the caller's view model
            // changes too.
            Product.ProductAddOn = null;
            UpdateLastSeenProduct();

            Services.API.ProductService.GetProductById(product.Id);
        }

        internal async void LoadAddOnProducts(string id)
        {
            try
            {
                var result = await Services.API.ProductService.GetAddOnProductById(id);
                // A null or empty result leaves AddOnProducts as it was.
                if (result != null && result.Any())
                {
                    // Each add-on takes the main product's category, subcategory id and name,
                    // which become null if product is null.
                    var products = result?.Select(x => new ProductInfoViewModel(x, product?.CategoryId) { SubcategoryId = product?.SubcategoryId?.ToString(), SubcategoryName = product?.SubcategoryName })?.ToList();
                    AddOnProducts = products;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadAddOnProducts));
            }
        }

        internal async void LoadUpsellProducts(string id)
        {
            try
            {
                var result = await Services.API.ProductService.GetUpsellProductById(id);
                // A null or empty result leaves UpsellProducts as it was.
                if (result != null && result.Any())
                {
                    var products = result?.Select(x => new ProductInfoViewModel(x, product?.CategoryId) { SubcategoryId = product?.SubcategoryId?.ToString(), SubcategoryName = product?.SubcategoryName })?.ToList();
                    UpsellProducts = products;
                }
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(LoadUpsellProducts));
            }
        }

        private void UpdateLastSeenProduct()
        {
            try
            {
                if (Product == null) return;

                // A missing cache entry is handled below by starting from an empty list.
                CacheProvider.TryLoad("last_seen_product", out List<Models.Product.ProductInfo> list);

                if (list == null)
                    list = new List<Models.Product.ProductInfo>();

                // A product already in the list is neither moved nor re-added, so the list keeps
                // the order of first viewing.
                if (list.Exists(x => x.Id == product.Id)) return;

                list.Add(product.GetProduct());

                // Caps the list at six by dropping the oldest entry. Adding a seventh product
                // removes index 0, the first one added.
                if (list.Count > 6)
                    list.RemoveAt(0);

                CacheProvider.Save(list, "last_seen_product");
            }
            catch (Exception e)
            {
                Logger.SendExecption(e, nameof(UpdateLastSeenProduct));
            }
        }
    }
}
