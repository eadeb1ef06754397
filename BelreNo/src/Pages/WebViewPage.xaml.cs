/*
 * Shows a URL in a web view with an optional title and tracks the screen view on appearing. It
 * logs each navigation and shows a loading indicator from the start of a navigation until it
 * finishes. Reaching a deep link that contains "inbound/close" removes the page.
 */
using System;
using BelreNo.Controls.Bases;
using BelreNo.Utils;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : BaseContentPage
    {
        public WebViewPage(string url, string title = null)
        {
            InitializeComponent();
            // A null title keeps whatever Title is already set.
            if (title != null)
                Title = title;
            webView.Source = url;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AnaltyticsService.TrackScreen("Webview", "WebViewPage");
        }

        void WebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            Logger.Send("Navigated : " + e.Url,"");
            indicatorLoading.IsVisible = false;

            // Both checks must pass; a URL that IsDeeplink rejects keeps the page open even if it
            // contains the same path.
            if (AppConstant.IsDeeplink(e.Url) && e.Url.Contains("inbound/close"))
            {
                Navigation.RemovePage(this);                
            }            
        }

        void WebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            indicatorLoading.IsVisible = true;

            Logger.Send("Navigating : " + e.Url, "");
        }
    }
}
