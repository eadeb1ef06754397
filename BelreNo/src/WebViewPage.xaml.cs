/*
 * Shows either a remote URL or fixed terms HTML in a web view, depending on the shared
 * App.IsPrivacyandPolicy flag. The caller must set that flag before construction, and it is reset
 * when the page disappears. The constructor clears cookies and chooses the source. It then wires
 * Navigating to block targets that are not http(s), and Navigated to reveal the view and pop the
 * page on share-dialog close addresses.
 */
using System;
using System.Diagnostics;
using System.Net.Http.Headers;
using BelreNo.Helpers;
using BelreNo.SideMenu;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class WebViewPage : ContentPage
    {
        /// <summary>
        /// Escaped URL used in URL mode; it stays empty in privacy mode.
        /// </summary>
        string webUrl = string.Empty;

        public WebViewPage(string url, bool useBack = false)
        {
            InitializeComponent();

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                if (useBack)
                {
                    nav.SetBackIcon();
                } 

                // Substring match, so the host may appear anywhere in the URL, including its
                // query.
                if (url.Contains("gifts.carrier.example"))
                {
                    nav.HideHome();
                }
                
                DependencyService.Get<IClearCookies>().Clear();

                if (App.IsPrivacyandPolicy)
                {
                    // Leaves 20 units of the screen height free, e.g. 800 gives 780.
                    WebFrame.HeightRequest = App.ScreenHeight - 20;
                    WebFrame.WidthRequest = App.ScreenWidth;

                    HtmlWebViewSource htmlSource = new HtmlWebViewSource();

                    // Only the exact string "en" selects the English text; any other culture
                    // string gets HtmlWhite.
                    if (App.Localize.GetCulture().ToString().Equals("en"))
                        htmlSource.Html = TermAndConditionText.EnglishHtml;
                    else
                        htmlSource.Html = TermAndConditionText.HtmlWhite;
                    WebFrame.Source = htmlSource;
                    // Inline HTML shows at once; in URL mode, Navigated stops the spinner instead.
                    progress.IsRunning = false;
                    WebFrame.IsVisible = true;
                }
                else
                {
                    // Only spaces are escaped, e.g. "a b" becomes "a%20b".
                    webUrl = url.Replace(" ", "%20");
                    WebFrame.Source = new UrlWebViewSource { Url = webUrl };

                }
                WebFrame.Navigated += (sender, e) =>
                {
                    progress.IsRunning = false;
                    WebFrame.IsVisible = true;

                    App.Log.WriteLine("NAVIGATE TO : " + e.Url);

                    if (!App.IsPrivacyandPolicy)
                    {
                        // In URL mode, reaching a share dialog's close or completion address pops
                        // this page back to its caller.
                        if (e.Url == "https://www.facebook.com/dialog/return/close?#_=_" ||
                            e.Url.Contains("https://twitter.com/intent/tweet/complete") ||
                            e.Url.Contains("/inbound/close"))
                        {
                            try
                            {
                                Navigation.PopAsync();
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("WebViewPage WebViewPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
                            }
                        }
                    }
                };

                WebFrame.Navigating += (sender, e) =>
                {
                    if (!App.IsPrivacyandPolicy && !e.Url.Contains("http://") && !e.Url.Contains("https://"))
                    {
                        e.Cancel = true;
                    }
                };

                if (useBack)
                {
                    nav.AdditionalBackAction = async () =>
                    {
                        await Navigation.PopAsync();
                    };
                }

            }
            catch (Exception)
            {
            }
        }

         
        #region Public Methods
        public void BackToPreviousPage()
        {
            // Moves back in the web view's own history without leaving the page.
            WebFrame.GoBack();
        }
        #endregion

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resetting the shared flag makes later instances default to URL mode unless the
            // caller sets it again.
            App.IsPrivacyandPolicy = false;
        }
    }
}
