/*
 * Web view of the video popup. Play shows HTMLString and raises Init with it for the platform
 * renderer; Clean empties the page, and the renderer adds its own step to it.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class YoutubeWebView : WebView
    {
        public string HTMLString { get; set; }

        public event Action<string> Init;

        public Action Clean { get; set; }

        public YoutubeWebView()
        {
            Clean = () => Source = new HtmlWebViewSource { Html = string.Empty };
        }

        public void Play()
        {
            Source = new HtmlWebViewSource { Html = HTMLString };
            Init?.Invoke(HTMLString);
        }
    }
}
