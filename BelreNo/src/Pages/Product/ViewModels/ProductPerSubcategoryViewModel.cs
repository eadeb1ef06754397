/*
 * Loads a list of product view models into Products for one page, from one of three sources: a
 * subcategory's products, home-screen banners, or recommended products. The two paged loaders work
 * the same way. Page 1 replaces Products under IsLoading. Later pages append under IsBusy. Page
 * and CanLoadMore record progress for the next request. A call that returns no result shows a
 * snackbar whose action reruns the same call with the same arguments.
 */
using BelreNo.Models;
using BelreNo.Models.Product;
using BelreNo.Services.API;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.ViewModels
{
    public class ProductPerSubcategoryViewModel : BaseViewModel
    {
        string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private ItemsLayout selectedItemsLayout;
        public ItemsLayout SelectedItemsLayout
        {
            get { return selectedItemsLayout; }
            set { SetProperty(ref selectedItemsLayout, value); }
        }

        private DataTemplate selectedItemTemplate;
        public DataTemplate SelectedItemTemplate
        {
            get { return selectedItemTemplate; }
            set { SetProperty(ref selectedItemTemplate, value); }
        }

        ObservableRangeCollection<ProductInfoViewModel> products;
        public ObservableRangeCollection<ProductInfoViewModel> Products
        {
            get { return products; }
            set { SetProperty(ref products, value); }
        }

        /// <summary>
        /// Last page that loaded successfully. It changes only after a non-empty page arrives, so
        /// asking for Page + 1 after an empty or failed response requests that same next page
        /// again.
        /// </summary>
        public int Page { get; set; } = 1;

        /// <summary>
        /// Fetches one page of a subcategory's products. Page 1 and later pages use different guard
        /// flags, so a first load and a load-more can overlap but two of the same kind cannot.
        /// Example: with page 2 shown, page 3 returning items appends them and sets Page to 3. Page
        /// 3 returning none sets CanLoadMore to false and leaves Page at 2.
        /// </summary>
        internal async void LoadProductBySubcategoryId(long id, int page = 1)
        {
            if (page == 1)
            {
                if (IsLoading)
                    return;

                IsLoading = true;
            }
            else
            {
                if (IsBusy)
                    return;
                IsBusy = true;
            }

            try
            {
                var result = await Services.API.ProductService.GetProductsBySubcategoryId(id, page, false, "Default");
                if (result != null)
                {
                    // A null or empty product list ends paging. A null result, handled below, is
                    // treated as a connection failure instead.
                    if (result.Products?.Any() == true)
                    {
                        var collection = result.Products.Select(x => new ProductInfoViewModel(x)).ToList();
                        // Page 1 replaces the whole collection, so a reload discards old items.
                        // Later pages append to the existing collection, which must already exist
                        // from an earlier page-1 load.
                        if (page == 1)
                            Products = new ObservableRangeCollection<ProductInfoViewModel>(collection);
                        else
                            Products.AddRange(collection, NotifyCollectionChangedAction.Add);
                        Page = page;
                        CanLoadMore = true;
                    }
                    else
                        CanLoadMore = false;
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        // The retry reuses the same id and page, so a failed load-more retries
                        // that page rather than restarting.
                        LoadProductBySubcategoryId(id, page);
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadProductBySubcategoryId));
            }
            finally
            {
                // Clears only the flag set at entry. The early returns above happen before the
                // try, so they never clear a flag held by another call.
                if (page == 1)
                    IsLoading = false;
                else
                    IsBusy = false;
            }
        }

        /// <summary>
        /// Uses the same paging and flag scheme as the subcategory loader, but builds items from
        /// home-screen banners.
        /// </summary>
        internal async void LoadProductsBanner(int page = 1)
        {
            if (page == 1)
            {
                if (IsLoading)
                    return;

                IsLoading = true;
            }
            else
            {
                if (IsBusy)
                    return;
                IsBusy = true;
            }

            try
            {
                var result = await Services.API.ProductService.GetHomescreenBanner(page);
                if (result != null)
                {
                    if (result.Banners?.Any() == true)
                    {
                        var collection = result.Banners.Select(x => new ProductInfoViewModel(x)).ToList();
                        if (page == 1)
                            Products = new ObservableRangeCollection<ProductInfoViewModel>(collection);
                        else
                            Products.AddRange(collection, NotifyCollectionChangedAction.Add);
                        Page = page;
                        CanLoadMore = true;
                    }
                    else
                        CanLoadMore = false;
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        LoadProductsBanner(page);
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadProductsBanner));
            }
            finally
            {
                if (page == 1)
                    IsLoading = false;
                else
                    IsBusy = false;
            }
        }

        /// <summary>
        /// Loads recommended products in a single unpaged call, guarded only by IsLoading. Page and
        /// CanLoadMore are left untouched.
        /// </summary>
        internal async void LoadRecommendedForYouProducts()
        {
            if (IsLoading)
                return;

            IsLoading = true;

            try
            {
                var result = await RecommendedForYouService.GetRecommendedProducts(0, true, false);

                if (result != null)
                {
                    if (result.Products?.Any() == true)
                    {
                        Title = TextResources.RecommendedForYou;

                        // Items come from a SubcategoryViewModel built around the result and
                        // marked with isRfu, rather than from wrapping each product directly as
                        // the other loaders do.
                        var subcategory = new SubcategoryViewModel(new Subcategory()
                        {
                            Id = -99,
                            Name = TextResources.RecommendedForYou,
                            Products = result.Products
                        },
                        isRfu: true);
                        Products = new ObservableRangeCollection<ProductInfoViewModel>(subcategory.Products);
                    }
                    else
                    {
                        // An empty list shows the service's own message, still with a retry
                        // action.
                        Messenger.SendSnackBar(result.Message, TextResources.TryAgain, () => LoadRecommendedForYouProducts());
                    }
                }
                else
                {
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, () =>
                    {
                        LoadRecommendedForYouProducts();
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadRecommendedForYouProducts));
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
