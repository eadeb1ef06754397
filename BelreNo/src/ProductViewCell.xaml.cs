/*
 * Shows one horizontal row of products inside a list cell, built once its binding context is a
 * ProductContentPageViewModel. The first build takes settings and the first product list from that
 * view model and picks a layout: a horizontally scrolling row of product cells, a
 * platform-specific card view, or no product views at all in the light version. In the scrolling
 * layout, scrolling near the right end asks ProductService for the next page and appends its
 * items. Shared fields (IsFirst, IsLoading, CurrentPage, CanLoadMore) track which call is the
 * first, block overlapping loads and stop paging once the row holds 20 cells.
 */
namespace BelreNo
{
    using Device = Xamarin.Forms.Device;
    using static BelreNo.ProductCategoryEnum;
    using System;
    using Xamarin.Forms;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;

    public partial class ProductViewCell : ViewCell
    {
        public ProductViewCell()
        {
            this.InitializeComponent();
        }

        #region Fields

        /// <summary>
        /// Zero selects the per-item scrolling row; any other value selects a single card view that
        /// holds the whole list.
        /// </summary>
        int IsCard = 0;

        private bool IsRfu;

        private bool IsLoading;

        private bool IsLightVersion;

        private bool IsFromHome = false;

        private bool IsProductPerfomance = false;

        private ProductCategoryEnum Category;

        private BaseScrollView scrollView;

        private StackLayout mainLayoutProductHorizontal;

        #endregion

