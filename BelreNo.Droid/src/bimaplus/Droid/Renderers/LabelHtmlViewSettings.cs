/*
 * Shows a LabelHtmlView's HTML in a transparent, script-enabled Android WebView and sizes the view
 * to fit the content. The renderer loads the element's HtmlCode when the element is attached and
 * again each time the element raises UpdateHtml. Before each load it registers a JSInterface under
 * the name bimaplus, so page scripts can call run with a deep link that goes to the element's
 * InvokeAction. After a page finishes loading, JavascriptWebViewClient waits one second and copies
 * the WebView's content height into the element's HeightRequest.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using BelreNo;
using BelreNo.Controls;
using BelreNo.Utils.Helpers;
using Java.Interop;
using Xamarin.Forms.Platform.Android;

namespace bimaplus.Droid.Renderers
{
    public class LabelHtmlViewSettings : ViewRenderer<LabelHtmlView, WebView>
    {
        public LabelHtmlViewSettings(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<LabelHtmlView> e)
        {
            base.OnElementChanged(e);
            try
            {
                // The native WebView is created only once per renderer and reused when the element
                // is swapped, which is why the old element's bimaplus interface is removed before
                // a new one is added.
                if (Control == null)
                {
                    WebView webView = new WebView(Application.Context);
                    webView.Settings.JavaScriptEnabled = true;
                    webView.SetWebViewClient(new JavascriptWebViewClient(Element));
                    webView.SetBackgroundColor(Color.Transparent);
                    SetNativeControl(webView);
                }
                if (e.OldElement != null)
                {
                    Control.RemoveJavascriptInterface("bimaplus");
                    LabelHtmlView hybridWebView = e.OldElement;
                    hybridWebView.CleanUp();
                }
                if (e.NewElement != null)
                {
                    Control.SetWebViewClient(new JavascriptWebViewClient(Element));
                    // This handler lets the element push new HTML later. The interface is added
                    // again before loading so that the reloaded page can still reach run.
                    Element.UpdateHtml += () =>
                    {
                        Control.AddJavascriptInterface(new JSInterface(Element), "bimaplus");
                        Control.LoadData(Element.HtmlCode, "text/html; charset=utf-8", "UTF-8");
                    };
                    if (!Element.HtmlCode.IsEmpty())
                    {
                        Control.AddJavascriptInterface(new JSInterface(Element), "bimaplus");
                        Control.LoadData(Element.HtmlCode, "text/html; charset=utf-8", "UTF-8");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public class JavascriptWebViewClient : WebViewClient
        {

            LabelHtmlView _element;

            public JavascriptWebViewClient(LabelHtmlView element)
            {
                _element = element;
            }

            public async override void OnPageFinished(WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);
                    // Because this method is async void, any error after the delay reaches only
                    // this catch and never the WebView caller.
                    await Task.Delay(1000);
                    _element.HeightRequest = view.ContentHeight;
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e, false);
                }
            }
        }

        public class JSInterface : Java.Lang.Object
        {
            LabelHtmlView element;

            public JSInterface(LabelHtmlView element)
            {
                try
                {
                    this.element = element;
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e, false);
                }
            }
            [Export]
            [JavascriptInterface]
            public void run(string deeplink)
            {
                try
                {

                    element?.InvokeAction(deeplink);
                }
                catch (Exception e)
                {
                    MessageHelper.Console(e, false);
                }
            }
        }
    }
}
