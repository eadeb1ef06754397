/*
 * Loads paged product lists for a subcategory screen and arranges them into the rows of
 * ProductList. LoadData fetches from one of three ProductService sources and passes the result to
 * ExecuteResult. ExecuteResult sets the banner from the first page, wraps the products, lays them
 * out with GenerateLayout and advances the page. _onProgress stops loads from overlapping.
 * _loadVersion, raised by Reload, makes responses from superseded loads get dropped. Failures go
 * to ExecuteError. The view triggers further pages by calling LoadData again while CanLoad is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BelreNo.Interfaces;
using BelreNo.Localization;
using BelreNo.Services;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
    public class SubcategoryPageViewModel : NewBasePageViewModel
    {
        private readonly ProductCategoryEnum Category;
        private readonly int? TabId;
        private readonly int IdSubcategory;
        /// <summary>
        /// Makes sure only the first single-product row in the default layout is flagged as the
        /// banner row. Only Reload clears it.
        /// </summary>
        private bool bannerAdded = false;
        /// <summary>
        /// The next page to request, starting at 1. It advances only when a page returns products.
        /// </summary>
        private int _page = 1;
        /// <summary>
        /// Raised by every Reload. A load compares it with the value it captured before awaiting,
        /// so results of older loads are dropped.
        /// </summary>
        private int _loadVersion = 0;
        public bool IsRfu { get; set; }
        public bool CanLoad = false;
        /// <summary>
        /// Row position shared across pages by the default layout. It starts at -1 so that the
        /// first row gets position 0.
        /// </summary>
        private int counterPosition = -1;
        private string _bannerImage;
        private bool _showBanner = false;

        private readonly ActivityLayout _layout = null;

        public string BannerImage
        {
            get => _bannerImage;
            set { _bannerImage = value; OnPropertyChanged("BannerImage"); }
        }
        ProductCategory productSubcategory;
        
        public ICommand BannerCommand => new Command(BannerAction);

        public ObservableCollection<object> ProductList
        {
            get => _productList;
            set => SetValue(ref _productList, value);
        }

        /// <summary>
        /// Half the device screen width; a width of 360 gives 180. It is fetched through
        /// DependencyService on every read.
        /// </summary>
        public double BannerHeight => DependencyService.Get<INativeHelper>().GetDisplayScreenWidth * 0.5;

        public bool ShowBanner
        {
            get => _showBanner;
            set
            {
                _showBanner = value;
                OnPropertyChanged("ShowBanner");
            }
        }

        ObservableCollection<object> _productList = new ObservableCollection<object>();
        

        public SubcategoryPageViewModel(ActivityLayout layout, int idSubcategory, ProductCategoryEnum category = ProductCategoryEnum.Home, int? tabId = null, bool isRfu = false)
        {
            try
            {
                Category = category;
                _layout = layout;
                IdSubcategory = idSubcategory;
                TabId = tabId;
                IsRfu = isRfu;
                LoadData();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Resets paging, the banner flag and the default-layout counter, then clears the list. It
        /// raises the version so a response still in flight is discarded. It clears _onProgress so
        /// the old load cannot block the new one.
        /// </summary>
        public void Reload()
        {
            try
            {
                _layout.LoadingFinish(1000);
                ShowBanner = bannerAdded = false;
                _page = 1;
                counterPosition = -1;
                ProductList?.Clear();
                _loadVersion++;
                _onProgress = false;
                LoadData();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        internal async void LoadData()
        {
            // Captured before any await, so the checks after each request can tell whether Reload
            // ran in the meantime.
            var version = _loadVersion;
            try
            {
                if (_onProgress)
                    return;
                _onProgress = true;
                IsLoadAgain = false;
                IsLoading = true;
                if (IsRfu)
                {
                    // This request takes no page number. Its products are wrapped in a
                    // ProductCategory without Metadata, so the banner stays hidden.
                    RecommendedForYouResponse response = await ProductService.RecommendedAll(false);
                    if (version != _loadVersion)
                        return;
                    if (response?.Status == true)
                        ExecuteResult(new ProductCategory()
                        {
                            ProductList = response.Products
                        });
                    else ExecuteError();
                }
                else if (Category == ProductCategoryEnum.ZenvezaProduct && TabId.HasValue)
                {
                    // The last argument is false on this branch, because Category here is
                    // ZenvezaProduct.
                    var zenvezaCategory = await ProductService.GetMarketZenvezaSubcategory(TabId.Value, IdSubcategory, _page, Category == ProductCategoryEnum.Home);
                    if (version != _loadVersion)
                        return;
                    ExecuteResult(zenvezaCategory);
                }
                else
                {
                    var productCategory =
                        await ProductService.GetMarketSubcategory(IdSubcategory, _page,
                            Category == ProductCategoryEnum.Home);
                    if (version != _loadVersion)
                        return;
                    ExecuteResult(productCategory);
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                // Only a current load reports an error, so a failure from a superseded load does
                // not disturb the reloaded screen.
                if (version == _loadVersion)
                    ExecuteError();
            }
        }

        private void ExecuteResult(ProductCategory result)
        {
            try
            {
                if (result != null)
                {
                    // Stored for every non-null page, so BannerAction uses the flags of the latest
                    // page even though the banner image comes from page 1.
                    productSubcategory = result;
                if (_page == 1)
                {
                    BannerImage = result.Metadata?.TOP_BANNER;
                    ShowBanner = result.Metadata != null && !StringHelpers.IsEmpty(result.Metadata.TOP_BANNER);
                }
                var list = result.ProductList?.Select(x => new ProductViewModel(x, Category)).ToList();
                // A null MoreId falls back to the enum's zero value.
                var moreType = (SubcategoryPageLayout?)result.MoreId ?? 0;
                // An empty page sets CanLoad to false, which ends paging, and _page stays
                // unchanged.
                if (list != null && list.Any())
                {
                    GenerateLayout(moreType, list);
                    _page++;
                    CanLoad = true;
                }
                else CanLoad = false;
                // Clears the progress flags whether or not products arrived, so the next LoadData
                // can run.
                IsRefreshing = _onProgress = IsLoading = false;
                _layout.LoadingFinish(1000);
                }
                else ExecuteError();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        void GenerateLayout(SubcategoryPageLayout moreType, List<ProductViewModel> listProduct)
        {
            try
            {
                var listProductContentPage = new List<ProductContentPageViewModel>();
                switch (moreType)
                {
                    // The vertical layout tags each product with the layout and adds it as its own
                    // row.
                    case SubcategoryPageLayout.SUBCATEGORY_VERTICAL:
                        foreach (ProductViewModel product in listProduct)
                            product.SubcategoryPageLayout = moreType;
                        foreach (ProductViewModel product in listProduct)
                            ProductList.Add(product);
                        break;
                    // Groups products into rows of three, and the grouping restarts on every page.
                    // Seven products give rows of 3, 3 and 1. Six give 3 and 3, and no empty
                    // trailing row is added because isDividedBy3 is still true when the loop ends.
                    case SubcategoryPageLayout.SUBCATEGORY_THREE_COLUMN:
                        List<ProductViewModel> li = new List<ProductViewModel>();
                        int ctrColumn = 0;
                        bool isDividedBy3 = false;
                        foreach (ProductViewModel product in listProduct)
                        {
                            isDividedBy3 = false;
                            li.Add(product);
                            ctrColumn++;
                            if (ctrColumn % 3 == 0 && ctrColumn != 0)
                            {
                                isDividedBy3 = true;
                                listProductContentPage.Add(new ProductContentPageViewModel(li, false, moreType));
                                li = new List<ProductViewModel>();
                            }
                        }
                        if (!isDividedBy3)
                        {
                            listProductContentPage.Add(new ProductContentPageViewModel(li, false, moreType));
                        }
                        foreach (ProductContentPageViewModel page in listProductContentPage)
                            ProductList.Add(page);
                        break;
                    // Rows follow counterPosition modulo 3. Position 0 is a single product marked
                    // with true; positions 1 and 2 each take up to three products. Starting from
                    // -1, seven products give rows of 1, 3 and 3, and the eighth starts a new
                    // single row. The counter carries over to the next page. Each call begins with
                    // findFirst true, so a partial row at the end of a page is still closed and
                    // the next page starts at a new position.
                    default:
                        bool findFirst = true;
                        List<ProductViewModel> l = new List<ProductViewModel>();
                        foreach (ProductViewModel product in listProduct)
                        {
                            if (findFirst)
                            {
                                findFirst = false;
                                l = new List<ProductViewModel>();
                                counterPosition++;
                            }
                            if ((counterPosition % 3) == 1 || (counterPosition % 3) == 2)
                            {
                                l.Add(product);
                                if (l.Count == 3)
                                {
                                    findFirst = true;
                                    listProductContentPage.Add(new ProductContentPageViewModel(l, false,
                                        SubcategoryPageLayout.SUBCATEGORY_DEFAULT));
                                }
                                else if (listProduct.Last() == product)
                                    listProductContentPage.Add(new ProductContentPageViewModel(l, false,
                                        SubcategoryPageLayout.SUBCATEGORY_DEFAULT));
                                continue;
                            }

                            if ((counterPosition % 3) == 0)
                            {
                                // Only the first single row since construction or the last Reload
                                // gets the banner flag.
                                if (!bannerAdded)
                                {
                                    bannerAdded = true;
                                    product.IsBannerSubcategory = true;
                                }

                                l.Add(product);
                                listProductContentPage.Add(new ProductContentPageViewModel(l, true,
                                    SubcategoryPageLayout.SUBCATEGORY_DEFAULT));
                                findFirst = true;
                            }
                        }

                        foreach (ProductContentPageViewModel page in listProductContentPage)
                            ProductList.Add(page);
                        break;
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// On the first page the layout shows an error with a retry that restarts loading. On later
        /// pages IsLoadAgain is set instead, so the products already shown stay. _onProgress is
        /// cleared so the retry can run.
        /// </summary>
        void ExecuteError()
        {
            try
            {
                IsLoading = false;
                if (_page == 1)
                    _layout?.ShowError(TextResources.MessageServiceProblemTryAgain, callback: () =>
                    {
                        _layout.LoadingStart();
                        LoadData();
                    });
                else
                    IsLoadAgain = true;
                _onProgress = false;
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }
        
        /// <summary>
        /// Acts only when the current subcategory has a FlagType and a non-empty FlagUrl.
        /// FeaturePage runs a deep link, ExternalUrl opens the URL through the system, and InApp
        /// pushes a WebViewPage onto the root detail's navigation. Any other type does nothing, and
        /// an invalid URL throws, which is caught and logged.
        /// </summary>
        void BannerAction(object obj)
        {
            try
            {
                if (productSubcategory?.FlagType != null)
                {
                    if (productSubcategory.FlagUrl != null 
                        && !productSubcategory.FlagUrl.IsEmpty())
                    {
                        switch ((FlagType)productSubcategory.FlagType)
                        {
                            case FlagType.FeaturePage:
                                MessageHelper.Console("Feature Page");
                                App.ExecuteDeepLink(new Uri(productSubcategory.FlagUrl));
                                break;
                            case FlagType.ExternalUrl:
                                MessageHelper.Console("ExternalUrl");
                                Device.OpenUri(new Uri(productSubcategory.FlagUrl));
                                break;
                            case FlagType.InApp:
                                MessageHelper.Console("In App");
                                App.Root.Detail.Navigation.PushAsync(new WebViewPage(productSubcategory.FlagUrl));
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }
    }
}
