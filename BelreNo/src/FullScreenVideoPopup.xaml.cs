/*
 * Shows a product's promotional video in a popup that asks for landscape while shown and portrait
 * when closed. The constructor stores the product view model, locks the popup open and calls
 * Update. Update measures the page and then, on the main thread, fetches YouTube oEmbed details
 * when needed. It then fills the BANNER_VIDEO control, sets its NormalscreenAction and starts
 * playback through PlayVideo. That action resizes the player, logs a "Video Viewed" event and
 * makes the player visible.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullScreenVideoPopup : PopupPage
    {
        /// <summary>
        /// Read by Update, PlayVideo and the NormalscreenAction closure; only the product
        /// constructor sets it.
        /// </summary>
        ProductViewModel _viewModel;

        static readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// Set only inside Update's main-thread block, so PlayVideo does nothing until that block
        /// has run.
        /// </summary>
        public bool IsYoutubeInitialized { get; set; }

        /// <summary>
        /// Builds the layout only: no view model is stored and Update is not run.
        /// </summary>
        public FullScreenVideoPopup()
        {
            InitializeComponent();
        }
        public FullScreenVideoPopup(ProductViewModel product)
        {
            InitializeComponent();
            _viewModel = product;
            // Turns off the control's own full-screen switch.
            BANNER_VIDEO.AllowFullScreen = false;
            // A tap outside the video does not close the popup.
            CloseWhenBackgroundIsClicked = false;
            Update();
        }

        public void Update()
        {
            try
            {
                // The width is the shorter page side, whatever the orientation; for an 800x400
                // page, width becomes 400.
                double width = App.Current.MainPage.Width;
                if (App.Current.MainPage.Width > App.Current.MainPage.Height) width = App.Current.MainPage.Height;
                double height = App.Current.MainPage.Height;
                if (App.Current.MainPage.Width > App.Current.MainPage.Height) height = App.Current.MainPage.Width;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Without a video the block does nothing and the player keeps its XAML
                        // defaults.
                        if (_viewModel.HasVideo)
                        {
                            if (_viewModel.IsYoutube)
                            {
                                try
                                {
                                    // Asks YouTube's oEmbed endpoint for JSON details of the
                                    // VID_BANNER link.
                                    string url = "https://www.youtube.com/oembed?url=" + Uri.EscapeDataString(_viewModel.Product.Metadata.VID_BANNER ?? string.Empty) + "&format=json&fs=0";
                                    using (HttpResponseMessage response = await _httpClient.GetAsync(url))
                                    {
                                        if (response.IsSuccessStatusCode)
                                        {
                                            string json = await response.Content.ReadAsStringAsync();
                                            // Replaces the product's stored YouTube details only when
                                            // the request succeeds.
                                            _viewModel.Product.Youtube = JsonConvert.DeserializeObject<YoutubeItem>(json);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failed fetch is logged, and setup still continues with
                                    // whatever details the product already held.
                                    DebugHelper.WriteLineError(ex, false);
                                }
                            }
                            // This is set for every video, not only YouTube ones.
                            IsYoutubeInitialized = true;
                            BANNER_VIDEO.YoutubeSource = _viewModel.YoutubeHtml;
                            BANNER_VIDEO.YoutubeUrl = _viewModel.YoutubeVideoUrl + "&rel=0";
                            // The closure captures the shorter-side width measured earlier, so the
                            // player is sized from the page size at the time Update ran.
                            BANNER_VIDEO.NormalscreenAction = () => Device.BeginInvokeOnMainThread(() =>
                            {
                                AbsoluteLayout.SetLayoutBounds(BANNER_VIDEO, new Rectangle(0, 0, width, _viewModel.IMG_BANNER_HEIGHT));
                                // Logged each time the action runs, so each playback start counts
                                // as a view.
                                GoogleAnalyticService.TrackProductPerformance(_viewModel.Product.ProductName, "Video Viewed", App.Identity.Msisdn);
                                if (BANNER_VIDEO != null) BANNER_VIDEO.Update();
                                BANNER_VIDEO.IsVisible = true;
                            });
                            PlayVideo();
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("FullScreenVideoPopup Update() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                });
            }
            catch (Exception exception)
            {
                DebugHelper.WriteLine("ProductDetailPage Update() ===> " + exception.Message + "\n" + exception.StackTrace, true);
            }
        }
        void PlayVideo()
        {
            try
            {
                if (_viewModel.HasVideo && IsYoutubeInitialized)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // On iOS the control is refreshed before the action runs; on other
                            // platforms only the action runs.
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                BANNER_VIDEO.Update();
                                BANNER_VIDEO.NormalscreenAction();
                            }
                            else
                            {
                                BANNER_VIDEO.NormalscreenAction();
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine("FullScreenVideoPopup FullScreenVideoPopup() Command ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        }
                    });
                }
            }
            catch (Exception exception)
            {
                DebugHelper.WriteLine("FullScreenVideoPopup FullScreenVideoPopup() Command ===> " + exception.Message + "\n" + exception.StackTrace, true);
            }
        }

        protected override void OnAppearing()
        {
            // The message goes out before the base appearing logic runs.
            MessagingCenter.Send(this, "LandScape");
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Send(this, "Portraid");
            base.OnDisappearing();
        }
    }
}
