/*
 * Shows a row of product cards in a horizontal scroll view and appends more cards as the user
 * nears the right edge. The constructor draws the supplied items through UpdateView, and the
 * Scrolled handler calls UpdateView again. Because UpdateView empties ItemsSource at its end,
 * later calls fetch from the paginated product service, sharing the page counter, category and
 * isPagingFetchData flag. Each card is tagged with its product Id so repeats are skipped, and no
 * card is added once the strip holds twenty. On Android with App.NativeHelper.OSVersion below 21
 * each card is a Grid; everywhere else it is a shadowed ExtendedFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading.Forms;

using Xamarin.Forms;



namespace BelreNo
{
    public class ProductHorizontalListView : ScrollView
    {
        /// <summary>
        /// Horizontal StackLayout that is also assigned as Content, so UpdateView's reads of Layout
        /// and of Content cast to StackLayout refer to the same object.
        /// </summary>
        StackLayout Layout;
        /// <summary>
        /// True only when the id passed in is "-99". It switches cards to two per screen width with
        /// banner images, and it stops any service paging.
        /// </summary>
        bool IsRfu;
        public List<ProductViewModel> ItemsSource { get; set; }
        public bool HasButton { get; set; }
        /// <summary>
        /// Recomputed on every read from the main page size, and always based on the shorter side,
        /// so rotating the device does not change card width. Example on a 360x640 page: normal
        /// cards get (360-10)/3-10 ≈ 106.7, and "-99" cards get (360-10)/2-10 = 165. The trailing
        /// -10 matches the 5-unit margin each card has on both sides.
        /// </summary>
        private double _itemWidth
        {
            get
            {
                double itemWidth = 0;
                if (IsRfu)
                {
                    if (Application.Current.MainPage.Width < Application.Current.MainPage.Height)
                    {
                        itemWidth = (Application.Current.MainPage.Width - 10) / 2 - 10;
                    }
                    else
                    {
                        itemWidth = (Application.Current.MainPage.Height - 10) / 2 - 10;
                    }
                }
                else
                {
                    if (Application.Current.MainPage.Width < Application.Current.MainPage.Height)
                    {
                        itemWidth = (Application.Current.MainPage.Width - 10) / 3 - 10;
                    }
                    else
                    {
                        itemWidth = (Application.Current.MainPage.Height - 10) / 3 - 10;
                    }
                }
                return itemWidth;
            }
        }
        /// <summary>
        /// Page number for the next service request. It starts at 1 but is incremented when the
        /// initial list is consumed, so the first service call asks for page 2.
        /// </summary>
        private int page = 1;
        /// <summary>
        /// Held true while the service call is awaited, so Scrolled events arriving in that time do
        /// not start a second fetch.
        /// </summary>
        private bool isPagingFetchData;
        private bool fetchFromAPI;
        /// <summary>
        /// Taken from the first supplied item and passed into each ProductViewModel built from
        /// service results. If the initial list was empty, it keeps the enum's default value.
        /// </summary>
        ProductCategoryEnum category;
        /// <summary>
        /// Any exception during setup is swallowed, which leaves the strip partly configured rather
        /// than throwing to the caller.
        /// </summary>
        public ProductHorizontalListView(string id, List<ProductViewModel> itemsSource, bool hasButton)
        {
            try
            {
                ClassId = id;
                IsRfu = ClassId == "-99";
                Orientation = ScrollOrientation.Horizontal;
                Margin = new Thickness(0);
                Padding = new Thickness(0);
                Layout = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0 };
                HasButton = hasButton;
                ItemsSource = itemsSource;
                Content = Layout;
                // The first render runs before Scrolled is hooked up. UpdateView is async void, so
                // the constructor continues without waiting for it.
                UpdateView();
                Scrolled += ProductHorizontalListView_Scrolled;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Loads more once the scroll offset is within 20 units of the right end. Example: with
        /// content width 1000 and view width 360, the load triggers at ScrollX &gt;= 620, and only
        /// if no fetch is in progress.
        /// </summary>
        private void ProductHorizontalListView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                if (e.ScrollX >= (sender as ScrollView).ContentSize.Width - (sender as ScrollView).Width - 20 && !isPagingFetchData)
                {
                    UpdateView();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Picks the data source, drops items already shown, builds one card per item, adds them to
        /// the strip and finally clears ItemsSource. The supplied list is used while it has items;
        /// after that, non "-99" strips ask the service for the next page.
        /// </summary>
        private async void UpdateView(int pageSize = 4)
        {
            try
            {
                // With a null ItemsSource the final Clear is never reached, so every later scroll
                // also returns here.
                if (ItemsSource == null)
                {
                    return;
                }

                List<ProductViewModel> itemsData = null;
                // The "-99" strip only ever shows the supplied items. Once they are cleared, later
                // calls add nothing.
                if (IsRfu)
                {
                    if (ItemsSource.Any())
                    {
                        itemsData = ItemsSource;
                        if (itemsData != null)
                        {
                            // Any() has just returned true, so FirstOrDefault returns a real item
                            // here.
                            category = itemsData.FirstOrDefault().Category;
                        }
                        page++;
                    }
                    else
                    {
                        isPagingFetchData = true;
                        isPagingFetchData = false;
                    }
                }
                else
                {
                    if (ItemsSource.Any())
                    {
                        itemsData = ItemsSource;
                        if (itemsData != null)
                        {
                            category = itemsData.FirstOrDefault().Category;
                        }
                        page++;
                    }
                    else
                    {
                        // pagination
                        try
                        {
                            isPagingFetchData = true;
                            // ClassId must parse as an int to be used as the subcategory key. A
                            // parse or service failure is caught below and leaves itemsData null,
                            // so no cards are added.
                            var list = await ProductService.ProductsPerSubCategoryPaginated(int.Parse(ClassId), page);
                            // A null result leaves page unchanged, so the next scroll asks for the
                            // same page again.
                            itemsData = list != null ? list.Select(x => new ProductViewModel(x, category)).ToList() : null;
                            if (itemsData != null)
                            {
                                page++;
                                fetchFromAPI = true;
                            }
                            isPagingFetchData = false;
                        }
                        catch (Exception)
                        {
                            isPagingFetchData = false;
                        }

                    }
                }

                if (itemsData == null)
                {
                    itemsData = new List<ProductViewModel>();
                }

                // Removes items whose Id already matches the ClassId of a card in the strip.
                // ToList makes a separate list, so the ItemsSource.Clear at the end does not empty
                // the cards being built.
                itemsData = itemsData.Where(x => !(Content as StackLayout).Children.Any(c => c.ClassId == x.Id)).ToList();

                if (App.NativeHelper.OSVersion < 21 && Device.RuntimePlatform == Device.Android)
                {
                    // The whole card build is posted to the main thread, and each add inside it is
                    // posted again, so these cards appear only after UpdateView has returned.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            int queuedCards = 0;
                            foreach (var item in itemsData)
                            {
                                // For the "-99" strip ClassId is "-99", so this sets the same
                                // value the other branch assigns.
                                if (IsRfu)
                                    item.Product.CategoryId = ClassId;

                                // Three equal star rows hold, from the top, the image, the name
                                // and the button.
                                Grid grid = new Grid() { Padding = new Thickness(0), RowSpacing = 5, Margin = new Thickness(5), WidthRequest = _itemWidth };
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                TapGestureRecognizer tapGesture = new TapGestureRecognizer() { Command = item.DetailCommand };
                                grid.GestureRecognizers.Add(tapGesture);

                                // The placeholder follows the same choice as the image source:
                                // banner for "-99", otherwise square or portrait depending on
                                // item.IsSquare.
                                string imgbackground = IsRfu ? Constant.ImageBackgroundHorizontalBanner : item.IsSquare ? Constant.ImageBackgroundSquare : Constant.ImageBackgroundPortrait;
                                // The height is derived from the width: square images are as tall
                                // as they are wide, and the other shapes use a fixed factor.
                                // Example: at width 100, a square image is 100, a portrait is
                                // about 148.6 and a banner is about 46.8.
                                CachedImage img = new CachedImage()
                                {
                                    LoadingPlaceholder = imgbackground,
                                    ErrorPlaceholder = imgbackground,
                                    WidthRequest = _itemWidth,
                                    DownsampleToViewSize = true,
                                    RetryCount = 1,
                                    RetryDelay = 200,
                                    CacheType = FFImageLoading.Cache.CacheType.All,
                                    HeightRequest = IsRfu ? _itemWidth * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO : (item.IsSquare ? _itemWidth : _itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO),
                                    Aspect = Aspect.AspectFill,
                                    DownsampleWidth = _itemWidth,
                                    Source = IsRfu ? item.IMG_BANNER : (item.IsSquare ? item.IMG_PRODUCT_SQUARE : item.IMG_PRODUCT_PORTRAIT),
                                };

                                var productName = new Label { FontSize = 14, FontAttributes = FontAttributes.Bold, Text = item.Name, LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(10, 5) };

                                // When the root detail page is a MainPage whose current tab is a
                                // BaseNavigationPage showing HomePage, cards are white with a gray
                                // label whatever their category. Otherwise the colors depend on
                                // the category.
                                bool movieDetail = false;
                                try
                                {
                                    if (App.Root.RootDetail.CurrentPage is MainPage)
                                    {
                                        MainPage mainPage = (MainPage)App.Root.RootDetail.CurrentPage;
                                        if (mainPage.CurrentPage is BaseNavigationPage && ((BaseNavigationPage)mainPage.CurrentPage).CurrentPage is HomePage)
                                        {
                                            movieDetail = true;
                                            grid.BackgroundColor = Color.White;
                                            productName.Style = (Style)Application.Current.Resources["LightGrayLabel"];

                                        }
                                    }
                                }
                                catch (Exception ee)
                                {
                                    BelreNo.DebugHelper.WriteLineError(ee);
                                }
                                // Movie cards get the dark secondary background with a white
                                // label. All other categories get white with a gray label.
                                if (!movieDetail)
                                {
                                    grid.BackgroundColor = (item.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_SECONDARY : Color.White);
                                    productName.Style = (item.Category == ProductCategoryEnum.Movie ? (Style)Application.Current.Resources["WhiteLabel"] : (Style)Application.Current.Resources["LightGrayLabel"]);

                                }
                                try
                                {
                                    grid.Children.Add(img, 0, 0);
                                    grid.Children.Add(productName, 0, 1);

                                }
                                catch (Exception ee)
                                {
                                    BelreNo.DebugHelper.WriteLineError(ee);
                                }


                                // A button is shown only if both the item and this strip allow
                                // one.
                                if (item.HasButton && HasButton)
                                {

                                    // On these versions the button is placed in the grid's third
                                    // row and is colored by the same HomePage and Movie rule as
                                    // the card.
                                    if (App.NativeHelper.OSVersion < 20 && Device.RuntimePlatform == Device.Android)
                                    {
                                        ButtonRender button = new ButtonRender(item.ButtonDisplay)
                                        {
                                            Product = item.Product
                                        };
                                        movieDetail = false;
                                        try
                                        {
                                            if (App.Root.RootDetail.CurrentPage is MainPage)
                                            {
                                                MainPage mainPage = (MainPage)App.Root.RootDetail.CurrentPage;
                                                if (mainPage.CurrentPage is BaseNavigationPage && ((BaseNavigationPage)mainPage.CurrentPage).CurrentPage is HomePage)
                                                {
                                                    movieDetail = true;
                                                    button.BackgroundColor = Color.White;
                                                }
                                            }
                                        }
                                        catch (Exception ee)
                                        {
                                            BelreNo.DebugHelper.WriteLineError(ee);
                                        }
                                        if (!movieDetail)
                                        {
                                            button.BackgroundColor = (item.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_SECONDARY : Color.White);
                                        }
                                        // In "-99" strips the button is aligned to the right edge
                                        // of the card.
                                        if (IsRfu)
                                        {
                                            button.HorizontalOptions = LayoutOptions.End;
                                        }
                                        try
                                        {
                                            grid.Children.Add(button, 0, 2);
                                        }
                                        catch (Exception ee)
                                        {
                                            BelreNo.DebugHelper.WriteLineError(ee);
                                        }
                                    }
                                    else
                                    {
                                        ButtonRender button = new ButtonRender(item.ButtonDisplay)
                                        {
                                            Product = item.Product
                                        };
                                        movieDetail = false;
                                        try
                                        {
                                            if (App.Root.RootDetail.CurrentPage is MainPage)
                                            {
                                                MainPage mainPage = (MainPage)App.Root.RootDetail.CurrentPage;
                                                if (mainPage.CurrentPage is BaseNavigationPage && ((BaseNavigationPage)mainPage.CurrentPage).CurrentPage is HomePage)
                                                {
                                                    movieDetail = true;
                                                    button.BackgroundColor = Color.White;
                                                }
                                            }
                                        }
                                        catch (Exception ee)
                                        {
                                            BelreNo.DebugHelper.WriteLineError(ee);
                                        }
                                        if (!movieDetail)
                                        {
                                            button.BackgroundColor = (item.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_SECONDARY : Color.White);
                                        }
                                        if (IsRfu)
                                        {
                                            button.HorizontalOptions = LayoutOptions.End;
                                        }
                                        try
                                        {
                                            grid.Children.Add(button, 0, 2);
                                        }
                                        catch (Exception ee)
                                        {
                                            BelreNo.DebugHelper.WriteLineError(ee);
                                        }
                                    }
                                }
                                // This Id is what the duplicate filter compares against on later
                                // calls.
                                grid.ClassId = item.Id;


                                // The twenty-card limit is checked against the children already in
                                // the strip plus the cards queued in this pass.
                                if ((Content as StackLayout).Children.Count() + queuedCards < 20)
                                {
                                    queuedCards++;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        try
                                        {
                                            // Expects the strip to sit two parents inside a
                                            // ViewCell, and asks that cell to remeasure. If it is
                                            // not there, the exception is logged, but the card has
                                            // already been added.
                                            Layout.Children.Add(grid);
                                            ((Parent.Parent as ViewCell)).ForceUpdateSize();
                                        }
                                        catch (Exception ee)
                                        {
                                            BelreNo.DebugHelper.WriteLineError(ee);
                                        }
                                    });



                                }


                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
                else
                {
                    // Each card is a shadowed frame holding the image above a padded stack with
                    // the name and an optional PurchaseButton.
                    int queuedCards = 0;
                    foreach (var item in itemsData)
                    {
                        if (IsRfu)
                            item.Product.CategoryId = "-99";
                        ExtendedFrame frame = new ExtendedFrame { HasShadow = true, Padding = new Thickness(0), Margin = new Thickness(5), WidthRequest = _itemWidth, ShadowRadius = 0.1f, ShadowOpacity = 0.1f };
                        TapGestureRecognizer tapGesture = new TapGestureRecognizer { Command = item.DetailCommand };
                        frame.GestureRecognizers.Add(tapGesture);


                        string imgbackground = IsRfu ? Constant.ImageBackgroundHorizontalBanner : item.IsSquare ? Constant.ImageBackgroundSquare : Constant.ImageBackgroundPortrait;

                        // The same height is used for the view size and the downsample size, so
                        // the decoded bitmap matches the displayed area.
                        double imgHeight = IsRfu ? _itemWidth * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO : (item.IsSquare ? _itemWidth : _itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO);
                        CachedImage img = new CachedImage
                        {
                            LoadingPlaceholder = imgbackground,
                            ErrorPlaceholder = imgbackground,
                            WidthRequest = _itemWidth,
                            RetryCount = 1,
                            RetryDelay = 200,
                            CacheType = FFImageLoading.Cache.CacheType.All,
                            HeightRequest = imgHeight,
                            Aspect = Aspect.AspectFill,
                            DownsampleWidth = _itemWidth,
                            DownsampleHeight = imgHeight,
                            DownsampleToViewSize = true,
                            Source = IsRfu ? item.IMG_BANNER : (item.IsSquare ? item.IMG_PRODUCT_SQUARE : item.IMG_PRODUCT_PORTRAIT),
                        };
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            img.IsOpaque = true;
                        }
                        // End alignment keeps the name and button at the bottom of the card, under
                        // the image.
                        var stackLayout = new StackLayout
                        {
                            Padding = new Thickness(5),
                            Spacing = 0,
                            VerticalOptions = LayoutOptions.End,
                        };


                        var productName = new Label { FontSize = 14, FontAttributes = FontAttributes.Bold, Text = item.Name, LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(0, 5) };

                        bool movieDetail = false;
                        try
                        {
                            if (App.Root.RootDetail.CurrentPage is MainPage)
                            {
                                MainPage mainPage = (MainPage)App.Root.RootDetail.CurrentPage;
                                if (mainPage.CurrentPage is BaseNavigationPage && ((BaseNavigationPage)mainPage.CurrentPage).CurrentPage is HomePage)
                                {
                                    movieDetail = true;
                                    frame.BackgroundColor = Color.White;
                                    productName.Style = (Style)Application.Current.Resources["LightGrayLabel"];
                                }
                            }
                        }
                        catch (Exception ee)
                        {
                            // Errors in this branch are reported through ToastHelper, while the
                            // Grid branch writes them to DebugHelper.
                            ToastHelper.SendToastError(ee);
                        }
                        if (!movieDetail)
                        {
                            frame.BackgroundColor = (item.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_SECONDARY : Color.White);
                            productName.Style = (item.Category == ProductCategoryEnum.Movie ? (Style)Application.Current.Resources["WhiteLabel"] : (Style)Application.Current.Resources["LightGrayLabel"]);
                        }

                        try
                        {
                            stackLayout.Children.Add(productName);
                        }
                        catch (Exception ee)
                        {
                            ToastHelper.SendToastError(ee);
                        }

                        if (item.HasButton && HasButton)
                        {
                            // PurchaseButton takes its text and product directly. Its colors are
                            // applied to InnerLayout rather than to the button itself.
                            PurchaseButton button = new PurchaseButton
                            {
                                Text = item.ButtonDisplay,
                                Product = item.Product
                            };
                            movieDetail = false;
                            try
                            {
                                if (App.Root.RootDetail.CurrentPage is MainPage)
                                {
                                    MainPage mainPage = (MainPage)App.Root.RootDetail.CurrentPage;
                                    if (mainPage.CurrentPage is BaseNavigationPage && ((BaseNavigationPage)mainPage.CurrentPage).CurrentPage is HomePage)
                                    {
                                        movieDetail = true;
                                        button.InnerLayout.BackgroundColor = Color.White;
                                    }
                                }
                            }
                            catch (Exception ee)
                            {
                                ToastHelper.SendToastError(ee);
                            }
                            if (!movieDetail)
                            {
                                button.InnerLayout.BackgroundColor = (item.Category == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_SECONDARY : Color.White);
                            }
                            if (IsRfu)
                            {
                                button.HorizontalOptions = LayoutOptions.End;

                            }
                            try
                            {
                                stackLayout.Children.Add(button);
                            }
                            catch (Exception ee)
                            {
                                ToastHelper.SendToastError(ee);
                            }

                        }

                        // Stacks the image above the text block with no gaps, so the frame's
                        // shadow wraps the whole card.
                        var innerLayout = new StackLayout
                        {
                            Margin = new Thickness(0),
                            Padding = new Thickness(0),
                            Spacing = 0,

                        };
                        try
                        {
                            innerLayout.Children.Add(img);
                            innerLayout.Children.Add(stackLayout);
                        }
                        catch (Exception ee)
                        {
                            ToastHelper.SendToastError(ee);
                        }


                        frame.Content = innerLayout;
                        frame.HasShadow = true;
                        frame.ClassId = item.Id;

                        if ((Content as StackLayout).Children.Count() + queuedCards < 20)
                        {
                            // On iOS the frame is added immediately on the current thread. Other
                            // platforms post the add to the main thread and then resize the host
                            // ViewCell.
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                try
                                {
                                    (Content as StackLayout).Children.Add(frame);
                                    (Content as StackLayout).HeightRequest = frame.HeightRequest;
                                }
                                catch (Exception ee)
                                {
                                    BelreNo.DebugHelper.WriteLineError(ee);
                                }
                            }
                            else
                            {
                                queuedCards++;

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        (Content as StackLayout).Children.Add(frame);
                                        ((Parent.Parent as ViewCell)).ForceUpdateSize();

                                    }
                                    catch (Exception ee)
                                    {
                                        BelreNo.DebugHelper.WriteLineError(ee);
                                    }
                                });
                            }
                        }

                    }
                }
                // ItemsSource is the same list object the caller passed in, so this clearing is
                // visible to the caller as well. It is what makes the next UpdateView take the
                // service path, or add nothing for "-99".
                ItemsSource.Clear();
            }
            catch (Exception ee)
            {
                // Any failure, including one raised after an awaited service call, is only logged
                // here, because an async void method has no caller to rethrow to.
                BelreNo.DebugHelper.WriteLineError(ee);
            }

        }
    }
}
