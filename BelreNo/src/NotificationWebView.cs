/*
 * A transparent WebView that shows HTML handed to its Update delegate and can open the phone
 * dialer.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class NotificationWebView : WebView
    {
        public Action<string> Update;

        public NotificationWebView()
        {
            Update = BindWebViewHtmlData;
            BackgroundColor = Color.Transparent;
        }

        public void InvokeAction(string phone)
        {
            // Adds "+" unless the number already contains one anywhere, so 66812 becomes +66812.
            phone = phone.Contains("+") ? phone : ("+" + phone);

            Device.OpenUri(new Uri("tel:" + phone));
        }

        void BindWebViewHtmlData(string html)
        {
            Source = new HtmlWebViewSource { Html = html };
        }
    }
}
