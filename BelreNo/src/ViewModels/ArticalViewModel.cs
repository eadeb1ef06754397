/*
 * Fetches the home display data from ProductService and turns it into two bindable collections,
 * one of banner items and one of product sections. GetBanner and GetProducts each make their own
 * HomeDisplay(false) call. Each call replaces the backing field with a new collection instead of
 * updating the previous one, so callers must bind to the returned instance.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BelreNo.Helpers;

namespace BelreNo.ViewModels
{
    public class ArticalViewModel : BaseVModel
    {
        private ObservableCollection<ProductViewModel> _bannerList { get; set; }
        private ObservableCollection<object> _productList { get; set; }
        public ProductCategoryEnum CategoryEnum { get; set; }

        public ArticalViewModel()
        {
            CategoryEnum = ProductCategoryEnum.ProductDetail;
        }

        public async Task<ObservableCollection<ProductViewModel>> GetBanner()
        {
            var response = await ProductService.HomeDisplay(false);

            // A null response still yields a new, empty collection rather than null.
            _bannerList = new ObservableCollection<ProductViewModel>();

            if (response != null)
            {
                // Every banner is wrapped with the Home category, whatever CategoryEnum holds.
                foreach (var item in response.BannerList.Select(x => new ProductViewModel(x, ProductCategoryEnum.Home)).ToList())
                    _bannerList.Add(item);
            }

            return _bannerList;
        }

        public async Task<ObservableCollection<object>> GetProducts()
        {
            var response = await ProductService.HomeDisplay(false);
            _productList = new ObservableCollection<object>();

            if (response != null)
            {
                try
                {
                    // Sections without products are dropped. The whole list is built before
                    // anything is added, so an exception here leaves _productList empty. One such
                    // case is an IsCard with no value.
                    var product = response.DetailList.Where(x => x.ProductList.Any())
                        .Select(x => new ProductContentPageViewModel(x, ProductCategoryEnum.Home, "", false)
                        {
							IsCard = x.IsCard.Value,
                            IsFromHome = true
                        }).ToList();

                    if (product.Any())
                        foreach (var item in product)
                            _productList.Add(item);
                }
                catch (Exception e)
                {
                    DebugHelper.WriteLine("HomePage LoadMore() ===> " + e.Message + "\n" + e.StackTrace, true);
                }
            }

            return _productList;
        }
    }
}
