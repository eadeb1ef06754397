/*
 * Configures the native WebView behind VideoWebView for in-page video. It enables JavaScript, DOM
 * storage, mixed content, a wide viewport with pinch zoom but no on-screen zoom buttons, and
 * playback without a tap. A nested chrome client owns two browser prompts. Location requests show
 * an Allow/Disallow dialog, and an Allow answer is remembered in the client and followed by a page
 * reload. File inputs are forwarded to MainActivity as an activity request, and its result is
 * parsed back into the callback the page is waiting on.
 */
#pragma warning disable CS0618 // Type or member is obsolete
using System;
using Android.Content;
using Android.Webkit;
using BelreNo;
using BelreNo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(VideoWebView), typeof(BelreNo.Droid.Renderers.Android_WebViewSettings))]
namespace BelreNo.Droid.Renderers
{
    [System.Obsolete]
    public class Android_WebViewSettings : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            try
            {
                base.OnElementChanged(e);
                if (Control != null)
                {
                    var element = Element;

                    Control.Settings.JavaScriptEnabled = true;
                    Control.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
                    Control.Settings.SetGeolocationEnabled(true);
                    Control.Settings.LoadWithOverviewMode = true;
                    Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;
                    Control.Settings.DomStorageEnabled = true;
                    var renderPriority = Android.Webkit.WebSettings.RenderPriority.High;
                    Control.Settings.SetRenderPriority(renderPriority);
                    Control.Settings.SetPluginState(Android.Webkit.WebSettings.PluginState.OnDemand);
                    Control.Settings.BuiltInZoomControls = true;
                    Control.Settings.DisplayZoomControls = false;
                    Control.Settings.LoadWithOverviewMode = true;
                    Control.Settings.UseWideViewPort = true;
                    // MediaPlaybackRequiresUserGesture is an API level 17 setting, so it is only
                    // touched when App.NativeHelper.OSVersion is above 16. Turning it off lets
                    // video start without a tap.
                    if (App.NativeHelper.OSVersion > 16)
                    {
                        Control.Settings.MediaPlaybackRequiresUserGesture = false;
                    }
                    // The client gets the hosting activity so its dialog has a window to attach
                    // to, and the native view so it can reload the page after permission is
                    // granted.
                    var client = new MyWebChromeClient(Context as Android.App.Activity, Control);
                    Control.SetWebChromeClient(client);
                }
            }
            catch (System.Exception ex)
            {
                DebugHelper.WriteLine("VideoWebViewRenderer OnElementChanged() ====> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        public class MyWebChromeClient : WebChromeClient
        {
            readonly Context _context;
            Android.Webkit.WebView _webView;
            /// <summary>
            /// Filled only by the Allow button; later prompts from these origins are granted at
            /// once without a dialog.
            /// </summary>
            readonly System.Collections.Generic.HashSet<string> _allowedOrigins = new System.Collections.Generic.HashSet<string>();

            public MyWebChromeClient(Context context, Android.Webkit.WebView webView)
            {
                _context = context;
                _webView = webView;
            }

            public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
            {
                // Disallow does not add the origin, so a refused origin sees the dialog again on its
                // next request. The third callback argument, false, tells the WebView not to keep
                // the decision itself.
                if (!_allowedOrigins.Contains(origin))
                {
                    var builder = new Android.App.AlertDialog.Builder(_context);
                    builder.SetTitle("Location")
                        .SetMessage(string.Format("{0} would like to use your current location", origin))
                        .SetPositiveButton("Allow", (sender, args) =>
                        {
                            callback.Invoke(origin, true, false);
                            _allowedOrigins.Add(origin);

                            // Hack. We need to reload the page for some reason
                            _webView.LoadUrl("javascript:window.location.reload( true )");
                        })
                        .SetNegativeButton("Disallow", (sender, args) => { callback.Invoke(origin, false, false); });
                    var alert = builder.Create();
                    alert.Show();
                }
                else
                {
                    callback.Invoke(origin, true, false);
                }
            }

            public override bool OnShowFileChooser(Android.Webkit.WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
            {
                MainActivity activity = Xamarin.Forms.Forms.Context as MainActivity;
                // Kept until OnActivityResult runs; returning true below promises the WebView that
                // this callback will be answered.
                mUploadMessage = filePathCallback;
                var intent = fileChooserParams.CreateIntent();
                activity.StartActivity(intent, FILECHOOSER_RESULTCODE, OnActivityResult);
                return true;
            }

            IValueCallback mUploadMessage;
            static int FILECHOOSER_RESULTCODE = 1;

            void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
            {
                if (requestCode == FILECHOOSER_RESULTCODE)
                {
                    if (null == mUploadMessage)
                        return;
                    // ParseResult turns the activity result code and returned intent into the
                    // picked file URIs (null on cancel). The field is cleared so a finished
                    // request is never answered twice.
                    mUploadMessage.OnReceiveValue(FileChooserParams.ParseResult((int)resultCode, data));
                    mUploadMessage = null;
                }
            }
        }
    }
}
#pragma warning restore CS0618 // Type or member is obsolete
