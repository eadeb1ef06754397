/*
 * Web view renderer that, once the native control exists for a new element, enables JavaScript,
 * turns plugins on and installs a default WebChromeClient. The WebView reports page UI events,
 * such as dialogs and progress, through the chrome client. Any exception during setup is logged
 * and the page renders with whatever settings were already applied.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using BelreNo.Droid;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

namespace BelreNo.Droid
{
    public class ProductWebViewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            try
            {
                base.OnElementChanged(e);
                // Settings are applied only while an element is attached and the native control
                // has been created.
                if (e.NewElement != null && Control != null)
                {
                    var webView = Control;
                    webView.Settings.JavaScriptEnabled = true;
                    webView.Settings.SetPluginState(WebSettings.PluginState.On);
                    webView.SetWebChromeClient(new WebChromeClient());
                }
            }
            catch (System.Exception ex)
            {
                DebugHelper.WriteLine("ProductWebViewRenderer OnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                return;
            }
        }
    }
}
