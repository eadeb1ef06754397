/*
 * Part of the product pages that shows an HTML text (the how-to or article body): Update loads the
 * given HTML. Data holds the product the text belongs to.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class ProductDetailViewWeb : ContentView
    {
        public object Data { get; set; }

        readonly WebView webView;

        public ProductDetailViewWeb()
        {
            Content = webView = new WebView { HeightRequest = 300 };
        }

        public void Update(string html)
        {
            webView.Source = new HtmlWebViewSource { Html = html };
        }
    }
}
