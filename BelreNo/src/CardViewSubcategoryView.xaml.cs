/*
 * Shows a bound model's products as a horizontal carousel of ProductCardView cards and loads
 * further pages as the last card is reached. Binding a model rebuilds the cards, and the view
 * shows them only in Normal app mode when products exist. The user moves the carousel with a pan
 * gesture, and an optional 8-second timer moves it back and forth. Gestures, the timer and
 * LoadData share currentIndex, which SwitchProduct turns into a centred scroll. SwitchProduct
 * calls LoadData when the index lands on the last card, and the page counter and busy flag stop
 * requests from overlapping.
 */
using BelreNo.Controls;
using BelreNo.Utils.Helpers;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardViewSubcategoryView : BaseSubcategoryView
    {
        public static readonly BindableProperty SubcategoryDataProperty =
            BindableProperty.Create(nameof(SubcategoryData), typeof(ProductContentPageViewModel), typeof(CardViewSubcategoryView), null, BindingMode.OneWay, null, SubcategoryDataBinding);

        /// <summary>
        /// The property-changed callback runs after the new value is stored. It resets currentIndex
        /// to 0 along with clearing the cards, so the index cannot point past the rebuilt list. A
        /// non-null model with no products hides nothing itself, so IsVisible keeps its previous
        /// value.
        /// </summary>
        private static void SubcategoryDataBinding(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (bindable is CardViewSubcategoryView s)
                {
                    if (newValue is ProductContentPageViewModel str)
                    {
                        s.productLayout.Children.Clear();
                        s.currentIndex = 0;
                        s.InitSubcategory(str, false);
                        if (str.ProductList?.Any() == true && App.Identity.AppMode == Models.User.UserAppMode.Normal)
                        {
                            s.IsVisible = true;
                            foreach (var data in str.ProductList)
                                s.productLayout.Children.Add(new ProductCardView(data, false));

                            // Auto-rotation starts only from here, and StartAutoRotate's own flag
                            // keeps later bindings from adding a second timer.
                            if (str.IsAutoRotate)
                                s.StartAutoRotate();
                        }
                    }

                    // bind null
                    if (newValue == null)
                    {
                        s.IsVisible = false;
                        s.productLayout.Children.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        public ProductContentPageViewModel SubcategoryData
        {
            get { return (ProductContentPageViewModel)GetValue(SubcategoryDataProperty); }
            set { SetValue(SubcategoryDataProperty, value); }
        }
        /// <summary>
        /// Next page to request. It starts at 2, so the first LoadData asks for page 2, and it
        /// advances only after a non-empty page arrives.
        /// </summary>
        private int _currentPage = 2;
        /// <summary>
        /// True while a page request is in flight. Every success, failure and early-exit path of
        /// LoadData clears it.
        /// </summary>
        private bool _onProgress;
        private int currentIndex = 0;
        /// <summary>
        /// Pan displacement within the current gesture, in scroll direction: positive means dragged
        /// left, which scrolls forward.
        /// </summary>
        private double currentX;
        /// <summary>
        /// Scroll offset captured when a gesture starts, so Running updates can scroll relative to
        /// it.
        /// </summary>
        private double currentScrollX;
        /// <summary>
        /// pause makes the next timer tick skip its move. rightDirection is the auto-rotate
        /// heading.
        /// </summary>
        bool pause, rightDirection = true;
        private bool _autoRotateStarted;
        public CardViewSubcategoryView()
        {
            InitializeComponent();

            try
            {
                PanGestureRecognizer pan = new PanGestureRecognizer();
                pan.PanUpdated += PanGesture_PanUpdated;
                productLayout.GestureRecognizers.Add(pan);
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        /// <summary>
        /// The timer callback returns true on every path, including the catch, so once started it
        /// runs for the view's whole lifetime. With 3 cards it visits 0→1→2, then 2→1→0, then
        /// forward again. rightDirection flips to false on reaching the last index and to true on
        /// returning to 0. With a single card neither branch fires.
        /// </summary>
        private void StartAutoRotate()
        {
            if (_autoRotateStarted)
                return;
            _autoRotateStarted = true;
            Device.StartTimer(TimeSpan.FromSeconds(8), () =>
            {
                try
                {
                    if (productLayout?.Children?.Any() == true && !pause)
                    {
                        if (rightDirection && currentIndex < productLayout.Children.Count - 1)
                        {
                            currentIndex++;
                            SwitchProduct();
                            rightDirection = !(currentIndex == productLayout.Children.Count - 1);
                        }
                        else if (currentIndex > 0)
                        {
                            currentIndex--;
                            SwitchProduct();
                            rightDirection = currentIndex == 0;
                        }
                    }

                    // A gesture sets pause. This tick has already skipped its move, so clearing
                    // pause here lets the following tick resume rotation.
                    pause = false;
                    return true;
                }
                catch (Exception)
                {
                    pause = false;
                    return true;
                }
            });
        }

        /// <summary>
        /// ScrollToAsync is not awaited, so the scroll and the LoadData check overlap. Animation is
        /// used only on iOS, even when useAnimation is true.
        /// </summary>
        private void SwitchProduct(bool useAnimation = true)
        {
            try
            {
                if (productLayout.Children?.Any() == true)
                {
                    scrollView.ScrollToAsync(productLayout.Children[currentIndex], ScrollToPosition.Center, useAnimation && Device.RuntimePlatform == Device.iOS);
                    // Reaching the last card is the trigger for paging. New cards appended by
                    // LoadData extend the list, so the next forward move has somewhere to go.
                    if (currentIndex == productLayout.Children.Count - 1)
                    {
                        LoadData();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        private void PanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                // TotalX is negated so that dragging left yields a positive offset, which adds to
                // ScrollX and moves forward.
                double x = -e.TotalX;
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        currentScrollX = scrollView.ScrollX;
                        currentX = 0;
                        pause = true;
                        break;
                    case GestureStatus.Running:
                        // Scrolling only when the offset changed avoids issuing a redundant
                        // ScrollToAsync for every identical update.
                        if (x != currentX)
                        {
                            scrollView.ScrollToAsync(currentScrollX + x, 0, false);
                            currentX = x;
                        }

                        pause = true;
                        break;
                    case GestureStatus.Completed:
                        // A swipe must exceed 30% of the main page width to change cards. For
                        // example, with a width of 400 the threshold is 120, so a 150-unit drag
                        // left advances and a 100-unit drag snaps back.
                        var swipeThreshold = Application.Current.MainPage.Width * 0.3;
                        if (currentX > swipeThreshold && currentX > 0 && currentIndex < productLayout.Children.Count - 1)
                        {
                            currentIndex++;
                            SwitchProduct();
                        }
                        else if (currentX < 0 && currentX < -swipeThreshold && currentIndex > 0)
                        {
                            currentIndex--;
                            SwitchProduct();
                        }
                        else
                        {
                            // Below the threshold, this re-centres the current card, undoing the
                            // free scroll done during Running.
                            SwitchProduct();
                        }

                        break;
                    case GestureStatus.Canceled:
                        SwitchProduct();
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        /// <summary>
        /// Forwards to the pan handler so both event routes share the same gesture state.
        /// </summary>
        private void Handle_OnXChanged(object sender, PanUpdatedEventArgs e)
        {
            PanGesture_PanUpdated(sender, e);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
        /// <summary>
        /// When the "Renderer" property changes on a bound view, the carousel returns to the first
        /// card without animation.
        /// </summary>
        private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName.Equals("Renderer") && SubcategoryData != null)
                {
                    currentIndex = 0;
                    SwitchProduct(false);
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        /// <summary>
        /// Requests page _currentPage for the model's CategoryID. Cards are appended on the main
        /// thread because the result arrives from a task continuation. A non-empty page adds cards
        /// and advances the page number. A null or empty page sets CanLoadMore to false, which
        /// stops all further requests. A non-numeric CategoryID makes no request and just releases
        /// the busy flag.
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (_onProgress || !CanLoadMore)
                    return;

                _onProgress = true;
                if (int.TryParse(SubcategoryData.CategoryID, out int id))
                    TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.ProductsPerSubCategory(id, _currentPage, false, false), result =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (result?.Any() == true)
                            {
                                foreach (var data in result)
                                {
                                    productLayout.Children.Add(new ProductCardView(new ProductViewModel(data, SubcategoryData.CategoryEnum), false));
                                }
                                _currentPage++;
                            }
                            else
                                CanLoadMore = false;

                            _onProgress = false;
                        }
                        catch (Exception ex)
                        {
                            _onProgress = false;
                            ex.ShowConsole();
                        }
                    });
                    }, false, false), _ =>
                    {
                        _onProgress = false;
                    });
                else
                    _onProgress = false;
            }
            catch (Exception ex)
            {
                _onProgress = false;
                ex.ShowConsole();
            }
        }
    }
}
