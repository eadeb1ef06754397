/*
 * Shows a subcategory as a carousel of square product images under a wide banner; the carousel can
 * turn by itself every eight seconds and can be dragged by hand. Setting SubcategoryData rebuilds
 * the row, tags each image with its ProductList index in ClassId, and shows either a fixed banner
 * image or the banner of the product at the front. The timer and the pan handler both move
 * products through SwitchProduct. SwitchProduct reorders the row's children and, when there is no
 * fixed banner, updates the banner to match the new front child. The rotateGeneration counter ties
 * each running timer to one setup, so rebinding or detaching quietly stops older timers.
 */
using System;
using System.Linq;
using BelreNo.Controls;
using BelreNo.Models.User;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using FFImageLoading.Work;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubcategoryImageBannerView : BaseSubcategoryView
    {
        public static readonly BindableProperty SubcategoryDataProperty = BindableProperty.Create(
            propertyName: "SubcategoryData",
            returnType: typeof(ProductContentPageViewModel),
            declaringType: typeof(SubcategoryImageBannerView),
            defaultValue: null,
            BindingMode.OneWay,
            null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    var view = bindable as SubcategoryImageBannerView;
                    if (view != null)
                    {
                        if (newValue is ProductContentPageViewModel label && label != null)
                        {
                            view.InitSubcategory(label);
                            // Incrementing the generation makes any timer started for the previous
                            // data stop at its next tick, before the row is rebuilt.
                            view.rotateGeneration++;
                            view.productLayout.Children.Clear();
                            // The old tap recognizer is removed before the new one is added, so
                            // taps on the scroll view run only the current CategoryCommand instead
                            // of one per earlier binding.
                            if (view.categoryTap != null)
                                view.scrollView.GestureRecognizers.Remove(view.categoryTap);
                            view.categoryTap = new TapGestureRecognizer
                            {
                                Command = label.CategoryCommand,
                            };
                            view.scrollView.GestureRecognizers.Add(view.categoryTap);

                            if (label.ProductList?.Any() == true && App.Identity.AppMode == UserAppMode.Normal)
                            {
                                view.bannerView.IsVisible = true;
                                // With no banner metadata, the banner starts as the first
                                // product's ImageBanner and can be changed later by SwitchProduct.
                                // Otherwise the fixed BannerImage is shown and hasBannerImage
                                // keeps SwitchProduct from replacing it.
                                if (StringHelpers.IsEmpty(label.BannerMetadata))    view.bannerView.Source = label.ProductList[0].ImageBanner;
                                else
                                {
                                    view.hasBannerImage = true;
                                    view.bannerView.Source = label.BannerImage;
                                }
                                var index = 0;
                                foreach (var item in label.ProductList)
                                {
                                    // The index string becomes the child's ClassId, which
                                    // SwitchProduct parses back to find the matching product after
                                    // the children have been reordered.
                                    view.productLayout.Children.Add(view.CreateImage(item, index.ToString()));
                                    index++;
                                }

                                if (label.IsAutoRotate)
                                    view.StartAutoRotate();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageHelper.ShowConsole(ex);
                }
            });

        public ProductContentPageViewModel SubcategoryData
        {
            get => (ProductContentPageViewModel)GetValue(SubcategoryDataProperty);
            set => SetValue(SubcategoryDataProperty, value);
        }

        private int currentIndex;
        /// <summary>
        /// Drag state: currentX is the last offset applied during a pan, and currentScrollX is the
        /// scroll position when the pan started.
        /// </summary>
        private double currentX;
        private double currentScrollX;
        /// <summary>
        /// Set by every pan update and by a renderer change. The next timer tick then skips its
        /// switch and clears the flag.
        /// </summary>
        bool pause;
        bool rightDirection = true;
        bool hasBannerImage;
        /// <summary>
        /// Incremented on every rebind, every detach and every StartAutoRotate. A timer keeps
        /// running only while the value it captured is still current.
        /// </summary>
        int rotateGeneration;
        TapGestureRecognizer categoryTap;

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Detaching from the visual tree stops the timer. Reattaching restarts it only when
            // the data auto-rotates and the row already has children.
            if (Parent == null)
                rotateGeneration++;
            else if (SubcategoryData?.IsAutoRotate == true && productLayout.Children?.Any() == true)
                StartAutoRotate();
        }

        public SubcategoryImageBannerView()
        {
            InitializeComponent();
            try
            {
                bannerView.DownsampleWidth = nativeHelper.GetDisplayScreenWidth;
                // The carousel area is half as tall as the screen is wide, and each image is a
                // quarter of the screen width (see CreateImage). On a 400-wide screen this gives a
                // height of 200 and 100-wide images, with 144 of padding on the left and 154 on
                // the right.
                MainView.HeightRequest = nativeHelper.GetDisplayScreenWidth * 0.5;
                var width = nativeHelper.GetDisplayScreenWidth * 0.36;
                productLayout.Padding = new Thickness(width, 0, width + 10, 0);
                var gesture = new PanGestureRecognizer();
                gesture.PanUpdated += PanGesture_PanUpdated;
                productLayout.GestureRecognizers.Add(gesture);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

        void StartAutoRotate()
        {
            // The pre-increment both invalidates any earlier timer and gives this timer its own
            // generation number to compare against.
            var generation = ++rotateGeneration;
            Device.StartTimer(new TimeSpan(0, 0, 8), () =>
            {
                // Returning false ends the Device timer, so a view that is stale or detached stops
                // rotating.
                if (generation != rotateGeneration || Parent == null)
                    return false;
                try
                {
                    if (SubcategoryData?.ProductList != null && !pause)
                    {
                        // Moves right while currentIndex is below the last index and
                        // rightDirection holds; otherwise moves left while currentIndex is above
                        // zero. rightDirection is recomputed after each move so the rotation turns
                        // back at the ends.
                        if (currentIndex < SubcategoryData.ProductList.Count - 1 && rightDirection)
                        {
                            SwitchProduct(true);
                            rightDirection &= !(currentIndex == SubcategoryData.ProductList.Count - 1);
                        }
                        else
                            if (currentIndex > 0)
                        {
                            SwitchProduct(false);
                            rightDirection = currentIndex == 0;
                        }
                    }
                    pause = false;
                    return true;
                }
                catch (Exception)
                {
                    pause = false;
                    return false;
                }
            });
        }

        private void SwitchProduct(bool isRight)
        {
            try
            {
                if (productLayout.Children?.Any() == true)
                {
                    // Products change by reordering children, not by scrolling. A right move sends
                    // the front child to the end, a left move brings the last child to the front,
                    // and the row is then scrolled back to 0. With two or fewer children nothing
                    // is reordered; the front child is only restored and scrolled to.
                    if (productLayout.Children.Count > 2)
                    {
                        if (isRight)
                        {
                            var firstCard = productLayout.Children[0];
                            productLayout.Children.Remove(firstCard);
                            productLayout.Children.Insert(productLayout.Children.Count, firstCard);
                            // A drag may have faded the front child, so its opacity is reset as it
                            // moves to the back.
                            firstCard.Opacity = 1;
                            scrollView.ScrollToAsync(0, 0, false);
                        }
                        else
                        {
                            var lastCard = productLayout.Children[productLayout.Children.Count - 1];
                            productLayout.Children.Remove(lastCard);
                            productLayout.Children.Insert(0, lastCard);
                            scrollView.ScrollToAsync(0, 0, false);
                        }
                    }
                    else
                    {
                        productLayout.Children[0].Opacity = 1;
                        scrollView.ScrollToAsync(0, 0, false);
                    }

                    if (!hasBannerImage)
                    {
                        if (SubcategoryData?.ProductList?.Any() == true)
                        {
                            if (productLayout.Children?.Any() == true)
                            {
                                // ClassId holds the product's original index. After three right
                                // moves in a five-item row the order is 3,4,0,1,2, so the front
                                // ClassId is 3 and the banner shows product 3.
                                bannerView.Source = SubcategoryData.ProductList[int.Parse(productLayout.Children[0].ClassId)].ImageBanner;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }


        void Handle_OnXChanged(object sender, Xamarin.Forms.PanUpdatedEventArgs e)
        {
            // Forwards to the same handler the constructor attaches to the row's pan recognizer,
            // so both sources share one set of drag state.
            PanGesture_PanUpdated(sender, e);
        }

        private void Handle_OnTapped(object sender, EventArgs e)
        {
            // Runs the same CategoryCommand as the recognizer attached in the property callback; a
            // null command is skipped.
            SubcategoryData.CategoryCommand?.Execute(null);
        }

        void PanGesture_PanUpdated(object sender, Xamarin.Forms.PanUpdatedEventArgs e)
        {
            try
            {
                if (productLayout.Children?.Any() == true)
                {
                    // TotalX is negated, so a leftward drag gives a positive x, which scrolls the
                    // row forward.
                    var x = -(e.TotalX);
                    switch (e.StatusType)
                    {
                        case GestureStatus.Started:
                            // The scroll position at drag start anchors every later ScrollToAsync
                            // call, so the row follows the finger by total offset rather than by
                            // small steps.
                            currentScrollX = scrollView.ScrollX;
                            currentX = 0;
                            pause = true;
                            break;
                        case GestureStatus.Running:
                            if (x != currentX)
                            {
                                if (x > 0)
                                {
                                    // Fading is linear over 100 units. A drag of 40 leaves the
                                    // current child at opacity 0.6, and a drag of 40 the other way
                                    // shows the previous child at 0.4.
                                    productLayout.Children[currentIndex].Opacity = 1 - (x / 100);
                                }
                                else
                                    if (x < 0 && currentIndex > 0)
                                {
                                    productLayout.Children[currentIndex - 1].Opacity = -x / 100;
                                }
                                scrollView.ScrollToAsync(currentScrollX + x, 0, false);
                                currentX = x;
                            }
                            pause = true;
                            break;
                        case GestureStatus.Completed:
                            // A drag counts as a switch only beyond 30% of the page width. On a
                            // 400-wide page that is 120, so a leftward drag of 150 moves right,
                            // while a drag of 100 snaps back.
                            var desiredSwitch = Application.Current.MainPage.Width * 0.3;
                            if (currentX > desiredSwitch && currentX > 0)
                                SwitchProduct(true);
                            else
                                if (currentX < -desiredSwitch && currentX < 0)
                            {
                                SwitchProduct(false);
                            }
                            else
                            {
                                // Below the threshold the front child gets full opacity again and
                                // is scrolled back to the centre.
                                productLayout.Children[0].Opacity = 1;
                                scrollView.ScrollToAsync(productLayout.Children[0], ScrollToPosition.Center, false);
                            }
                            break;
                        // A cancelled drag recovers in the same way as a short one.
                        case GestureStatus.Canceled:
                            productLayout.Children[0].Opacity = 1;
                            scrollView.ScrollToAsync(productLayout.Children[0], ScrollToPosition.Center, false);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

        private View CreateImage(ProductViewModel item, string position)
        {
            try
            {
                var size = nativeHelper.GetDisplayScreenWidth * 0.25;
                return new ExtendedFrame
                {
                    ClassId = position,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    CornerRadius = 3,
                    Content = new FFImageLoading.Forms.CachedImage
                    {
                        Source = item.IMG_PRODUCT_SQUARE,
                        LoadingPriority = LoadingPriority.Highest,
                        LoadingPlaceholder = Constant.DEFAULT_IMAGE_SQUARE,
                        ErrorPlaceholder = Constant.DEFAULT_IMAGE_SQUARE,
                        HeightRequest = size,
                        WidthRequest = size,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Aspect = Aspect.Fill,
                        DownsampleToViewSize = true,
                        DownsampleWidth = size,
                    },
                    GestureRecognizers = { new TapGestureRecognizer
                    {
                        // Tapping an image runs that product's own DetailCommand.
                        Command = item.DetailCommand
                    }},
                };
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
                // On failure an empty frame is returned, so the caller still gets a child to add.
                return new ExtendedFrame();
            }
        }
        private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // When the renderer changes, the next timer switch is skipped and the row returns
                // to its start.
                if (e.PropertyName.Equals("Renderer") && SubcategoryData != null)
                {
                    pause = true;
                    if (productLayout.Children?.Any() == true)
                    {
                        scrollView.ScrollToAsync(0, 0, false);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }
    }
}
