/*
 * Shows the web page held in App.ContactUrl using a control chosen per platform. On Android a
 * custom AndridWeb view gets the URL, and a one-shot timer stops its spinner. On other platforms a
 * Xamarin WebView is used, and its Navigated event hides the spinner and reports load failures.
 * Both constructors run the same setup and finish in UrlWeb, and the page keeps a single
 * App.Callback subscription while it is visible.
 */
using System;
using BelreNo.Helpers;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelreNo.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatWebView : ContentPage
    {
        public Action WebviewCallBAck { get; set; }

        public ChatWebView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);   
            App.Callback += this.navigatedfrom;
            IosWeb.Navigated += IosWeb_Navigated;

            UrlWeb();
        }

        /// <summary>
        /// When useBack is true, the back icon is shown and an extra back action pushes HomePage
        /// onto the navigation stack of App.Root's detail page.
        /// </summary>
        public ChatWebView(bool useBack)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            App.Callback += this.navigatedfrom;
            IosWeb.Navigated += IosWeb_Navigated;
            NavigationPage.SetHasNavigationBar(this, false);
            if (useBack)
            {
                this.nav.SetBackIcon();
            }
            UrlWeb();
            if (useBack)
            {
                nav.AdditionalBackAction = async () =>
                {
                    await App.Root.Detail.Navigation.PushAsync(new HomePage());
                };
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps exactly one subscription. The constructor has already
            // added the handler, and removing an absent delegate does nothing, so repeated
            // appearances do not stack handlers.
            App.Callback -= this.navigatedfrom;
            App.Callback += this.navigatedfrom;
            if (Device.RuntimePlatform == Device.Android)
            {
                // Returning false makes the timer fire once, so the Android spinner stops 4
                // seconds after each appearance whether or not the page has loaded. IosWeb's
                // Navigated event cannot stop it there, because IosWeb gets no source on Android.
                Device.StartTimer(TimeSpan.FromSeconds(4), () => {
                    active.IsRunning = false;
                    return false;
                });
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            App.Callback -= this.navigatedfrom;
        }
        void navigatedfrom()
        {
        }


        void IosWeb_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // The spinner is hidden for every result, including Cancel and Success, which need
            // nothing more. Failure and Timeout show the same alert.
            active.IsVisible = false;
            switch (e.Result)
            {
                case WebNavigationResult.Cancel:
                    {
                        break;
                    }
                case WebNavigationResult.Failure:
                    {
                        DisplayAlert(string.Empty, "Page cannot Load", TextResources.OK);

                        break;
                    }
                case WebNavigationResult.Timeout:
                    {
                        DisplayAlert(string.Empty, "Page cannot Load", TextResources.OK);

                        break;
                    }
                case WebNavigationResult.Success:
                    {
                       
                        break;
                    }
            }
        }
        public void UrlWeb()
        {
            try
            {
                // Both views start hidden and only the one for the current platform is made
                // visible, so a single control loads the URL. App.ContactUrl is shared state that
                // SidePage_ContactUs also assigns, and the value set here is what the chosen view
                // loads.
                AndridWeb.IsVisible = false;
                IosWeb.IsVisible = false;
                App.ContactUrl = "https://insurance-portal.example/app/home?type=mobile";
                var htmlSource = new HtmlWebViewSource();

                htmlSource.Html = "<html><body><h1>An Error!!!!</h1><p>Could not be loaded</p></body></html>";
                var browser = new WebView();
                browser.Source = htmlSource; 

                if (Device.RuntimePlatform == Device.Android)
                {
                    active.IsRunning = true;
                    AndridWeb.IsVisible = true;
                    // On Android the custom view is made visible but requested at zero width and
                    // height, so it holds the URI without taking layout space.
                    AndridWeb.HeightRequest = 0;
                    AndridWeb.WidthRequest = 0;
                    this.AndridWeb.Uri = App.ContactUrl;
                }
                else
                {
                    active.IsVisible = true;
                    active.IsRunning = true;
                    IosWeb.IsVisible = true;
                    IosWeb.Source = App.ContactUrl;
                }
            }
            catch (Exception ex)
            {
              
            }
        }

        public void Navigated()
        {
        }

    }
}
