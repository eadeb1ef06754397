/*
 * Subclasses the Forms WebView without adding any members or behavior.
 */
using Xamarin.Forms;

namespace BelreNo.NapasWebView
{
    public class NapasWebView : WebView
    {
        public NapasWebView()
        {

        }
    }
}
