/*
 * Android renderer for Xamarin.Forms web views that hides the native view's vertical and
 * horizontal scroll bars.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

namespace BelreNo.Droid
{
    public class NotificationWebViewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // Set after the base call, so each element change reapplies them.
            VerticalScrollBarEnabled = false;
            HorizontalScrollBarEnabled = false;
        }
    }
}
