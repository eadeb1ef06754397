/*
 * Shows the products of one category or subcategory as a grid of image cards that pages in more
 * products as the user scrolls. OnAppearing calls Load, which clears the grid and fetches the
 * first page into _productList. When the subcategory ID is -99 it fetches the whole recommended
 * list instead. Load then posts LoadProduct to the main thread. LoadMore starts from a scroll near
 * the bottom or from a tap; it fetches the page in CurrentLoadPage, appends it to _productList and
 * calls LoadProduct again, which renders only the products beyond the grid's current child count.
 * _currentRow, _currentColumn and the banner and breaker flags carry layout state from one card to
 * the next, so cards must be added only through LoadProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Localization;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCategoryPage : ContentPage
    {
        #region Properties
        private ProductCategoryEnum _productCategory;
        /// <summary>
        /// A value of -99 selects the recommended layout: two columns instead of three, no paging,
        /// and a refetch every time the page appears.
        /// </summary>
        private int _subCategoryID;
        private string _nameSubCategory;

        /// <summary>
        /// Every fetched product in display order; LoadProduct treats its first N entries as
        /// already rendered, where N is the grid's child count.
        /// </summary>
        private List<ProductViewModel> _productList;

        /// <summary>
        /// Whether the last placed card was a full-width breaker; it is copied into isAfterBreaker
        /// before the next card is classified, so the card after a breaker starts a new row.
        /// </summary>
        private bool isBreaker = false;
        private bool isAfterBreaker = false;

        /// <summary>
        /// True only while placing the first card of the grid; copied into isAfterBanner so the
        /// second card starts its own row.
        /// </summary>
        private bool isBanner = false;
        private bool isAfterBanner = false;

        /// <summary>
        /// Passed through unchanged to ProductService.ProductsPerSubCategory on every fetch.
        /// </summary>
        private bool _isFromHome;

        /// <summary>
        /// Set from the size of the first page and cleared by an empty later page; LoadMore returns
        /// at once while it is false.
        /// </summary>
        public bool CanLoadMore { get; set; }
        /// <summary>
        /// Stops overlapping LoadMore fetches caused by repeated scroll events; it is cleared only
        /// after the new page is rendered or the fetch fails.
        /// </summary>
        public bool IsLoadingMore { get; set; }

        /// <summary>
        /// Next page number to request; the first page is 1, so every successful first-page load
        /// sets it to 2 and each non-empty later page advances it.
        /// </summary>
        public int CurrentLoadPage { get; set; }
        #endregion

        #region Constructor
        public ProductCategoryPage(ProductCategoryEnum productCategory, int subCategoryID, bool isFromHome = false, string nameSubCategory = "")
        {
            InitializeComponent();

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                _productCategory = productCategory;
                _subCategoryID = subCategoryID;
                _nameSubCategory = nameSubCategory;

                _isFromHome = isFromHome;

                // Movie pages use the dark theme, which the card backgrounds and label styles in
                // LoadProduct follow as well.
                BackgroundColor = productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;

                productCategoryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                productCategoryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Two star columns for the -99 layout and three otherwise; LoadProduct's column
                // wrap and full-width span depend on the same split.
                if (_subCategoryID != -99)
                {
                    productCategoryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductCategoryPage ProductCategoryPage() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Passing true lets Load skip the fetch when products for a normal subcategory are already
        /// loaded.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            GoogleAnalyticService.TrackPage(this);

            await Load(true);
        }

        /// <summary>
        /// Grid cell of the last placed card; -1 means nothing has been placed yet, so
        /// LoadProduct's first increments put the first card at row 0, column 0.
        /// </summary>
        private int _currentRow = -1;
        private int _currentColumn = -1;

        private async System.Threading.Tasks.Task Load(bool isOnAppearing = false)
        {
            try
            {
                // The -99 list never counts as an on-appearing load, so it is always refetched,
                // and RecommendedAll always receives false.
                isOnAppearing &= _subCategoryID != -99;

                // A retry, or any call without true, always reloads; an appearance keeps products
                // that are already cached.
                if (!isOnAppearing || _productList == null)
                {
                    activityLayout.LoadingStart();

                    // Clearing the children resets LoadProduct's Skip offset to zero, so the new
                    // list renders from its first item.
                    productCategoryGrid.Children.Clear();
                    productCategoryGrid.RowDefinitions.Clear();

                    if (_productCategory == ProductCategoryEnum.RecommendedForYou && _subCategoryID == -99)
                    {
                        // The recommended list arrives whole, so paging and its indicator are
                        // switched off.
                        CanLoadMore = false;
                        loadMoreIndicator.IsVisible = false;

                        await TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.RecommendedAll(isOnAppearing), (result) =>
                        {
                            CurrentLoadPage = 2;
                            // Reset so the first card after the clear lands in a fresh row 0.
                            _currentRow = -1;
                            _currentColumn = -1;

                            if (result == null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    activityLayout.ShowError(TextResources.Message_ConnectionProblem);
                                });

                                return;
                            }

                            foreach (var product in result.Products)
                            {
                                product.CategoryId = "-99";
                            }

                            _productList = result.Products.Select(c => new ProductViewModel(c, _productCategory) { IsRFU = _subCategoryID == -99 }).ToList();

                            // LoadProduct creates views, so it is posted to the main thread like
                            // the other UI updates here.
                            Device.BeginInvokeOnMainThread(LoadProduct);
                        }), (ex) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The retry calls Load with no argument, so isOnAppearing is false
                                // and the fetch always runs.
                                activityLayout.ShowError(TextResources.SorryConnectionIssue, false, async () =>
                                {
                                    await Load();
                                });
                            });
                        });
                    }
                    else
                    { 
                        // Load Category Products
                        await TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.ProductsPerSubCategory(_subCategoryID, 1, isOnAppearing, _isFromHome), (result) =>
                        {
                            CurrentLoadPage = 2;

                            if (_subCategoryID == -99)
                            {
                                CanLoadMore = false;
                            }
                            else
                            {
                                // A first page of more than 7 products turns paging on. Example: 8
                                // items gives true; 7 items or a null result gives false.
                                CanLoadMore = result != null && result.Count > 7;
                            }

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                loadMoreIndicator.IsVisible = CanLoadMore;
                            });

                            _currentRow = -1;
                            _currentColumn = -1;

                            if (result == null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    activityLayout.ShowError(TextResources.Message_ConnectionProblem);
                                });

                                return;
                            }

                            foreach(var product in result)
                            {
                                // Stamps each product with the category enum's name and the
                                // subcategory name given to the constructor before it is wrapped.
                                product.CategoryName = _productCategory.ToString();
                                product.SubCategoryName = _nameSubCategory;
                            }

                            _productList = result.Select(c => new ProductViewModel(c, _productCategory) { IsRFU = _subCategoryID == -99 }).ToList();

                            Device.BeginInvokeOnMainThread(LoadProduct);
                        }), (ex) =>
                        {
                            Device.BeginInvokeOnMainThread(() => 
                            {
                                activityLayout.ShowError(TextResources.SorryConnectionIssue, false, async () => 
                                {
                                    await Load();
                                });
                            });
                        });
                    }

                    // Reached once the awaited fetch chain completes, whether it rendered, showed
                    // an error or threw.
                    activityLayout.LoadingFinish();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductCategoryPage Load() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }

        public async System.Threading.Tasks.Task LoadMore()
        {
            try
            {
                // Ignores the call while a page is in flight or after paging has ended.
                if(IsLoadingMore || !CanLoadMore)
                {
                    return;
                }

                IsLoadingMore = true;
                loadMoreIndicator.IsVisible = true;
                loadMoreLabel.IsVisible = false;

                // The on-appearing argument is always false for later pages.
                await TaskHelper.OnSuccess(ProductService.ProductsPerSubCategory(_subCategoryID, CurrentLoadPage, false, _isFromHome), (result) =>
                {
                    // A null result leaves CurrentLoadPage unchanged. The label is shown again and
                    // the flag cleared, so the same page can be requested again.
                    if (result == null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            loadMoreLabel.IsVisible = true;
                            loadMoreIndicator.IsVisible = false;
                            IsLoadingMore = false;
                        });

                        return;
                    }

                    // An empty page ends paging; the indicator stops spinning but stays visible.
                    if (result.Count == 0)
                    {
                        CanLoadMore = false;

                        IsLoadingMore = false;
                        
                        Device.BeginInvokeOnMainThread(() => 
                        {
                            loadMoreIndicator.IsRunning = false;
                        });
                    }
                    else
                    {
                        // The page number advances only when items arrived, so a failed or empty
                        // request never skips a page.
                        CurrentLoadPage++;

                        var items = result.Select(x => new ProductViewModel(x, _productCategory) { IsRFU = _subCategoryID == -99 }).ToList();
                        _productList.AddRange(items);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // A page of 7 or more items keeps the spinner running; fewer items
                            // stop it, although CanLoadMore stays true.
                            loadMoreIndicator.IsRunning = items.Count > 6;

                            LoadProduct();
                            
                            // Cleared only after rendering, so scroll events raised while cards
                            // are added cannot start another fetch.
                            IsLoadingMore = false;
                        });
                    }
                }, true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductCategoryPage LoadMore() ===> " + ex.Message + "\n" + ex.StackTrace);

                Device.BeginInvokeOnMainThread(() =>
                {
                    loadMoreLabel.IsVisible = true;
                    loadMoreIndicator.IsVisible = false;
                    IsLoadingMore = false;
                });
            }
        }

        private void LoadProduct() 
        {
            try
            {
                // Example: a 370-wide page gives screenWidth 360, so a card is 360/3 - 10 = 110
                // wide, or 360/2 - 10 = 170 in the -99 layout.
                double screenWidth = Application.Current.MainPage.Width - 10;

                bool isRFU = this._subCategoryID == -99;

                double Resize = screenWidth / (isRFU ? 2 : 3) - 10;

                // Each product adds exactly one frame, so the child count equals the number of
                // rendered products. Skip reads that count once, before the loop adds more.
                foreach (var item in _productList.Skip(this.productCategoryGrid.Children.Count))
                {
                    this.isAfterBanner = this.isBanner;
                    this.isBanner = this.productCategoryGrid.Children.Count == 0;

                    this.isAfterBreaker = this.isBreaker;

                    if (isRFU)
                    {
                        // Breakers fall on every fifth child index in the -99 layout and every
                        // seventh otherwise; index 0 is both the banner and a breaker.
                        this.isBreaker = this.productCategoryGrid.Children.Count % 5 == 0;
                    }
                    else 
                    {
                        this.isBreaker = this.productCategoryGrid.Children.Count % 7 == 0;
                    }

                    var widthSize = this.isBanner || this.isBreaker ? screenWidth : Resize;

                    //row always add when column is zero
                    if (_currentColumn < (isRFU ? 1 : 2) && !this.isBanner && !this.isAfterBanner && !this.isBreaker && !this.isAfterBreaker)
                    {
                        // The card stays in the current row only if a column is free and neither
                        // it nor the previous card is full width; otherwise it wraps to column 0.
                        // Trace with three columns: index 0 is the banner in row 0; index 1 goes
                        // to column 0 of row 1; indexes 2 and 3 fill columns 1 and 2; index 4
                        // wraps; index 7 is a full-width breaker; index 8 starts the next row.
                        _currentColumn += 1;
                    }
                    else
                    {
                        _currentColumn = 0;
                    }

                    var extendedFrame = new ExtendedFrame
                    {
                        HasShadow = true, Padding = new Thickness(0d), Margin = new Thickness(5d), ShadowRadius = 0.1f, ShadowOpacity = 0.1f,
                        BackgroundColor = _productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_SECONDARY : Color.White
                    };

                    // Tapping anywhere on the card runs the product's DetailCommand.
                    extendedFrame.GestureRecognizers.Add(new TapGestureRecognizer() { Command = item.DetailCommand });

                    // adding cell for the Column
                    if (_currentColumn == 0)
                    {
                        // Each new row is auto-height, so it is sized by its tallest card.
                        _currentRow += 1;
                        this.productCategoryGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    }

                    #region Cache Image things
                    CachedImage cachedImage = new CachedImage()
                    {
                        LoadingPlaceholder = (isBanner || isBreaker) ? Constant.ImageBackgroundHorizontalBanner : item.IsSquare ? Constant.ImageBackgroundSquare : Constant.ImageBackgroundPortrait,
                        ErrorPlaceholder = (isBanner || isBreaker) ? Constant.ImageBackgroundHorizontalBanner : item.IsSquare ? Constant.ImageBackgroundSquare : Constant.ImageBackgroundPortrait,
                        DownsampleWidth = widthSize,
                        WidthRequest = widthSize,
                        Margin = new Thickness(0d),
                        Aspect = Aspect.AspectFill,
                        CacheType = CacheType.All,
                        DownsampleToViewSize = true
                    };

                    // Image priority: the banner image for the first card, then the breaker image,
                    // then the -99 image, then square or portrait art.
                    if (isBanner)
                    {
                        cachedImage.Source = item.IMG_BANNER;
                    }
                    else if (isBreaker)
                    {
                        cachedImage.Source = item.IMG_BREAKER;
                    }
                    else if (isRFU)
                    {
                        cachedImage.Source = item.IMG_RFU;
                    }
                    else if (item.IsSquare)
                    {
                        cachedImage.Source = item.IMG_PRODUCT_SQUARE;
                    }
                    else
                    {
                        cachedImage.Source = item.IMG_PRODUCT_PORTRAIT;
                    }

                    // The banner and ordinary -99 cards use the banner ratio, and other regular
                    // cards are square or portrait. Breakers after the first get no HeightRequest.
                    if (isBanner || (isRFU && !isBreaker))
                    {
                        cachedImage.HeightRequest = widthSize * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO;
                    }
                    else if (!isBanner && !isBreaker)
                    {
                        cachedImage.HeightRequest = item.IsSquare ? widthSize : widthSize * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO;
                    }
                    #endregion
                    
                    var gridArea = new Grid()
                    {
                        Padding = new Thickness(0d),
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        RowSpacing = 0,
                        ColumnSpacing = 0
                    };

                    // The name goes in the star column; the Auto column is used only for a
                    // breaker's purchase button.
                    gridArea.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
                    gridArea.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    // The banner card has no caption, so gridArea stays empty and is left out
                    // below.
                    if (!isBanner)
                    {
                        var label = new Label
                        {
                            FontSize = 14d,
                            FontAttributes = FontAttributes.Bold,
                            Text = item.Name,
                            LineBreakMode = LineBreakMode.TailTruncation,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Center,
                            Style = item.Category != ProductCategoryEnum.Movie ? 
                                        (Style)Application.Current.Resources["LightGrayLabel"] : 
                                        (Style)Application.Current.Resources["WhiteLabel"],
                            Margin = new Thickness(3d, 5d)
                        };

                        gridArea.Children.Add(label, 0, 0);

                        // NCO products never show a purchase button.
                        if (item.HasButton && item.Category != ProductCategoryEnum.NCO)
                        {
                            var purchaseButton = new PurchaseButton
                            {
                                Text = item.ButtonDisplay,
                                VerticalOptions = LayoutOptions.Center,
                                Product = item.Product
                            };

                            purchaseButton.InnerLayout.BackgroundColor = item.Category != ProductCategoryEnum.Movie ? Color.White : Constant.COLOR_DARK_SECONDARY;

                            if (isBreaker)
                            {
                                purchaseButton.Margin = new Thickness(0d);
                                purchaseButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                            }

                            // On a breaker the button sits beside the name in column 1; on other
                            // cards it goes under the name in row 1.
                            gridArea.Children.Add(purchaseButton, isBreaker ? 1 : 0, isBreaker ? 0 : 1);
                        }
                    }

                    var stackContent = new StackLayout() { Margin = new Thickness(0d), Padding = new Thickness(0d), Spacing = 0 };
                    stackContent.Children.Add(cachedImage);

                    if (gridArea.Children.Count > 0)
                    {
                        stackContent.Children.Add(gridArea);
                    }

                    extendedFrame.Content = stackContent;

                    productCategoryGrid.Children.Add(extendedFrame, _currentColumn, _currentRow);

                    if (isBanner || isBreaker)
                    {
                        // Full-width cards span every column the constructor created: 2 for -99, 3
                        // otherwise.
                        Grid.SetColumnSpan(extendedFrame, isRFU ? 2 : 3);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductCategoryPage LoadProduct() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
        #endregion
        
        #region EventHandler
        private async void LoadMore_Tapped(object sender, EventArgs e)
        {
            // The tap runs the same guarded LoadMore as scrolling, so it does nothing while a page
            // is loading or after paging has ended.
            await LoadMore();
        }

        private async void Category_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Fires within 50 units of the bottom. Example: 2000-high content in an 800-high
                // view triggers at ScrollY 1150 or more. LoadMore's IsLoadingMore check absorbs
                // repeated events.
                if (e.ScrollY >= (sender as ScrollView).ContentSize.Height - (sender as ScrollView).Height - 50d)
                {
                    await LoadMore();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductCategoryPage Category_Scrolled() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
        #endregion
    }
}
