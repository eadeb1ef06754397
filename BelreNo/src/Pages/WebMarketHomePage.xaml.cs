/*
 * Shows a market web page inside the app in a web view. Two of the constructors queue LoadData,
 * which works out a home URL, optionally rewrites a path template onto it, loads it and remembers
 * it in _baseUrl for BackToHome. The constructor that takes a URL loads that URL directly. Both
 * navigation handlers are shared across platforms. WebViewNavigating passes deep links to the app
 * and non-http schemes to the operating system. WebViewNavigated hides the progress bar once a
 * page has loaded.
 */
using System;
using System.Linq;
using BelreNo.Enums;
using BelreNo.Localization;
using BelreNo.Services.API.Account;
using BelreNo.Utils.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BelreNo.Pages
{
    public partial class WebMarketHomePage : BasePages.NewBasePage
    {
        /// <summary>
        /// The URL LoadData last gave the web view. It stays null after the URL constructor, so
        /// BackToHome does nothing there.
        /// </summary>
        string _baseUrl;
        /// <summary>
        /// Re-entry guard: a LoadData call made while another is still running returns at once.
        /// Each run clears it when it ends or throws.
        /// </summary>
        private bool _onProgress;
        /// <summary>
        /// Nothing shown here sets this field, so OnAppearing tracks the page on every appearance.
        /// </summary>
        private bool _isFromSideMenu;
        public WebMarketHomePage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            Icon = "ic_menu_market.png";
            Title = "Welratra Market";
            BindingContext = this;
            // Android raises the control's own navigation events and other platforms raise the
            // standard WebView events; both feed the same two handlers.
            if (Device.RuntimePlatform == Device.Android)
            {
                webView.NavigatingForAndroid += WebViewNavigating;
                webView.NavigatedForAndroid += WebViewNavigated;
            }
            else
            {
                webView.Navigating += WebViewNavigating;
                webView.Navigated += WebViewNavigated;
            }
            // A constructor cannot await, so LoadData is queued on the main thread and the page
            // exists before its URL is known.
            Device.BeginInvokeOnMainThread(LoadData);
        }
        /// <summary>
        /// A path template that LoadData puts after the resolved URL's scheme and host, with
        /// "{ssokey}" replaced by that URL's query.
        /// </summary>
        public String path { get; set; }
        public WebMarketHomePage(String path,bool no) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            this.path = path;
            Icon = "ic_menu_market.png";
            Title = "Welratra Market";
            BindingContext = this;
            if (Device.RuntimePlatform == Device.Android)
            {
                webView.NavigatingForAndroid += WebViewNavigating;
                webView.NavigatedForAndroid += WebViewNavigated;
            }
            else
            {
                webView.Navigating += WebViewNavigating;
                webView.Navigated += WebViewNavigated;
            }
            Device.BeginInvokeOnMainThread(LoadData);
        }
        /// <summary>
        /// Skips LoadData entirely, so neither path nor _baseUrl is set here.
        /// </summary>
        public WebMarketHomePage(string url) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            Icon = "ic_menu_market.png";
            Title = "Welratra Market";
            try
            {
                StopLoading();
                progressView.ProgressTo(0.9, 2000, Easing.SpringIn);
                BindingContext = this;
                if (Device.RuntimePlatform == Device.Android)
                {
                    webView.NavigatingForAndroid += WebViewNavigating;
                    webView.NavigatedForAndroid += WebViewNavigated;
                }
                else
                {
                    webView.Navigating += WebViewNavigating;
                    webView.Navigated += WebViewNavigated;
                }
            }
            catch (Exception e)
            {
            }
            try
            {
                // Only spaces are percent-encoded: "a b" becomes "a%20b". A null url leaves the
                // Source null.
                webView.Source = url?.Replace(" ", "%20");
            }
            catch (Exception e)
            {
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (!_isFromSideMenu)
                    GoogleAnalyticService.TrackPage(Title);

                // The badge counts notifications whose IsRead is the string "0". If Identity or
                // its list is null, the badge is 0.
                BaseNavigation.SetBadge(App.Identity?.Notifications?.Count(x=>x.IsRead.Equals("0")) ?? 0);
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }
        private void WebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                // A null or empty target is let through untouched.
                if (e == null || StringHelpers.IsEmpty(e.Url))
                    return;
                // The app handles deep links itself, and the web view's navigation is cancelled so
                // it does not try to load them.
                if (Constant.IsDeeplink(e.Url))
                {
                    App.ExecuteDeepLink(new Uri(e.Url));
                    e.Cancel = true;
                    return;
                }
                // Any scheme other than http or https is cancelled in the view and opened by the
                // OS. If opening fails, the user sees a toast.
                if (!e.Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                         && !e.Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    e.Cancel = true;
                    try
                    {
                        Device.OpenUri(new Uri(e.Url));
                    }
                    catch (Exception exception)
                    {
                        MessageHelper.Console(exception);
                        ToastHelper.SendToast(TextResources.RequrestFailed);
                    }
                }
            }
            catch (Exception)
            {
                
            }

        }
        private void WebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // ProgressTo is not awaited, so the bar is hidden at once rather than after the
                // 500 ms animation.
                progressView.ProgressTo(1, 500, Easing.SpringIn);
                progressView.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }
        private async void LoadData()
        {
            try
            {
                if (_onProgress)
                    return;
                _onProgress = true;
                progressView.ProgressTo(0.9, 2000, Easing.SpringIn);
                // If Identity or HomeData is null, control jumps to the outer catch. That catch
                // logs the error and resets the guard without showing the error page.
                var UrlAddress = App.Identity.HomeData.EcommerceUrl?.EcommerceHomepageUrl;
                if (StringHelpers.IsEmpty(UrlAddress))
                {
                    // Fallback order when no URL is set: a signed-in user's home profile is
                    // refreshed, then App.HomeMarketUrl is tried, then the system configuration is
                    // fetched.
                    if (App.Identity.IsAuthenticated && StringHelpers.IsEmpty(UrlAddress))
                    {
                        await App.Identity.UpdateHomeProfileInfo();
                        if (App.Identity.HomeData?.EcommerceUrl != null){
                            UrlAddress = App.Identity.HomeData.EcommerceUrl?.EcommerceHomepageUrl;
						}
                    }
                    else if (!StringHelpers.IsEmpty(App.HomeMarketUrl))
                    {
                        UrlAddress = App.HomeMarketUrl;
                    }
                    else
                    {
                        var configurationModel = await SettingServices.GetSystemConfig();
                        if (configurationModel != null)
                        {
                            UrlAddress = configurationModel.EcommerceUrl; 
                        }
                    }
                }

                if (!StringHelpers.IsEmpty(UrlAddress) && !StringHelpers.IsEmpty(path))
                {
                    var uri = new Uri(UrlAddress);
                    var ssokey = string.IsNullOrEmpty(uri.Query) ? string.Empty : uri.Query.Remove(0, 1);
                    var PathPage = path.Replace("{ssokey}", ssokey);
                    UrlAddress = uri.Scheme + "://" + uri.Host + PathPage;
                }
                if (!StringHelpers.IsEmpty(UrlAddress))
                {
                    try
                    {
                        webView.Source = UrlAddress?.Replace(" ", "%20");
                        // _baseUrl keeps the unencoded string, so BackToHome loads it without the
                        // %20 replacement.
                        _baseUrl = UrlAddress;
                    }
                    catch (Exception e)
                    {
                    }
                    await StopLoading();
                }
                else
                {
                    #region Show Error Page
                    // LoadData is passed as the callback, so a retry runs the whole URL resolution
                    // again.
                    await ShowError(LoadData);
                    #endregion
                }

                _onProgress = false;
            }
            catch (Exception e)
            {
                _onProgress = false;
                MessageHelper.Console(e);
            } 
        }
        /// <summary>
        /// Reloads the URL LoadData last set. It does nothing until a LoadData run has set one.
        /// </summary>
        public void BackToHome()
        {
            try
            {
                if (StringHelpers.IsEmpty(_baseUrl))
                    return;
                webView.Source = _baseUrl;
            }
            catch (Exception e)
            {
            }
        }
    }
}
