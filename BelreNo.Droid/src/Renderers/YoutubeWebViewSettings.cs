/*
 * Hooks a YoutubeWebView's events to its native WebView. Init loads the given HTML string
 * directly, Clean replaces the page with empty content, and JavaScript plus playback without a tap
 * are enabled. Errors in setup or in either handler are logged through MessageHelper instead of
 * thrown.
 */
using System;
using BelreNo.Controls;
using BelreNo.Droid.Renderers;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(YoutubeWebView), typeof(YoutubeWebViewSettings))]

namespace BelreNo.Droid.Renderers
{
    public class YoutubeWebViewSettings : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            try
            {
                if (e.OldElement is YoutubeWebView oldView)
                {
                    oldView.Init -= OnInit;
                    oldView.Clean -= OnClean;
                }

                if (e.NewElement != null)
                {
                    var view = Element as YoutubeWebView;



                    // Handlers are added for every new element and use this renderer's
                    // Control.
                    view.Init += OnInit;

                    view.Clean += OnClean;


                }



                if (e.NewElement != null)
                {
                    Control.Settings.JavaScriptEnabled = true;
                    Control.Settings.MediaPlaybackRequiresUserGesture = false;
                }
            }
            catch (System.Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        private void OnInit(string html)
        {
            try
            {
                // The event's argument is the full HTML text, rendered as UTF-8 with
                // no base URL and no history entry.
                Control.LoadDataWithBaseURL(null, html, "text/html", "UTF-8", null);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        private void OnClean()
        {
            try
            {
                // Loading empty HTML replaces the current page, which stops anything
                // it was playing.
                Control.LoadData("", "text/html", "UTF-8");
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element is YoutubeWebView view)
            {
                view.Init -= OnInit;
                view.Clean -= OnClean;
            }
            base.Dispose(disposing);
        }

    }


}
