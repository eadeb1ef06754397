/*
 * Gives a Forms WebView a default WebChromeClient and turns on JavaScript so that embedded web
 * video can play.
 */
using Android.Webkit;
using Xamarin.Forms.Platform.Android;

namespace BelreNo
{
    public class VideoWebViewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            Control.SetWebChromeClient(new WebChromeClient());
            Control.Settings.JavaScriptEnabled = true;
        }
    }
}
