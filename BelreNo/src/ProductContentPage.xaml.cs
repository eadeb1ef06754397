/*
 * Shows the products of one category as a banner carousel over a list of category rows. The
 * constructor sets up the page for its category. The first OnAppearing wires the list events and
 * binds the two collections, then runs Load, which fetches page 1. Later pages come from LoadMore,
 * which is started by scrolling to the last row or by tapping the load-more label; CurrentLoadPage
 * and CanLoadMore carry paging state between these calls. A pull-to-refresh clears both
 * collections and the banner views, resets the paging state and calls Load again, while a failed
 * load shows a connection error and retries the refresh once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.ZENLARIX_View;
using Plugin.DeviceInfo.Abstractions;
using Plugin.Messaging;
using Plugin.Settings.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BelreNo.Constants.ApiResponseCodeConstant;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductContentPage : BaseProductPage
    {
        private DeezerHeader deezerHeader;
        /// <summary>
        /// Created and put into the header only for the SelviRio category.
        /// </summary>
        private SelvirioHeader selvirioHeader;
        /// <summary>
        /// Scroll-tracking index, moved by ProductListView_ItemAppearing to follow the visible
        /// rows.
        /// </summary>
        private int state;
        /// <summary>
        /// Index in _productList of the row that most recently appeared.
        /// </summary>
        private int appearingIndex;
        /// <summary>
        /// Previous appearingIndex; a drop below it means the list is scrolling back up.
        /// </summary>
        private int lastAppearingIndex;

        /// <summary>
        /// Guards LoadProductData so the event handlers are attached and the first Load runs only
        /// on the first appearance of this instance.
        /// </summary>
        public bool isAppeared = false;
        /// <summary>
        /// Static, so it is shared by every instance: it stays false until the first page of any
        /// instance has finished Load, and later pages pass it to Load as isOnAppearing.
        /// </summary>
        public static bool isFirstTime = false;
        /// <summary>
        /// Lets only the first category with IsCard 2 become the hand-built banner section;
        /// ProductListView_Refreshing sets it back to true.
        /// </summary>
        public bool IsFirstCardBanner = true;

        private ProductCategoryEnum productCategory;
        private bool IsActive;

        /// <summary>
        /// Row source for productListView, holding ProductContentPageViewModel items; ItemAppearing
        /// finds positions in it with IndexOf.
        /// </summary>
        readonly ObservableCollection<object> _productList = new ObservableCollection<object>();
        /// <summary>
        /// Item source for the banner carousel productListViewBanner.
        /// </summary>
        readonly ObservableCollection<ProductViewModel> _bannerList = new ObservableCollection<ProductViewModel>();
        /// <summary>
        /// Allows exactly one automatic retry of the refresh after a failed load; after that,
        /// failures only show the error.
        /// </summary>
        public bool Firsttime = true;

        public ProductContentPage(ProductCategoryEnum category)
        {
            InitializeComponent();
            // Users cannot pull to refresh; a refresh only starts in code, through BeginRefresh,
            // which LoadProductData sets as the error callback.
            productListView.IsPullToRefreshEnabled = false;

            try
            {
                activityLayout.Nav.InitNavigationIcon(false);

                productCategory = category;
                // Categories other than these three get no extra setup here.
                switch (category)
                {
                    case ProductCategoryEnum.Movie:
                        {
                            productListView.SeparatorColor = Constant.COLOR_TEXT_DARK;
                            activityLayout.SetDark();
                            break;
                        }
                    
                    case ProductCategoryEnum.SelviRio:
                        {
                            selvirioHeader = new SelvirioHeader();
                            headerLayout.Children.Add(selvirioHeader);
                            break;
                        }
                    case ProductCategoryEnum.ZenvezaProduct:
                        {
                            // Shows either the revamp section or the login message, depending on
                            // whether the user is signed in.
                            ProceedRevamp();

                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage ProductContentPage() ===> {ex.Message}" + "\n" + ex.StackTrace);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Data loading is left to the first appearance rather than the constructor, and runs
            // only once per instance.
            if (isAppeared == false)
            {
                LoadProductData();

                isAppeared = true;
            }

            GoogleAnalyticService.TrackPage(this);

            try
            {
                // Counts unread notifications (IsRead == 0) for the badge; if this throws, the
                // catch only logs it and the badge keeps its old value.
                var notif = App.Identity?.Notifications?.Count(x => x.IsRead == 0);
                activityLayout.Nav.UpdateBadge("BAR", notif.Value);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage OnAppearing() Notif ===> {ex.Message}" + "\n" + ex.StackTrace);
            }

            // Only on iOS, the Zenveza page asks the current MainPage to switch its icon.
            if (Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    if (productCategory == ProductCategoryEnum.ZenvezaProduct)
                    {
                        (App.Root.RootDetail.CurrentPage as MainPage)?.ChangeIcon(false);
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine($"ProductContentPage OnAppearing() ===> {ex.Message}" + "\n" + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Handles a full reload: it clears rows, banners and the banner views, resets the paging
        /// state, then calls Load.
        /// </summary>
        async void ProductListView_Refreshing(System.Object sender, System.EventArgs e)
        {
            try
            {
                {
                    activityLayout.LoadingStart();
                    // Load fetches page 1 itself, so LoadMore has to continue from page 2.
                    CurrentLoadPage = 2;

                    _productList.Clear();
                    _bannerList.Clear();

                    // Until Load finds a category with IsCard 2, the carousel is shown again in
                    // place of the hand-built banner section.
                    bannerLayout.IsVisible = false;

                    productListViewBanner.IsVisible = true;

                    try
                    {
                        bannerLayout.Children.Clear();

                    }
                    catch (Exception) { }

                    // Forces a garbage collection right after the old rows and banner views are
                    // released.
                    GC.Collect();

                    IsFirstCardBanner = true;

                    // Keeps ItemAppearing from starting LoadMore while the list is rebuilt; the
                    // finish callback in Load turns it back on.
                    CanLoadMore = false;

                    await Load();
                }

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage ProductListView_Refreshing() ===> {ex.Message}" + "\n" + ex.StackTrace);
                activityLayout.ShowError(TextResources.Message_ConnectionProblem);

                // The first failure restarts the whole refresh once; every later failure only
                // shows the connection error.
                if(Firsttime == true)
                {
                    ProductListView_Refreshing(null, null);
                    Firsttime = false;
                }
                else
                {
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem);

                }
            }
        }

        /// <summary>
        /// Fetches page 1 of the category and splits the result between the carousel, the banner
        /// section and the row list; isOnAppearing is false for a refresh and for the very first
        /// load.
        /// </summary>
        public async Task Load(bool isOnAppearing = false)
        {
            try
            {
                // A signed-in Zenveza page that is not loading on appearance resets
                // HomeRevamp.IsAppeared and reloads the revamp data along with the products.
                if (App.Identity.IsAuthenticated && productCategory == ProductCategoryEnum.ZenvezaProduct && isOnAppearing == false)
                {
                    HomeRevamp.IsAppeared = false;
                    ProceedRevamp();
                }

                // The third argument is isOnAppearing, but it is forced to false whenever
                // App.RenewUrl is set.
                ProductResponse productResponse = await ProductService.ProductsPerCategory(productCategory, 1, (App.RenewUrl ? false : isOnAppearing));
                if (productResponse != null)
                {
                    // A missing BannerList gives no banners instead of failing.
                    var batries = productResponse.BannerList?.Select(x => new ProductViewModel(x, productCategory)).ToList() ?? new List<ProductViewModel>();
                    foreach (var banner in batries)
                    {
                        _bannerList.Add(banner);
                    }

                    // Starts the carousel animation only when it is not already running, so a
                    // refresh does not start it twice.
                    if (!productListViewBanner.IsAnimateRunning)
                    {
                        productListViewBanner.Animate();
                    }

                    // Categories with an empty ProductList are dropped, and each row keeps the
                    // IsCard type from the server; a missing DetailList becomes an empty list on
                    // the next line.
                    var cateProducts = productResponse.DetailList?.Where(x => x.ProductList.Any()).Select(x => new ProductContentPageViewModel(x, productCategory) { IsCard = x.IsCard.Value }).ToList();
                    var productItems = cateProducts ?? new List<ProductContentPageViewModel>();

                    // The view changes below must run on the UI thread, because Load continues
                    // after an await.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (productItems.Any())
                        {

                            foreach (var item in productItems)
                            {
                                // The first category with IsCard 2 is not added as a row: it hides
                                // the carousel and is built into bannerLayout as a header plus a
                                // card strip. Any later category with IsCard 2 is added as an
                                // ordinary row.
                                if (item.IsCard == 2 && IsFirstCardBanner == true)
                                {
                                    IsFirstCardBanner = false;

                                    productListViewBanner.IsVisible = false;

                                    bannerLayout.IsVisible = true;

                                    // The header row has two columns: the category name takes the
                                    // remaining width (Star) and the "MORE" label takes only its
                                    // own width (Auto). A tap anywhere on it runs the category's
                                    // CategoryCommand.
                                    Grid grid = new Grid
                                    {
                                        VerticalOptions = LayoutOptions.StartAndExpand,
                                        RowSpacing = 0,
                                        Margin = new Thickness(5, 10, 10, 0)
                                    };
                                    grid.GestureRecognizers.Add(new TapGestureRecognizer()
                                    {
                                        Command = item.CategoryCommand
                                    });

                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                                    var label = new Label
                                    {
                                        Text = item.CategoryName,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    label.Style = (Style)Application.Current.Resources["LightGrayLabel"];
                                    label.FontSize = 16;

                                    label.FontAttributes = FontAttributes.Bold;

                                    grid.Children.Add(label, 0, 0);

                                    var moreLabel = new Label
                                    {
                                        Text = TextResources.More.ToUpper(),
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };
                                    moreLabel.Style = (Style)Application.Current.Resources["LightGrayLabel"];
                                    moreLabel.FontSize = 14;

                                    moreLabel.HorizontalOptions = LayoutOptions.End;
                                    moreLabel.VerticalOptions = LayoutOptions.Center;

                                    grid.Children.Add(moreLabel, 1, 0);

                                    bannerLayout.Children.Add(grid);

                                    // Each platform gets its own card control; on any other
                                    // platform only the header is added.
                                    switch (Device.RuntimePlatform)
                                    {
                                        case Device.Android:
                                            {
                                                // The height follows the screen width: a
                                                // 400-unit-wide screen gives 400 × 0.75 = 300.
                                                CardViewForms viewForm = new CardViewForms
                                                {
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    HeightRequest = App.NativeHelper.GetDisplayScreenWidth * 0.75,
                                                    Margin = new Thickness(0, 0, 0, 10),
                                                    ItemsSource = new ObservableCollection<ProductViewModel>(item.ProductList),
                                                    CategoryId = Int32.Parse(item.CategoryID),
                                                    CategoryEnum = item._categoryEnum,
                                                    IsBanner = true
                                                };

                                                bannerLayout.Children.Add(viewForm);

                                                break;
                                            }
                                        case Device.iOS:
                                            {
                                                var forms = new ProductCardViewHorizontal(new ObservableCollection<ProductViewModel>(item.ProductList), false, isBanner: true)
                                                {
                                                    CategoryId = Int32.Parse(item.CategoryID),
                                                    CategoryEnum = item._categoryEnum,
                                                    IsRFU = true
                                                };
                                                bannerLayout.Children.Add(forms);

                                                break;
                                            }
                                    }
                                    // Skips the _productList.Add below, so the banner category is
                                    // not shown twice.
                                    continue;
                                }

                                _productList.Add(item);
                            }

                            // When loading finishes, this hides the load-more UI, ends any refresh
                            // and sets CanLoadMore back to true. Pull-to-refresh is switched on
                            // and then off again, so it ends up disabled as before.
                            activityLayout.LoadingFinish(1000, () =>
                            {
                                loadMoreLabel.IsVisible = loadMoreIndicator.IsRunning = false;

                                productListView.EndRefresh();

                                productListView.IsPullToRefreshEnabled = CanLoadMore = true;

                                productListView.IsPullToRefreshEnabled = false;
                            });

                        }
                        else
                        {
                            // If page 1 had no usable categories, LoadMore(true) tries the next
                            // page and closes the loading overlay itself.
                            LoadMore(true);
                        }
                    });
                }
                else
                {
                    // A null response is handled like an exception: the error is shown and one
                    // refresh retry is allowed.
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem);

                    if(Firsttime == true)
                    {
                        ProductListView_Refreshing(null, null);
                        Firsttime = false;
                    }
                    else
                    {
                        activityLayout.ShowError(TextResources.Message_ConnectionProblem);

                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage Load() ===> {ex.Message}" + "\n" + ex.StackTrace);

                activityLayout.ShowError(TextResources.Message_ConnectionProblem);

                if (Firsttime == true)
                {
                    ProductListView_Refreshing(null, null);
                    Firsttime = false;
                }
                else
                {
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem);

                }
            }
        }


        /// <summary>
        /// Appends the categories of page CurrentLoadPage to the rows; isFromLoad marks a call made
        /// by Load, which must also close the loading overlay.
        /// </summary>
        public async override Task LoadMore(bool isFromLoad= false)
        {
            try
            {
                // A normal call returns while a load is already running, but a call from Load goes
                // ahead anyway.
                if (loadMoreIndicator.IsRunning == true)
                    if (isFromLoad == false)
                        return;


                {
                    loadMoreIndicator.IsRunning = true;

                    // Always passes false as the third argument, unlike Load.
                    ProductResponse productResponse = await ProductService.ProductsPerCategory(productCategory, CurrentLoadPage, false);
                    if (productResponse != null)
                    {
                        var cateProducts = (productResponse.DetailList ?? new List<ProductCategory>()).Where(x => x.ProductList.Any()).Select(x => new ProductContentPageViewModel(x, productCategory) { IsCard = x.IsCard.Value }).ToList();

                        // A page with categories moves the counter on, for example from 2 to 3. An
                        // empty page sets CanLoadMore to false, so scrolling stops asking for more
                        // until the next refresh.
                        if (cateProducts.Any())
                        {
                            foreach (var item in cateProducts)
                            {
                                _productList.Add(item);
                            }

                            CurrentLoadPage++;

                            loadMoreIndicator.IsRunning = false;

                        }
                        else
                        {
                            loadMoreIndicator.IsRunning = CanLoadMore = false;
                        }

                        // Only when called from Load does this close the overlay and end the
                        // refresh, because Load left that work undone in this case.
                        if (isFromLoad == true)
                        {
                            activityLayout.LoadingFinish(1000, () =>
                            {
                                productListView.IsRefreshing = loadMoreLabel.IsVisible = loadMoreIndicator.IsRunning = false;

                                productListView.IsPullToRefreshEnabled = true;

                                productListView.IsPullToRefreshEnabled = false;
                            });

                        }
                    }
                    else
                    {
                        // A failed request leaves CurrentLoadPage as it was and shows the
                        // load-more label, so a tap asks for the same page again.
                        loadMoreIndicator.IsRunning = false;

                        loadMoreLabel.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage LoadMore() ===> {ex.Message}" + "\n" + ex.StackTrace);
            }
        }

        public async Task LoadMusicDeezer()
        {
        }

        /// <summary>
        /// Manual retry: it hides the label first so it cannot be tapped again while the request
        /// runs.
        /// </summary>
        async void LoadMoreTapped(System.Object sender, System.EventArgs e)
        {
            loadMoreLabel.IsVisible = false;

            await LoadMore();
        }

        /// <summary>
        /// Tracks the scroll position and starts LoadMore when the last row becomes visible.
        /// </summary>
        async void ProductListView_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            try
            {
                // Items of other types keep the previous appearingIndex.
                var item = e.Item as ProductContentPageViewModel;
                if (item != null)
                    appearingIndex = _productList.IndexOf(item);

                // Scrolling up, when an earlier row appears, moves state back to that row.
                if (lastAppearingIndex > appearingIndex)
                    state = appearingIndex;

                lastAppearingIndex = appearingIndex;

                // Scrolling down moves state only on a jump of more than one row; for example,
                // with state 0, row 3 appearing sets state to 3, but row 1 would not.
                if (appearingIndex > state + 1)
                    state = appearingIndex;

                // Loads more only while CanLoadMore is set. With an empty list, the index -1
                // throws and the catch only logs it.
                if (item == _productList[_productList.Count - 1] && CanLoadMore)
                {
                    loadMoreLabel.IsVisible = false;
                    await LoadMore();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage ProductListView_ItemAppearing() ===> {ex.Message}" + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reports whether the banner carousel is playing a video.
        /// </summary>
        public bool IsVideoRunning()
        {
            return productListViewBanner.IsPlayingVideo;
        }

        /// <summary>
        /// Closes the carousel's video, passing false to DismissVideo.
        /// </summary>
        public void CloseVideoBanner()
        {
            productListViewBanner?.DismissVideo(false);
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Stops a playing banner video before the page is hidden.
                if (productListViewBanner.IsPlayingVideo)
                {
                    CloseVideoBanner();
                }

                // Calls the navigation bar's cancel handler when the page goes away.
                activityLayout.Nav.Cancel_Clicked(null, null);

                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductContentPage OnDisappearing() ===> {ex.Message}" + "\n" + ex.StackTrace);
            }

        }

        /// <summary>
        /// Every size change rebinds both lists to their collections on the UI thread.
        /// </summary>
        protected override void OnSizeAllocated(Double width, Double height)
        {
            base.OnSizeAllocated(width, height);

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (productListView != null)
                        productListView.ItemsSource = _productList;

                    if (productListViewBanner != null)
                        productListViewBanner.ItemsSource = _bannerList;

                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine($"ProductContentPage OnSizeAllocated() ===> {ex.Message}" + "\n" + ex.StackTrace);

                }
            });
        }

        /// <summary>
        /// Shows the five-step Zenveza tutorial popup once and marks that section as seen right
        /// away, without waiting for the popup.
        /// </summary>
        void ShowToturialZenvezaProductPage()
        {
            try
            {
                // First throws if the ZenvezaProductPage entry is missing; the catch only logs it.
                if (App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.ZenvezaProductPage).Value == false)
                {
                    // The Left and Right flags are set for each step: steps 1 and 2 have Right
                    // true, steps 3 to 5 have Left true.
                    var toturials = new List<ToturialData>
                    {
                       new Models.ToturialData { Name = "img_zenveza_tutorial_step_1", Left=false, Right= true},
                       new Models.ToturialData { Name = "img_zenveza_tutorial_step_2", Left=false, Right= true},
                       new Models.ToturialData { Name = "img_zenveza_tutorial_step_3", Left=true, Right= false},
                       new Models.ToturialData { Name = "img_zenveza_tutorial_step_4", Left=true, Right= false},
                       new Models.ToturialData { Name = "img_zenveza_tutorial_step_5", Left=true, Right= false},
                    };

                    Navigation.PushPopupAsync(new NewToturialPopUp(toturials, null), true);
                    App.TnC.Update(TutorialSectionEnum.ZenvezaProductPage);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductDetailPage ShowTutorialDownload() ===> {ex.Message}" + "\n" + ex.StackTrace);
            }
        }

        void LoginClicked(System.Object sender, System.EventArgs e)
        {
            // Replaces the whole application root with the login page instead of pushing it onto
            // the navigation stack.
            Xamarin.Forms.Application.Current.MainPage = new LoginRevamp(null, false);
        }
        async void BuyClicked(System.Object sender, System.EventArgs e)
        {
            // Opens the shop page in a web view on the root detail navigation stack.
            await App.Root.RootDetail.PushAsync(new WelecomeWebview("https://shop.operator.example"));
        }

        /// <summary>
        /// Shows the revamp section to signed-in users and the login message to everyone else.
        /// </summary>
        void ProceedRevamp()
        {
            Revamp.IsVisible = App.Identity.IsAuthenticated;
            LoginMsgLayout.IsVisible = !App.Identity.IsAuthenticated;
            if (App.Identity.IsAuthenticated == true)
            {
                // The revamp data is fetched on a worker thread and not awaited, so product
                // loading goes on in parallel.
                Task.Run(() =>
                {
                    Revamp.GetRevampData();

                });
            }
        }

        /// <summary>
        /// One-time setup: it attaches the list handlers, lets the error view's retry start a
        /// refresh, binds the collections and runs the first Load.
        /// </summary>
        void LoadProductData()
        {
            productListViewBanner.Category = productCategory;

            productListView.ItemAppearing += ProductListView_ItemAppearing;
            
            productListView.Refreshing += ProductListView_Refreshing;

            // Retrying from the error view calls BeginRefresh, which raises Refreshing and so runs
            // ProductListView_Refreshing.
            activityLayout.ErrorCallback = productListView.BeginRefresh;

            Device.BeginInvokeOnMainThread(async () =>
            {
                productListViewBanner.ItemsSource = _bannerList;
                productListView.ItemsSource = _productList;

                // The very first load in the app passes false, and every later first load passes
                // true, because the static flag is set only after Load returns.
                await Load(isOnAppearing: isFirstTime);
                isFirstTime = true;
            });
        }

    }
}
