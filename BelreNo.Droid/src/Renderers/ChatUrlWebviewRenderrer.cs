/*
 * Hosts the ChatUrlWebview control in a native Android WebView with JavaScript and DOM storage
 * turned on. It loads App.ContactUrl whenever a new element is attached and ignores load errors.
 * When the element is replaced, the jsBridge interface is removed and the old element's Cleanup
 * runs. JavascriptWebViewClient evaluates a given script after each page finishes loading.
 */
using System;
using Android.Webkit;
using BelreNo;
using BelreNo.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class ChatUrlWebviewRenderrer : ViewRenderer<ChatUrlWebview, Android.Webkit.WebView>
    {
        private const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";
        private Android.Content.Context _context;

        protected override void OnElementChanged(ElementChangedEventArgs<ChatUrlWebview> e)
        {
            base.OnElementChanged(e);

            // The WebView is created once, on the first element change, with the application
            // context; later changes reuse it.
            if (Control == null)
            {
                Android.Webkit.WebView webView = new Android.Webkit.WebView(Android.App.Application.Context);
                webView.Settings.JavaScriptEnabled = true; // use javascript
                webView.SetWebViewClient(new SSLTolerentWebViewClient());
                SetNativeControl(webView);
            }
            if (e.OldElement != null)
            {
                Control.RemoveJavascriptInterface("jsBridge");
                e.OldElement.Cleanup();
            }
            if (e.NewElement != null)
            {
                Control.Settings.DomStorageEnabled = true;
                try
                {
                    Control.LoadUrl(App.ContactUrl);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    public class JavascriptWebViewClient : WebViewClient
    {
        string _javascript;

        public JavascriptWebViewClient(string javascript)
        {
            _javascript = javascript;
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);
            // Runs after every finished page load, with no result callback.
            view.EvaluateJavascript(_javascript, null);
        }
    }

}
