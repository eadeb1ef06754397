/*
 * A WebView carrying settings and callbacks for showing a YouTube video. Update and Clear start as
 * no-op actions so they can be invoked before anything assigns them, and full screen is allowed by
 * default.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class VideoWebView : WebView
    {
        string _youtubeSource;

        public VideoWebView()
        {
            Clear = () => { };
            Update = () => { };
            AllowFullScreen = true;
        }

        public Action Update { get; set; }
        public Action Clear { get; set; }
        public bool AllowFullScreen { get; set; }
        public string YoutubeSource
        {
            get { return _youtubeSource; }
            set
            {
                _youtubeSource = value;
                // Raises change notification so bindings on this view see the new source; the
                // other properties raise none.
                OnPropertyChanged(nameof(YoutubeSource));
            }
        }

        public string YoutubeUrl { get; set; }
        public ProductDetailPage Context { get; set; }
        public Action FullScreenAction { get; set; }
        public Action NormalscreenAction { get; set; }
        public ProductCarouselBanner CarouselVideoContext { get; set; }
    }
}