        /// <summary>
        /// Bases the size on the smaller page dimension, so rotating the device does not change it.
        /// Two items fit across when IsRfu is set, three otherwise. For a 360x640 page: RFU gives
        /// (360-10)/2-10 = 165, otherwise (360-10)/3-10 ≈ 106.7.
        /// </summary>
        double _itemWidth
        {
            get
            {
                double width = Application.Current.MainPage.Width;
                double height = Application.Current.MainPage.Height;

                double result = 0;

                if (IsRfu)
                {
                    result = width < height ? (width - 10) / 2 - 10 : (height - 10) / 2 - 10;
                }
                else
                {
                    if(width < height)
                    {
                        result = (width - 10) / 3 - 10;
                    }
                    else
                    {
                        result = (height - 10) / 3 - 10;                        
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 45% of the current page width, so a 360-wide page gives 162.
        /// </summary>
        double _itemWidthMusic => Application.Current.MainPage.Width * .45;

        /// <summary>
        /// The next page to request. Each successful fill adds one, so the first scroll-triggered
        /// fetch asks for page 2.
        /// </summary>
        int CurrentPage = 1;

        bool IsFirst = true;

        /// <summary>
        /// The getter returns null when the binding context is some other type. The setter accepts
        /// any object.
        /// </summary>
        object ViewModel
        {
            get { return BindingContext as ProductContentPageViewModel; }
            set
            {
                BindingContext = value;
            }
        }

        /// <summary>
        /// Cleared once the row reaches 20 cells. After that, scrolling no longer triggers fetches.
        /// </summary>
        bool CanLoadMore = true;

        bool IsNotNCO = true;

        private ObservableCollection<ImageHistory> _listImage = new ObservableCollection<ImageHistory>();

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Only a ProductContentPageViewModel context starts the first fill. Any other context
            // leaves the cell empty.
            if (BindingContext is ProductContentPageViewModel vm)
            {
                ProductAdd(1);
            }
        }

        /// <summary>
        /// The first call copies settings from the view model, uses its preloaded ProductList and
        /// builds the containers. Each later call fetches the given page from the service and
        /// appends cells to the existing container. Because the method is async void, all failures
        /// are caught here, logged, and IsLoading is reset.
        /// </summary>
        async void ProductAdd(int page = 1)
        {
            try
            {

                // Stops a scroll event from starting a second fetch while an earlier one is still
                // awaiting the service.
                if (IsLoading)
                    return;

                var listProduct = new List<ProductViewModel>();

                if (IsFirst)
                {
                    IsFirst = !IsFirst;

                    var vm = this.BindingContext as ProductContentPageViewModel;

                    if (vm != null)
                    {
                        IsFromHome = vm.IsFromHome;

                        listProduct = vm.ProductList;

                        ClassId = vm.CategoryID;

                        // "-99" marks the RFU row. This changes item width to two per screen, and
                        // each product's CategoryId is overwritten with this ID.
                        IsRfu = vm.CategoryID == "-99";

                        CategoryMoreLabel.Text = vm.MoreLabel.ToUpper();
                        IsLightVersion = vm.IsLightVersion;
                        IsNotNCO = vm._categoryEnum != NCO;

                        IsCard = vm.IsCard;
                        Category = vm.CategoryEnum;

                        mainLayoutProductHorizontal = new StackLayout
                        {
                            InputTransparent = false,
                            Spacing = 0,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };

                        // In the light version no product container is attached, and the later
                        // fill step is skipped as well.
                        if (!vm.IsLightVersion)
                        {
                            rowImage.IsVisible = false;

                            // Only the scrolling row gets a Scrolled handler, so paging happens
                            // only when IsCard is 0.
                            if (vm.IsCard == 0)
                            {
                                scrollView = new BaseScrollView
                                {
                                    ShowVerticalScrollIndicator = false,
                                    ShowHorizontalScrollIndicator = false,
                                    Orientation = ScrollOrientation.Horizontal,
                                    Margin = new Thickness(0, 0, 0, 5),
                                    Padding = 0
                                };

                                scrollView.Scrolled += ScrollView_Scrolled;

                                scrollView.Content = mainLayoutProductHorizontal;

                                mainStack.Children.Add(scrollView);
                            }
                            else
                            {
                                mainStack.Children.Add(mainLayoutProductHorizontal);
                            }
                        }
                    }
                }
                else
                {
                    // IsLoading is set only on this fetch path, before the await, and is cleared
                    // after the fill or in the catch.
                    IsLoading = !IsLoading;

                    // int.Parse throws on a non-numeric CategoryID. The catch block logs that and
                    // ends the call.
                    var products = await ProductService.ProductsPerSubCategoryPaginated(int.Parse((ViewModel as ProductContentPageViewModel).CategoryID), page, isFromHome: IsFromHome);

                    if ((products != null && products.Count() != 0))
                    {
                        // An empty or null result leaves listProduct empty, so nothing is added
                        // and CurrentPage is not advanced.
                        listProduct = products?.Select(x => new ProductViewModel(x, (ViewModel as ProductContentPageViewModel)._categoryEnum)).ToList();
                    }
                }

                if (listProduct.Any() && !IsLightVersion)
                {
                    if (IsCard == 0)
                    {
                        int categoryId = 0;

                        // IsProductPerfomance is true only for a numeric ID above zero. The RFU ID
                        // "-99" parses to -99 and gives false.
                        if (Int32.TryParse(ClassId, out categoryId))
                        {
                            IsProductPerfomance = categoryId > 0;
                        }

                        foreach (var product in listProduct)
                        {
                            if (IsRfu)
                            {
                                product.Product.CategoryId = ClassId;
                            }

                            // On Android with an OS version below 21 the row uses
                            // ProductCellKitkat. Everywhere else it uses ProductCell with the same
                            // arguments.
                            if (Device.RuntimePlatform == Device.Android && App.NativeHelper.OSVersion < 21)
                            {
                                mainLayoutProductHorizontal.Children.Add(new ProductCellKitkat(product, IsRfu, IsNotNCO, _itemWidth, IsFromHome, Category, IsProductPerfomance));
                            }
                            else
                            {
                                mainLayoutProductHorizontal.Children.Add(new ProductCell(product, IsRfu, IsNotNCO, _itemWidth, IsFromHome, Category, IsProductPerfomance));
                            }

                            // Counts every cell in the row across all pages, not just this page.
                            // The loop stops at the 20th cell even if more items arrived.
                            if (mainLayoutProductHorizontal.Children.Count == 20)
                            {
                                CanLoadMore = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // In card mode the whole list goes into one view, and later pages are
                        // never requested because no scroll handler exists. iOS and Android use
                        // different card controls, and any other platform adds nothing.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            var productCardViewHorizontal = new ProductCardViewHorizontal(new ObservableCollection<ProductViewModel>(listProduct), IsFromHome, false)
                            {
                                CategoryId = int.Parse(ClassId),
                                CategoryEnum = Category
                            };

                            mainLayoutProductHorizontal.Children.Add(productCardViewHorizontal);
                        }
                        else if (Device.RuntimePlatform == Device.Android)
                        {
                            CardViewForms _CardViewForms = new CardViewForms
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = App.NativeHelper.GetDisplayScreenWidth * 0.75,
                                Margin = new Thickness(0, 0, 0, 10),
                                ItemsSource = new ObservableCollection<ProductViewModel>(listProduct),
                                CategoryId = int.Parse((ViewModel as ProductContentPageViewModel).CategoryID),
                                CategoryEnum = (ViewModel as ProductContentPageViewModel)._categoryEnum,
                                IsRFU = IsRfu,
                                IsHome = IsFromHome
                            };

                            mainLayoutProductHorizontal.Children.Add(_CardViewForms);
                        }
                    }

                    CurrentPage++;

                    IsLoading = false;

                }

                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                DebugHelper.WriteLine("ProductViewCell ProductAdd() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void TrackAdd()
        {
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Fires when the scroll offset is within 20 units of the right end. For example,
                // 1200-wide content in a 360-wide viewport starts a load at ScrollX 820. Scroll
                // events keep arriving, so the IsLoading guard in ProductAdd drops the repeated
                // calls.
                if (e.ScrollX >= (sender as BaseScrollView).ContentSize.Width - (sender as BaseScrollView).Width - 20 && CanLoadMore)
                {
                    // The call is posted to the main thread because ProductAdd adds views to the
                    // layout.
                    Device.BeginInvokeOnMainThread(() => ProductAdd(CurrentPage));
                }
            }
            catch (Exception ex)
            {
                var waitingFinish = Task.Delay(300);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
