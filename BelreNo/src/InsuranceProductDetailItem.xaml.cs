/*
 * Shows HTML text in the embedded webView and goes back one page when the back button is clicked.
 * Each source-taking constructor sets the source after InitializeComponent, and the setters queue
 * the assignment onto the main thread.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceProductDetailItem : ContentView
    {
        public InsuranceProductDetailItem()
        {
            InitializeComponent();
        }

        public InsuranceProductDetailItem(string sourceString)
        {
            InitializeComponent();
            SetContentView(sourceString);
        }

        public InsuranceProductDetailItem(HtmlWebViewSource htmlSource)
        {
            InitializeComponent();
            SetContentHtmlView(htmlSource);
        }

        public void SetContentView(string stringSource)
        {
            // Every backslash is stripped before wrapping, so an escaped string such as <p
            // class=\"x\"> reaches the web view as <p class="x">.
            Device.BeginInvokeOnMainThread(() => webView.Source = new HtmlWebViewSource() { Html = stringSource.Replace("\\", string.Empty)});
        }

        private void SetContentHtmlView(HtmlWebViewSource stringSource)
        {
            // The given source is assigned as is, with no backslash stripping.
            Device.BeginInvokeOnMainThread(() => webView.Source = stringSource);
        }

        private void ButtonBack_OnClicked(object sender, EventArgs e)
        {
            // Removes the top page from the navigation stack of the page hosting this view.
            Navigation.PopAsync();
        }
    }
}
