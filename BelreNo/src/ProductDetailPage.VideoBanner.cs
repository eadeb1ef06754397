/*
 * Sets up the product page's banner video and its hand-off to a full-screen popup. LoadBannerVideo
 * may first fetch YouTube oEmbed data into the product, then gives the banner player its HTML, URL
 * and two callbacks. The full-screen callback runs VideoTapped, and the normal-screen callback
 * restores the inline banner. IsFullScreen and IsPlayingMovie record which mode is active.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace BelreNo
{
    public partial class ProductDetailPage : ContentPage
    {
        private void VideoTapped()
        {
            // Runs on the main thread because the player's FullScreenAction callback also reaches
            // this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                GoogleAnalyticService.TrackProductPerformance(_viewModel.Product.ProductName, "Video Viewed", App.Identity.Msisdn);
                DismissVideo();
                fullScreenPopup = new FullScreenVideoPopup(_viewModel);
                // The push is not awaited, so IsFullScreen becomes true as soon as the push
                // starts.
                Navigation.PushPopupAsync(fullScreenPopup);
                IsFullScreen = true;
            });
        }

        /// <summary>
        /// The width is captured here and reused later to restore the banner's bounds when leaving
        /// full screen.
        /// </summary>
        private async void LoadBannerVideo(double width)
        {
            try
            {
                if (_viewModel.HasVideo)
                {
                    if (_viewModel.IsYoutube)
                    {

                        // A failed oEmbed request is only logged, and setup continues with
                        // Product.Youtube unchanged.
                        try
                        {
                            // A null VID_BANNER is sent as an empty url parameter.
                            var url = $"https://www.youtube.com/oembed?url={Uri.EscapeDataString(_viewModel.Product.Metadata.VID_BANNER ?? string.Empty)}&format=json";
                            using var client = new HttpClient();
                            var response = await client.GetAsync(url);
                            if (response.IsSuccessStatusCode)
                            {

                                var result = await response.Content.ReadAsStringAsync();
                                _viewModel.Product.Youtube = JsonConvert.DeserializeObject<YoutubeItem>(
                                    result);
                            }

                        }
                        catch (Exception e)
                        {
                            DebugHelper.WriteLineError(e);
                        }

                    }

                    // Non-YouTube videos also reach this point and get the same player setup.
                    IsYoutubeInitialized = true;
                    BANNER_PICTURE_PLAY.IsVisible = true;

                    BANNER_VIDEO.YoutubeSource = _viewModel.YoutubeHtml;

                    // "&rel=0" is appended as an extra query parameter.
                    var uri = _viewModel.YoutubeVideoUrl + "&rel=0";

                    BANNER_VIDEO.YoutubeUrl = uri;
                    BANNER_VIDEO.Context = this;
                    BANNER_VIDEO.FullScreenAction = () =>
                    {
                        VideoTapped();
                    };

                    BANNER_VIDEO.NormalscreenAction = () =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Resizes the banner back to the load-time width and the banner image
                            // height.
                            AbsoluteLayout.SetLayoutBounds(BANNER_VIDEO,
                        new Rectangle(0, 0, width, _viewModel.IMG_BANNER_HEIGHT));
                            GoogleAnalyticService.TrackProductPerformance(_viewModel.Product.ProductName, "Video Viewed", App.Identity.Msisdn);
                            IsFullScreen = false;
                            IsPlayingMovie = true;
                            BANNER_VIDEO?.Update();

                            BANNER_VIDEO.IsVisible = true;
                        });
                    };
                    // Checked only after the callbacks are attached, so PlayVideo starts with both
                    // screen modes already wired.
                    if (isPlayVideo)
                    {
                        PlayVideo();
                    }
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e);
            }
        }
    }
}
