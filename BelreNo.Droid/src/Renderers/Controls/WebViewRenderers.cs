/*
 * Renderer for WebViewWelratraMarket and DetailNewsWebView that enables JavaScript and DOM storage,
 * tags the user agent and installs a web view client. That client reports page loads to the
 * element and diverts special links. Each started page and each navigation request passes through
 * ProcessingUrlDeeplink, which stops app deep links, raises TriggerNavigating and hands any URL
 * without an http or https scheme to the system. A finished page raises TriggerNavigated once the
 * view reports more than 70 percent progress.
 */
using System;
using BelreNo;
using BelreNo.Controls;
using BelreNo.Droid.Renderers.Controls;
using BelreNo.Models;
using BelreNo.Utils.Helpers;
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using Android.Support.V4.OS;


using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(WebViewWelratraMarket), typeof(WebViewRenderers))]
namespace BelreNo.Droid.Renderers.Controls
{
    public class WebViewRenderers : WebViewRenderer
    {
        #region ctor

        public WebViewRenderers(Context context):base(context)
        {
        }

        #endregion

        internal class MyFormsWebViewClient : FormsWebViewClient
        {
            WebViewRenderers _renderer;
            WebViewWelratraMarket _control;
            public MyFormsWebViewClient(WebViewRenderers renderer, WebViewWelratraMarket control) : base(renderer)
            {
                _renderer = renderer;
                _control = control;
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // For example, a page finishing at progress 100 raises the event, while one the
                // view still rates at 50 does not.
                if (view.Progress > 70)
                {
                    _control.TriggerNavigated();
                }
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                ProcessingUrlDeeplink(view, url);
            }

            public override void OnLoadResource(Android.Webkit.WebView view, string url)
            {
                base.OnLoadResource(view, url);
            }

            /// <summary>
            /// Deep links and non-web links are cancelled here, so they are not processed again
            /// in OnPageStarted; other navigation returns the base result.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
            {
                var url = request.Url.ToString();
                ProcessingUrlDeeplink(view, url);
                if (Constant.IsDeeplink(url) || !IsWebUrl(url))
                    return true;
                return base.ShouldOverrideUrlLoading(view, request);
            }

            static bool IsWebUrl(string url)
            {
                return url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                    || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            }

            void ProcessingUrlDeeplink(Android.Webkit.WebView view, string url)
            {
                if (Constant.IsDeeplink(url))
                {
                    view.StopLoading();
                    _control.TriggerNavigating(url);
                }


                if (!IsWebUrl(url))
                {
                    view.StopLoading();
                    try
                    {
                        Device.OpenUri(new System.Uri(url));
                    }
                    catch (Exception e)
                    {
                        MessageHelper.Console(e);
                        // The toast is in English when App.Identity.Language is Inggris, otherwise
                        // in the other language.
                        ToastHelper.SendToast(
                            App.Identity.Language== UserLanguage.Inggris ?
                            "Request failed , try again later":"Permintaan gagal, coba lagi nanti");
                    }

                }

            }
        }



        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            try
            {
                if (Control != null)
                {
                    Control.Settings.UserAgentString = Control.Settings.UserAgentString + " bimaplus";
                    Control.Settings.JavaScriptEnabled = true;
                    Control.Settings.DomStorageEnabled = true;
                    // A client is installed for each new element, and the user agent suffix is
                    // added on every call.
                    if (e.NewElement != null)
                        Control.SetWebViewClient(new MyFormsWebViewClient(this, (Element as WebViewWelratraMarket)));
                }
            }
            catch (System.Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }


    }

}
