/*
 * A horizontally paged strip of product cards. Each product view model is wrapped in a
 * ProductCardIOS and added to productList, and the CollectionChanged handler appends every new
 * card to stackLayout, so the list and the layout stay in the same order. A pan gesture drags the
 * scroll view with the finger, and on release it snaps to the next or previous card or re-centres
 * the current one. Reaching the last card calls LoadMore, which fetches the next page and adds
 * more cards. In banner mode a 7-second timer also advances currentIndex, so the timer and the
 * gesture share the same position.
 */
namespace BelreNo
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    public partial class ProductCardViewHorizontal : ContentView
    {
        public int CategoryId { get; set; }
        public bool IsRFU { get; set; }
        bool IsFromHome { get; set; }
        /// <summary>
        /// Page number for the next LoadMore request; the first call asks for page 2.
        /// </summary>
        private int page = 2;
        public ProductCategoryEnum CategoryEnum { get; set; }
        private ObservableCollection<ProductCardIOS> productList = new ObservableCollection<ProductCardIOS>();
        private PanGestureRecognizer panGesture = new PanGestureRecognizer();
        /// <summary>
        /// Drag distance of the current pan, with TotalX negated so that a positive value means the
        /// content moves forward.
        /// </summary>
        private double currentX = 0.0;
        private int currentIndex = 0;
        /// <summary>
        /// Scroll offset captured when a pan starts; running updates are applied relative to it.
        /// </summary>
        private double currentScrollX = 0;
        private Func<bool> bannerTick;
        /// <summary>
        /// Prevents a second timer from being started for the same banner.
        /// </summary>
        private bool bannerTimerRunning;
        public ProductCardViewHorizontal(ObservableCollection<ProductViewModel> vM, bool isFromHome, bool isBanner = false)
        {
            InitializeComponent();
            panGesture.PanUpdated += PanGesture_PanUpdated;
            stackLayout.GestureRecognizers.Add(panGesture);
            productList.CollectionChanged += ProductList_CollectionChanged;
            IsFromHome = isFromHome;
            foreach (var p in vM)
            {
                productList.Add(new ProductCardIOS(p, IsRFU, IsFromHome));
            }
            if (isBanner && productList.Count > 0)
            {
                // Returning true keeps Device.StartTimer repeating and returning false stops it.
                // With 3 cards the index goes 0, 1, 2, then wraps back to 0.
                bannerTick = () =>
                {
                    // Once detached, the timer stops itself and clears the flag, so OnParentSet
                    // can start it again on reattachment.
                    if (Parent == null)
                    {
                        bannerTimerRunning = false;
                        return false;
                    }
                    try
                    {
                        if (currentIndex < productList.Count - 1)
                        {
                            // ScrollToAsync is not awaited, so the tick returns before the scroll
                            // finishes.
                            scollView.ScrollToAsync(productList[currentIndex += 1], ScrollToPosition.Center, true);
                        }
                        else
                        {
                            scollView.ScrollToAsync(productList[currentIndex = 0], ScrollToPosition.Center, true);
                        }
                        return true;
                    }
                    catch (Exception)
                    {
                        // Exceptions are swallowed and the timer keeps running.
                        return true;
                    }

                };
                bannerTimerRunning = true;
                Device.StartTimer(new TimeSpan(0, 0, 7), bannerTick);
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // A restart happens only in banner mode, only while attached, and only when no timer
            // is already running.
            if (Parent != null && bannerTick != null && !bannerTimerRunning)
            {
                bannerTimerRunning = true;
                Device.StartTimer(new TimeSpan(0, 0, 7), bannerTick);
            }
        }

        private void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // A finger moving left gives a negative TotalX, so diffX is positive and the view
            // scrolls toward later cards.
            var diffX = -e.TotalX;
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    DebugHelper.WriteLine("Started ===> " + e.TotalX.ToString());
                    currentScrollX = scollView.ScrollX;
                    currentX = 0;
                    break;

                case GestureStatus.Running:
                    if (diffX != currentX)
                    {
                        DebugHelper.WriteLine("Running ===> " + e.TotalX.ToString() + " scroll " + scollView.X.ToString() + " sco " + scollView.ScrollX.ToString());
                        // The scroll is not animated, so the content tracks the finger directly.
                        scollView.ScrollToAsync(currentScrollX + diffX, 0, false);
                        currentX = diffX;
                    }

                    break;

                case GestureStatus.Completed:
                     var mainWidt = Application.Current.MainPage.Width;
                    // The snap threshold is 30% of the page width. For a width of 400 it is 120: a
                    // 150 drag moves one card, while a 100 drag re-centres.
                    var portion = mainWidt * 0.3;
                    DebugHelper.WriteLine("Completed ===> " + productList.Count.ToString());
                    if (currentX > portion && currentX > 0 && currentIndex < productList.Count - 1)
                    {
                        currentIndex++;
                        DebugHelper.WriteLine("Completed ===> Index " + currentIndex.ToString());
                        scollView.ScrollToAsync(productList[currentIndex], ScrollToPosition.Center, true);
                        // LoadMore is async void and not awaited; new cards appear whenever it
                        // completes.
                        if (currentIndex == productList.Count() - 1)
                            LoadMore();
                    }
                    else if (currentX < 0 && currentX < -portion && currentIndex > 0)
                    {
                        currentIndex--;
                        DebugHelper.WriteLine("Completed ===> Index " + currentIndex.ToString());
                        scollView.ScrollToAsync(productList[currentIndex], ScrollToPosition.Center, true);
                    }
                    else
                    {
                        // Else just re center
                        scollView.ScrollToAsync(productList[currentIndex], ScrollToPosition.Center, true);
                    }
                    break;

                case GestureStatus.Canceled:
                    DebugHelper.WriteLine("Canceled ===> ");
                    break;
            }
        }

        private void ProductList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // For an Add, NewStartingIndex is the position of the appended card, which is then
            // placed at the end of the stack.
            var product = (sender as ObservableCollection<ProductCardIOS>)[e.NewStartingIndex];
            stackLayout.Children.Add(product);
        }
        public async void LoadMore()
        {
            try
            {
                // Uses CategoryId and page, so CategoryId must be set before the first load.
                var p = await ProductService.ProductsPerSubCategoryPaginated(CategoryId, page);
                if (p != null)
                {
                    if (p?.Count != 0)
                        foreach (var product in p?.Select(x => new ProductViewModel(x, CategoryEnum)).ToList())
                        {
                            productList.Add(new ProductCardIOS(product, IsRFU, IsFromHome));
                        }
                    // The page advances on any non-null result, even an empty one. An exception
                    // leaves it unchanged, so the next call asks for the same page again.
                    page++;
                }
            }
            catch (Exception e)
            {
                // Because the method is async void, errors are logged here rather than reaching
                // the caller.
                DebugHelper.WriteLine("LoadMore ===> " + e.ToString());
            }


        }
    }
    public class StackLayoutCardView : StackLayout { }
}
