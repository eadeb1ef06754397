/*
 * Declares a WebView subclass with an empty constructor and no members of its own.
 */
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo
{
    public class ProductWebView : WebView
    {
        public ProductWebView()
        {

        }
    }
}
