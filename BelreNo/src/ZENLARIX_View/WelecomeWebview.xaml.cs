/*
 * Opens the given URL in a web view each time the page appears, encoding spaces as %20. A spinner
 * shows until navigation finishes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelecomeWebview : ContentPage
    {
        string url="";
        public WelecomeWebview(string url)
        {
            InitializeComponent();                                
            this.url = url;
            NavigationPage.SetHasNavigationBar(this, false);
            nav.SetBackIcon();
        }
        protected override void OnAppearing()
    {
        base.OnAppearing();
        url = url.Replace(" ", "%20");
        // The handler is added on every appearance, so after repeated appearances it runs once for
        // each subscription; it only hides the spinner.
        WebFrame.Navigated += WebFrame_Navigated;
       WebFrame.IsVisible = true;
        progress.IsRunning = true;
        progress.IsVisible = true;
        WebFrame.Source = new Uri(url);
    }
        void WebFrame_Navigated(object sender, WebNavigatedEventArgs e)
     {
      progress.IsRunning = false;
      progress.IsVisible = false;
}
    }
}
