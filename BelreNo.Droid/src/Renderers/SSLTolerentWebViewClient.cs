/*
 * Web view client of the chat web view: a page whose certificate the device does not accept (an SSL
 * error) is loaded all the same, where the stock client would stop it.
 */
using Android.Net.Http;
using Android.Webkit;

namespace BelreNo.Droid.Renderers
{
    public class SSLTolerentWebViewClient : WebViewClient
    {
        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            handler.Proceed();
        }
    }
}
