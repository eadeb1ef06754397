/*
 * Drives a product banner that shows a carousel of product view models and can play a product's
 * video inline over it. The two constructors set up two modes. The parameterless one wires
 * BannerCarouselView, which is fed through ItemsSource and advanced by Animate. The one taking a
 * flag wires SPCarouselView, which is fed through SuccessItemsSource and stepped by left and right
 * arrow taps. In both modes a Position change stores the current item in Selected and shows the
 * play button only for items with a video; tapping it may fetch YouTube oEmbed data before
 * PlayVideo swaps the image for the video. PlayVideo sets IsPlayingVideo, which ends the Animate
 * loop, and DismissVideo clears it and restarts Animate, so the two calls work as a pair.
 */
using System;
using BelreNo.Localization;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductCarouselBanner : ContentView
    {
        /// <summary>
        /// Read once by the constructors when they call NavigationPage.SetHasNavigationBar, and
        /// passed on to the banner pages opened from SeeAllClicked. Setting it after construction
        /// only changes what SeeAllClicked passes.
        /// </summary>
        public bool HideNavigationBar { get; set; }
        /// <summary>
        /// Used only as an analytics label and, in SeeAllClicked, to choose which banner page to
        /// open.
        /// </summary>
        public ProductCategoryEnum Category { get; set; }
        /// <summary>
        /// Set by the Position handlers to the item under the current position; DismissVideo does
        /// nothing while it is still null.
        /// </summary>
        public ProductViewModel Selected { get; set; }
        /// <summary>
        /// True from PlayVideo until DismissVideo or a failed oEmbed request clears it; while true,
        /// the Animate loops stop at their next check.
        /// </summary>
        public bool IsPlayingVideo { get; set; }
        public bool IsFromSuccessPost { get; set; }
        public bool IsFullScreen { get; set; }
        /// <summary>
        /// Set when the user picks a position; only Animate_old reads it, to hold the automatic
        /// scroll back for one extra second.
        /// </summary>
        bool resetAnimation = false;
        /// <summary>
        /// The getter uses an "as" cast, so it returns null both when nothing is set and when the
        /// carousel holds a collection of another type.
        /// </summary>
        public ObservableCollection<ProductViewModel> ItemsSource {
            get => BannerCarouselView.ItemsSource as ObservableCollection<ProductViewModel>;
            set
            {
                // The whole setter body is queued on the main thread, so a get that runs right
                // after a set can still return the previous collection.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {

                    // The shorter side of the main page is used as the banner width, so the banner
                    // keeps a portrait width in landscape; for example, an 800 by 400 page gives a
                    // width of 400.
                    var _realWidth = Application.Current.MainPage.Width;
                    if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                        _realWidth = Application.Current.MainPage.Height;
                    // Success-post banners use their own width-to-height ratio; either way, the
                    // height is the width times that ratio.
                    if (IsFromSuccessPost)
                    {

                        OuterContent.WidthRequest = _realWidth;
                        OuterContent.HeightRequest = _realWidth * Constant.SUCCESS_POST_IMG_BANNER_WIDTH_TO_HEIGHT_RATIO;
                    }
                    else
                    {
                        OuterContent.WidthRequest = _realWidth;
                        OuterContent.HeightRequest = _realWidth * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO;
                    }

                    // Centres the 48 by 48 play button in the banner; with a width of 400 its left
                    // edge is at 400 / 2 - 24 = 176, and its top is found the same way from the
                    // height.
                    AbsoluteLayout.SetLayoutBounds(BANNER_PICTURE_PLAY, new Rectangle(OuterContent.WidthRequest / 2 - 24, OuterContent.HeightRequest / 2 - 24, 48, 48));
                        // The collection is assigned after the sizes are set, so the first items
                        // are laid out at the new banner size.
                        BannerCarouselView.ItemsSource = value;
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine($"ProductCarouselBanner ItemSource() Tapped ===> {ex.Message}\n{ex.StackTrace}");
                    }
                });
            }
        }
        /// <summary>
        /// Same sizing as ItemsSource, but it runs at once on the calling thread rather than being
        /// queued, and it feeds SPCarouselView instead.
        /// </summary>
        public ObservableCollection<ProductViewModel> SuccessItemsSource {
            get => SPCarouselView.ItemsSource as ObservableCollection<ProductViewModel>;
            set
            {
                try
                {

                    var _realWidth = Application.Current.MainPage.Width;
                    if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                        _realWidth = Application.Current.MainPage.Height;
                    if (IsFromSuccessPost)
                    {

                        OuterContent.WidthRequest = _realWidth;
                        OuterContent.HeightRequest = _realWidth * Constant.SUCCESS_POST_IMG_BANNER_WIDTH_TO_HEIGHT_RATIO;
                    }
                    else
                    {
                        OuterContent.WidthRequest = _realWidth;
                        OuterContent.HeightRequest = _realWidth * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO;
                    }

                    AbsoluteLayout.SetLayoutBounds(BANNER_PICTURE_PLAY, new Rectangle(OuterContent.WidthRequest / 2 - 24, OuterContent.HeightRequest / 2 - 24, 48, 48));
                    SPCarouselView.ItemsSource = value;
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine($"ProductCarouselBanner ItemSource() Tapped ===> {ex.Message}\n{ex.StackTrace}");
                }
            }
        }
        /// <summary>
        /// Step direction shared by Animate and Animate_old: 1 moves forward and -1 marks that the
        /// last item has been reached.
        /// </summary>
        int multiplier = 1;
        /// <summary>
        /// A single static client serves the oEmbed requests of every banner instance.
        /// </summary>
        static readonly HttpClient httpClient = new HttpClient();
        /// <summary>
        /// In C# a call without arguments resolves to this constructor rather than the one with an
        /// optional flag, so XAML and plain new calls build the main carousel mode.
        /// </summary>
        public ProductCarouselBanner()
        {
            InitializeComponent();


            try
            {
                // The main mode always starts outside success-post mode, so ItemsSource uses the
                // normal banner ratio.
                IsFromSuccessPost = false;

                BANNER_VIDEO.AllowFullScreen = false;
                BANNER_VIDEO.IsVisible = false;
                BANNER_PICTURE_PLAY.IsVisible = false;
                BANNER_VIDEO_CLOSE.IsVisible = false;
                BANNER_VIDEO.AllowFullScreen = true;
                // Gives the video control a way back to this banner.
                BANNER_VIDEO.CarouselVideoContext = this;
                var _realWidth = App.NativeHelper.GetDisplayScreenWidth;
                if (App.NativeHelper.GetDisplayScreenWidth > App.NativeHelper.GetDisplayScreenHeight)
                    _realWidth = App.NativeHelper.GetDisplayScreenHeight;
                var _realHeight = App.NativeHelper.GetDisplayScreenHeight;
                if (App.NativeHelper.GetDisplayScreenWidth > App.NativeHelper.GetDisplayScreenHeight)
                    _realHeight = App.NativeHelper.GetDisplayScreenWidth;


                // A position chosen by the user sets the flag that Animate_old uses to pause its
                // next automatic step.
                BannerCarouselView.PositionSelected += (sender, e) =>
                {
                    resetAnimation = true;
                };
                BannerCarouselView.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "Position")
                    {
                        try
                        {
                            // A negative position is clamped to 0 before it is used as an index.
                            if (BannerCarouselView.Position < 0) BannerCarouselView.Position = 0;
                            // Any exception from indexing, such as a position past the end of a
                            // shorter collection, is caught below and hides the play button.
                            if (ItemsSource?.Count > 0)
                            {
                                ProductViewModel data = ItemsSource[BannerCarouselView.Position];
                                Selected = data;
                                // The play button is shown only for items with a video, and it
                                // follows each change of position.
                                BANNER_PICTURE_PLAY.IsVisible = data.HasVideo;

                            }
                            else BANNER_PICTURE_PLAY.IsVisible = false;
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLineError(ex);
                            BANNER_PICTURE_PLAY.IsVisible = false;
                        }
                    }
                };
                // HideNavigationBar is still false at this point in the constructor, so this
                // always asks for the navigation bar to be shown.
                NavigationPage.SetHasNavigationBar(this, !HideNavigationBar);

                BANNER_PICTURE_PLAY.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async obj =>
                    {
                        try
                        {
                            // Without a connection the tap does nothing, and no message is shown.
                            if (App.Connectivity.IsConnected)
                            {
                                // The item is looked up by the current position again instead of
                                // using Selected, so it matches what is on screen at the moment of
                                // the tap.
                                ProductViewModel data = ItemsSource[BannerCarouselView.Position];
                                if (data.HasVideo)
                                {
                                    if (data.IsYoutube)
                                    {
                                        // YouTube embed HTML is fetched only when the product has
                                        // none yet. The response is stored on the product, so a
                                        // later tap can skip the request once that HTML is filled
                                        // in.
                                        if (StringHelpers.IsEmpty(data.Product.Youtube.Html))
                                        {
                                            // The banner video link is URL-escaped and passed to
                                            // the public YouTube oEmbed endpoint; a null link
                                            // becomes an empty query value.
                                            var url = $"https://www.youtube.com/oembed?url={Uri.EscapeDataString(data.Product.Metadata.VID_BANNER ?? string.Empty)}&amp;showinfo=0&format=json&fs=1";
                                            using (HttpResponseMessage response = await httpClient.GetAsync(url))
                                            if (response.IsSuccessStatusCode)
                                            {
                                                var body = await response.Content.ReadAsStringAsync();
                                                data.Product.Youtube = JsonConvert.DeserializeObject<YoutubeItem>(body);
                                                // The video plays only after the oEmbed result has
                                                // been stored, so PlayVideo can read the new HTML
                                                // through the view model.
                                                PlayVideo(data);
                                                IsFullScreen = false;
                                            }
                                            else
                                            {
                                                // On a failed response nothing is played: the image
                                                // stays up and the user gets a toast.
                                                IsPlayingVideo = false;
                                                App.Toast.SendToast("Video not available");
                                            }

                                        }
                                        else
                                        {

                                            PlayVideo(data);
                                            // After PlayVideo this resets the full-screen flag,
                                            // because playback starts inline.
                                            IsFullScreen = false;
                                        }

                                    }
                                    else
                                    {
                                        // Videos that are not on YouTube skip the oEmbed request
                                        // and play directly.
                                        PlayVideo(data);
                                        IsFullScreen = false;
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"ProductCarouselBanner ProductCarouselBanner() Command ===> {ex.Message}\n{ex.StackTrace}");
                        }
                    })
                });

            }
            catch (Exception ex)
            {
                // A setup failure is reported as a toast instead of stopping construction.
                ToastHelper.SendToastError(ex);
            }

            // Only this constructor subscribes to the app-wide "StopVideo" message, which closes
            // any inline video; the success-post mode does not react to it.
            MessagingCenter.Subscribe<App>(this, "StopVideo", (obj) =>
            {
                DismissVideo();
            });
        }
        /// <summary>
        /// Builds the success-post mode. SPCarouselView replaces BannerCarouselView whatever the
        /// flag is, and the arrows are shown only when the flag is true.
        /// </summary>
        public ProductCarouselBanner(bool isSuccessPost = false)
        {
            InitializeComponent();

            try
            {
                BannerCarouselView.IsVisible = false;
                SPCarouselView.IsVisible = true;
                // Set before any collection is assigned, so SuccessItemsSource and ItemsSource
                // pick the success-post ratio when the flag is true.
                IsFromSuccessPost = isSuccessPost;
                if (isSuccessPost)
                {
                    SeeAllLabel.IsVisible = false;
                    arrowRight.IsVisible = true;
                    arrowLeft.IsVisible = true;
                }



                BANNER_VIDEO.AllowFullScreen = false;
                BANNER_VIDEO.IsVisible = false;
                BANNER_PICTURE_PLAY.IsVisible = false;
                BANNER_VIDEO_CLOSE.IsVisible = false;
                BANNER_VIDEO.AllowFullScreen = true;
                BANNER_VIDEO.CarouselVideoContext = this;
                var _realWidth = Application.Current.MainPage.Width;
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                    _realWidth = Application.Current.MainPage.Height;
                var _realHeight = Application.Current.MainPage.Height;
                if (Application.Current.MainPage.Width > Application.Current.MainPage.Height)
                    _realHeight = Application.Current.MainPage.Width;

                SPCarouselView.PositionSelected += (sender, e) =>
                 {
                     resetAnimation = true;
                 };
                // Same Position handling as in the main mode, but it reads SuccessItemsSource, so
                // Selected comes from the success carousel.
                SPCarouselView.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "Position")
                    {
                        try
                        {
                            if (SPCarouselView.Position < 0) SPCarouselView.Position = 0;
                            if (SuccessItemsSource?.Count > 0)
                            {
                                ProductViewModel data = SuccessItemsSource[SPCarouselView.Position];
                                Selected = data;
                                BANNER_PICTURE_PLAY.IsVisible = data.HasVideo;
                            }
                            else BANNER_PICTURE_PLAY.IsVisible = false;
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLineError(ex);
                            BANNER_PICTURE_PLAY.IsVisible = false;
                        }
                    }
                };

                TapGestureRecognizer right = new TapGestureRecognizer();
                // The right arrow wraps around: with 3 items it goes from position 2 back to 0.
                // With a single item it resets to 0 and hides both arrows, because there is
                // nothing to step through.
                right.Tapped += (s, e) =>
           {
               try
               {
                                GoogleAnalyticService.TrackEvent(this, "Product", "tap right icon", Category.ToString());
                   if (SPCarouselView.ItemsSource != null)
                   {
                       // The count is read from SuccessItemsSource, so a carousel source that is
                       // not an ObservableCollection makes this throw, and the handler below
                       // catches it.
                       if (SuccessItemsSource.Count > 1)
                       {
                           if (SPCarouselView.Position + 1 <= SuccessItemsSource.Count - 1)
                           {

                               SPCarouselView.Position += 1;
                                        }
                           else
                           {
                               SPCarouselView.Position = 0;
                                        }
                       }
                       else
                       {
                           SPCarouselView.Position = 0;
                           arrowRight.IsVisible = false;
                           arrowLeft.IsVisible = false;
                       }
                   }
               }
               catch (Exception ex)
               {
                   DebugHelper.WriteLine($"ProductCarouselBanner ProductCarouselBanner() Tapped ===> {ex.Message}\n{ex.StackTrace}");
               }
           };
                arrowRight.GestureRecognizers.Add(right);

                TapGestureRecognizer left = new TapGestureRecognizer();
                // The left arrow mirrors the right one: from position 0 it wraps to the last item,
                // for example position 2 with 3 items.
                left.Tapped += (s, e) =>
                {
                    try
                    {
                                GoogleAnalyticService.TrackEvent(this, "Product", "tap right icon", Category.ToString());
                        if (SPCarouselView.ItemsSource != null)
                        {
                            if (SuccessItemsSource.Count > 1)
                            {
                                if (SPCarouselView.Position - 1 >= 0)
                                {
                                    SPCarouselView.Position += -1;
                                }
                                else
                                {
                                    SPCarouselView.Position = SuccessItemsSource.Count - 1;
                                }
                            }
                            else
                            {
                                SPCarouselView.Position = 0;
                                arrowRight.IsVisible = false;
                                arrowLeft.IsVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine($"ProductCarouselBanner ProductCarouselBanner() Tapped ===> {ex.Message}\n{ex.StackTrace}");
                    }
                };
                arrowLeft.GestureRecognizers.Add(left);

                NavigationPage.SetHasNavigationBar(this, !HideNavigationBar);
                SeeAllLabel.Text = TextResources.SeeAll;
                // Same play flow as in the main mode, but it reads from SuccessItemsSource and
                // SPCarouselView, and its oEmbed URL leaves out the fs parameter.
                BANNER_PICTURE_PLAY.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async obj =>
                    {
                        try
                        {
                            if (App.Connectivity.IsConnected)
                            {

                                ProductViewModel data = SuccessItemsSource[SPCarouselView.Position];
                                if (data.HasVideo)
                                {
                                    if (data.IsYoutube)
                                    {
                                        if (StringHelpers.IsEmpty(data.Product.Youtube.Html))
                                        {

                                            var url = $"https://www.youtube.com/oembed?url={Uri.EscapeDataString(data.Product.Metadata.VID_BANNER ?? string.Empty)}&amp;showinfo=0&format=json";
                                            using (HttpResponseMessage response = await httpClient.GetAsync(url))
                                            if (response.IsSuccessStatusCode)
                                            {
                                                BANNER_VIDEO.FullScreenAction = () => 
                                                                {                                             
                                                                    Device.BeginInvokeOnMainThread(() =>
                                                                    {
                                                                                            GoogleAnalyticService.TrackProductPerformance(SuccessItemsSource[SPCarouselView.Position].Product.ProductName, "Video Viewed", App.Identity.Msisdn);
                                                                        Navigation.PushPopupAsync(new FullScreenVideoPopup(SuccessItemsSource[SPCarouselView.Position]));
                                                                        IsFullScreen = true;
                                                                    });


                                                                };
                                                // The response body is deserialized straight into
                                                // the product's YouTube item and replaces the one
                                                // that had no HTML.
                                                var body = await response.Content.ReadAsStringAsync();
                                                data.Product.Youtube = JsonConvert.DeserializeObject<YoutubeItem>(body);
                                                PlayVideo(data);
                                                IsFullScreen = false;
                                            }
                                            else
                                            {
                                                IsPlayingVideo = false;
                                                // Both flags are cleared when the request fails, so
                                                // neither auto-scroll nor the full-screen state
                                                // stays blocked.
                                                IsFullScreen = false;
                                                App.Toast.SendToast("Video not available");
                                            }

                                        }
                                        else
                                        {
                                            PlayVideo(data);
                                            IsFullScreen = false;
                                        }
                                    }
                                    else
                                    {
                                        PlayVideo(data);
                                        IsFullScreen = false;
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"ProductCarouselBanner ProductCarouselBanner() Tapped ===> {ex.Message}\n{ex.StackTrace}");
                        }
                    })
                });

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductCarouselBanner ProductCarouselBanner() Tapped ===> {ex.Message}\n{ex.StackTrace}");
            }
        }
        /// <summary>
        /// The close button and the "StopVideo" message both use DismissVideo with animation
        /// enabled.
        /// </summary>
        void CloseVideoClicked(object sender, EventArgs e) => DismissVideo();
        /// <summary>
        /// Hides the inline video and brings back the play button for the selected item. It clears
        /// the playing and full-screen flags and restarts Animate unless disableAnimation is true
        /// or a loop is already running. Does nothing while Selected is null.
        /// </summary>
        public void DismissVideo(bool disableAnimation = false)
        {
            if (Selected != null)
            {
                try
                {
                    BANNER_VIDEO.IsVisible = false;
                    // The play button state comes from Selected and not from the current position,
                    // so it shows whatever was recorded at the last Position change.
                    BANNER_PICTURE_PLAY.IsVisible = Selected.HasVideo;
                    BANNER_VIDEO_CLOSE.IsVisible = false;
                    SeeAllLabel.IsVisible = true;
                    // Clears the video control's content so that playback stops instead of only
                    // being hidden.
                    BANNER_VIDEO.Clear();
                    IsPlayingVideo = false;
                    IsFullScreen = false;

                    // The IsAnimateRunning check keeps a second loop from starting, which would
                    // otherwise advance the carousel twice as often.
                    if (!disableAnimation && !IsAnimateRunning)
                    {
                        Animate();
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine($"ProductCarouselBanner DismissVideo() ===> {ex.Message}\n{ex.StackTrace}");
                }
            }
        }
        /// <summary>
        /// Shows the video control over the banner, loads the item's video and sets IsPlayingVideo,
        /// which ends any running Animate loop after its current delay.
        /// </summary>
        public void PlayVideo(ProductViewModel data)
        {
            try
            {
                BANNER_VIDEO.IsVisible = true;
                BANNER_PICTURE_PLAY.IsVisible = false;
                BANNER_VIDEO_CLOSE.IsVisible = true;
                            // Going full screen first dismisses the inline video and then sets
                            // IsFullScreen. The order matters: DismissVideo resets IsFullScreen to
                            // false, so setting it earlier would be undone.
                            BANNER_VIDEO.FullScreenAction = () =>
                            {
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                GoogleAnalyticService.TrackProductPerformance(data.Product.ProductName, "Video Viewed", App.Identity.Msisdn);
                                                DismissVideo();
                                                IsFullScreen = true;
                                                Navigation.PushPopupAsync(new FullScreenVideoPopup(data));
                                            });
                            };
                // The embed HTML is passed on only when there is some, and the "Video Viewed"
                // event is tracked only in that case.
                if (!StringHelpers.IsEmpty(data.YoutubeHtml))
                {
                    BANNER_VIDEO.YoutubeSource = data.YoutubeHtml;
                    GoogleAnalyticService.TrackProductPerformance(data.Product.ProductName, "Video Viewed", App.Identity.Msisdn);
                }
                // The URL is always set, with "&rel=0" appended to the view model's video URL as
                // it is.
                BANNER_VIDEO.YoutubeUrl = $"{data.YoutubeVideoUrl}&rel=0";
                // Update is called after both sources are set, so the control loads with the final
                // values.
                BANNER_VIDEO.Update();
                SeeAllLabel.IsVisible = false;
                IsPlayingVideo = true;

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductCarouselBanner PlayVideo() ===> {ex.Message}\n{ex.StackTrace}");
            }
        }
        /// <summary>
        /// Opens the detail page for a tapped banner image. It finds the item whose Id matches the
        /// image's ClassId, looking only in ItemsSource.
        /// </summary>
        public async void ItemClicked(object sender, EventArgs e)
        {
            try
            {
                var control = sender as CachedImage;
                var item = ItemsSource.FirstOrDefault(x => x.Id == control.ClassId);
                // A normal tap pushes a detail page only when one is not already on top, which
                // stops the same kind of page being stacked twice.
                if (item != null && !(App.Root.RootDetail.CurrentPage is ProductDetailPage))
                {
                                GoogleAnalyticService.TrackEvent(this, "Product", "Banner Product", item.Name);
                    await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(item));
                    // In success-post mode the banner sits in a popup, so all popups are closed
                    // once the detail page is open.
                    if (IsFromSuccessPost)
                        await Navigation.PopAllPopupAsync(true);
                }
                else if (item != null && App.Root.RootDetail.CurrentPage is ProductDetailPage && IsFromSuccessPost)
                {
                                GoogleAnalyticService.TrackEvent(this, "Product", "Banner Product", item.Name);
                    await App.Root.Detail.Navigation.PopAsync();
                    await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(item));
                    await Navigation.PopAllPopupAsync(true);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductCarouselBanner ItemClicked() ===> {ex.Message}\n{ex.StackTrace}");
            }
        }
        public bool IsAnimateRunning { get; set; }
        /// <summary>
        /// Auto-advances BannerCarouselView every 2 seconds until a video plays. With 3 items the
        /// positions run 0, 1, 2 and then jump back to 0. With one item or none it resets to 0 and
        /// stops. While ItemsSource is null it keeps waiting without moving.
        /// </summary>
        public async void Animate()
        {
            try
            {
                IsAnimateRunning = true;
                // The flag is checked only once per cycle, so a video started during the delay can
                // still see one more step before the loop ends.
                while (!IsPlayingVideo)
                {
                    await Task.Delay(2000);

                    if (BannerCarouselView.ItemsSource != null)
                    {
                        if (ItemsSource.Count > 1)
                        {

                            // At the last item the multiplier is set to -1, which here only means
                            // "wrap to the start"; the branch below uses it and then sets it back
                            // to 1.
                            if (ItemsSource.Count - 1 == BannerCarouselView.Position)
                                multiplier = -1;
                            else if (BannerCarouselView.Position == 0)
                                multiplier = 1;

                            if (multiplier == -1)
                            {
                                // Transitions are briefly switched off, with a 500 ms pause,
                                // before they are turned back on and the position jumps to 0.
                                BannerCarouselView.AnimateTransition = false;
                                await Task.Delay(500);
                                BannerCarouselView.AnimateTransition = true;
                                BannerCarouselView.Position = 0;
                                BannerCarouselView.AnimateTransition = true;
                                multiplier = 1;
                            }
                            else 
                            {
                                BannerCarouselView.AnimateTransition = true;
                                BannerCarouselView.Position += multiplier;
                            }

                        }
                        else
                        {
                            BannerCarouselView.Position = 0;
                            // The running flag is cleared before the early return, so DismissVideo
                            // can start the loop again later.
                            IsAnimateRunning = false;
                            return;
                        }
                    }
                }
                IsAnimateRunning = false;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductCarouselBanner Animate() ===> {ex.Message}\n{ex.StackTrace}");
                IsAnimateRunning = false;
            }
        }
        /// <summary>
        /// Older loop that moves back and forth instead of wrapping. With 3 items it runs 0, 1, 2,
        /// 1, 0, 1, because the multiplier flips only at either end.
        /// </summary>
        public async void Animate_old()
        {
            try
            {
                IsAnimateRunning = true;
                while (!IsPlayingVideo)
                {
                    await Task.Delay(1500);
                    // After a user swipe it waits an extra second and skips this cycle's step,
                    // because the else applies to the whole block that advances the carousel.
                    if (resetAnimation) 
                    { 
                        await Task.Delay(1000);
                        resetAnimation = false;
                    }
                    else

                    if (BannerCarouselView.ItemsSource != null)
                    {
                        if (ItemsSource.Count > 1)
                        {
                                if (ItemsSource.Count -1 == BannerCarouselView.Position)
                                    multiplier = -1;
                                else if (BannerCarouselView.Position == 0)
                                    multiplier = 1;
                                BannerCarouselView.Position += multiplier;
                        }
                        else
                        {
                            BannerCarouselView.Position = 0;
                            IsAnimateRunning = false;
                            return;
                        }
                    }
                 
                    
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductCarouselBanner Animate() ===> {ex.Message}\n{ex.StackTrace}");
            }
        }
        /// <summary>
        /// Opens the full banner list for the current category, unless a ProductBannerPage is
        /// already on top.
        /// </summary>
        async void SeeAllClicked(object sender, EventArgs e)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, "Product", "Show top banner", Category.ToString());
                if (!(App.Root.RootDetail.CurrentPage is ProductBannerPage))
                {
                    // The All category gets the home banner page; every other category gets
                    // ProductBannerPage, with a flag that is true only for movies.
                    if (Category == ProductCategoryEnum.All)
                                await App.Root.Detail.Navigation.PushAsync(new ProductPage.ProductBannerHomePage(Category, HideNavigationBar));
                    else
                        await App.Root.Detail.Navigation.PushAsync(new ProductBannerPage(Category, HideNavigationBar, Category == ProductCategoryEnum.Movie));
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ProductCarouselBanner ProductCarouselBanner() Tapped ===> {ex.Message}\n{ex.StackTrace}");
            }
        }
    }

}
