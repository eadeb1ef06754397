// Stands in for Mono.Android's Android.Webkit: the native WebView as a holder of its settings, clients and the last
// page it was asked to load (pages are not rendered here), the chrome client's callbacks, cookies and web storage; the
// SSL error a client may proceed past (Android.Net.Http.SslError).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Webkit
{
    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android)";
        public MixedContentHandling MixedContentMode { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool MediaPlaybackRequiresUserGesture { get; set; }

        public void SetGeolocationEnabled(bool flag) { }
        public void SetRenderPriority(RenderPriority priority) { }
        public void SetPluginState(PluginState state) { }

        public sealed class RenderPriority : Java.Lang.Object
        {
            public static readonly RenderPriority High = new RenderPriority();
        }

        public sealed class PluginState : Java.Lang.Object
        {
            public static readonly PluginState On = new PluginState();
            public static readonly PluginState OnDemand = new PluginState();
        }
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public int Progress { get; set; }
        public int ContentHeight { get; set; }
        public string Url { get; private set; }

        public void SetWebChromeClient(WebChromeClient client) { }
        public void SetWebViewClient(WebViewClient client) { }
        public void AddJavascriptInterface(Java.Lang.Object @object, string name) { }
        public void RemoveJavascriptInterface(string name) { }
        public void LoadUrl(string url) { Url = url; }
        public void LoadData(string data, string mimeType, string encoding) { Url = "data:" + mimeType; }
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Url = baseUrl ?? "data:" + mimeType; }
        public void EvaluateJavascript(string script, IValueCallback resultCallback) { }
        public void StopLoading() { }
    }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public sealed class GeolocationPermissions : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }

        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            return false;
        }

        public class FileChooserParams : Java.Lang.Object
        {
            public Intent CreateIntent()
            {
                return new Intent("android.intent.action.GET_CONTENT").AddCategory("android.intent.category.OPENABLE");
            }

            public static Java.Lang.Object ParseResult(int resultCode, Intent data)
            {
                return resultCode == (int)Android.App.Result.Ok ? data?.Data : null;
            }
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnLoadResource(WebView view, string url) { }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }

        // As on Android: a page with a certificate error is not loaded unless the client proceeds.
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        public bool? Proceeded { get; private set; }

        public void Proceed() { Proceeded = true; }
        public void Cancel() { Proceeded = false; }
    }

    public class WebStorage : Java.Lang.Object
    {
        public static WebStorage Instance { get; } = new WebStorage();

        public void DeleteAllData() { }
    }

    // Cookies of the native web views: none are kept on the stand-in, so removing them finds nothing.
    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        public void RemoveAllCookie() { }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension)
        {
            return extension?.ToLowerInvariant() == "pdf" ? "application/pdf" : null;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
        public SslError(string url) { Url = url; }

        public string Url { get; }
    }
}
