/*
 * Central static navigation for the app: it pushes and pops pages on the root's detail stack, or
 * on the main page when the root is not a RootPage, and it shows and removes popups through the
 * Rg.Plugins.Popup stack. Page calls share one busy flag and popup pushes use another, so a
 * request made while another is still awaiting is dropped, not queued. OpenDeeplink reads the
 * link's path and either loads a product or resolves a short link through ProductService. It then
 * calls PushPage, PushPopup and the payment helper to reach the target screen. Finding the visible
 * page walks from the root through the detail navigation stack and the tabbed MainPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Pages;
using BelreNo.Pages.Accounts;
using BelreNo.Pages.Authentications;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo
{
    public static class NavigationService
    {
        /// <summary>
        /// Shared busy flag for PushPage, PopPage and PopModalPage: while one of them is awaiting,
        /// calls to all three return at once without navigating. So a double tap pushes only one
        /// page, and a pop asked for during a push is ignored.
        /// </summary>
        private static bool _onProgress;
        /// <summary>
        /// Separate busy flag used only by PushPopup, so popups are not blocked by page navigation
        /// that is in progress.
        /// </summary>
        private static bool _onProgressPopup;
        private static string _tempDeeplinkUrl;
        /// <summary>
        /// Null when the main page is not a RootPage, as after OpenLoginPage; the navigation
        /// methods below then fall back to Application.Current.MainPage.
        /// </summary>
        public static RootPage MainMasterDetail => Application.Current.MainPage as RootPage;

        /// <summary>
        /// Finds the page the user sees by descending from the root detail to the tabbed MainPage
        /// and then to the selected tab's own navigation stack; the first level that does not match
        /// ends the walk.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                if (MainMasterDetail?.Detail is NavigationPage masterDetailNavigationPage)
                {
                    if (masterDetailNavigationPage.CurrentPage is MainPage tabbedPage)
                    {
                        if (tabbedPage.CurrentPage is NavigationPage navigationTabPage)
                        {
                            return navigationTabPage.CurrentPage;
                        }

                        return tabbedPage.CurrentPage;
                    }

                    // When the detail's top page is not the tabbed MainPage, the detail
                    // NavigationPage itself is returned, not its top page.
                    return masterDetailNavigationPage;
                }

                // With no RootPage, for example during login, this uses the top page of a plain
                // navigation root, or else the main page itself.
                if (Application.Current.MainPage is NavigationPage navigationPage)
                {
                    return navigationPage.CurrentPage;
                }

                return Application.Current.MainPage;
            }
        }

        /// <summary>
        /// Assumes the root is a RootPage whose detail is a NavigationPage; gives null when that
        /// stack's top page is not a MainPage.
        /// </summary>
        public static MainPage MainTabbed => (MainMasterDetail.Detail as NavigationPage).CurrentPage as MainPage;

        /// <summary>
        /// Pushes without animation onto the detail stack when a RootPage is shown, or else onto
        /// the main page's stack; the call is skipped entirely while _onProgress is set.
        /// </summary>
        public static async Task PushPage(Page page)
        {
            if (!_onProgress)
            {
                _onProgress = true;
                if (MainMasterDetail != null)
                {
                    await MainMasterDetail.Detail.Navigation.PushAsync(page, false);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(page, false);
                }

                // The flag is cleared only after the awaited push finishes, which is what blocks
                // overlapping calls.
                _onProgress = false;
            }
        }

        public static async Task PopPage()
        {
            if (!_onProgress)
            {
                _onProgress = true;
                if (MainMasterDetail != null)
                {
                    await MainMasterDetail.Detail.Navigation.PopAsync(false);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopAsync(false);
                }

                _onProgress = false;
            }
        }

        /// <summary>
        /// Unlike PushPage and PopPage, this lets the caller choose the animation, which defaults
        /// to on.
        /// </summary>
        public static async Task PopModalPage(bool animation = true)
        {
            if (!_onProgress)
            {
                _onProgress = true;
                if (MainMasterDetail != null)
                {
                    await MainMasterDetail.Detail.Navigation.PopModalAsync(animation);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync(animation);
                }

                _onProgress = false;
            }
        }

        /// <summary>
        /// Neither checks nor sets _onProgress, and needs MainMasterDetail to be non-null.
        /// </summary>
        public static async Task PopToRootPage()
        {
            await MainMasterDetail.Detail.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Guarded by its own flag, so a popup pushed while another push is awaiting is dropped.
        /// </summary>
        public static async Task PushPopup(PopupPage popupPage)
        {
            if (!_onProgressPopup)
            {
                _onProgressPopup = true;
                await PopupNavigation.Instance.PushAsync(popupPage);
                _onProgressPopup = false;
            }
        }

        /// <summary>
        /// Returns quietly when no popup is shown and swallows any exception from the removal, so
        /// callers never see a failure.
        /// </summary>
        public static async Task RemovePopupPage(PopupPage popupPage)
        {
            try
            {
                if (!PopupNavigation.Instance.PopupStack.Any())
                {
                    return;
                }

                await PopupNavigation.Instance.RemovePageAsync(popupPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The empty-stack check makes this a no-op when no popup is shown; otherwise it pops
        /// whichever popup is on top.
        /// </summary>
        public static async Task PopPopupPage()
        {
            if (!PopupNavigation.Instance.PopupStack.Any())
            {
                return;
            }

            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Removes every popup at once, and again only when at least one is shown.
        /// </summary>
        public static async Task PopToRootPopupPage()
        {
            if (!PopupNavigation.Instance.PopupStack.Any())
            {
                return;
            }

            await PopupNavigation.Instance.PopAllAsync();
        }

        /// <summary>
        /// Replaces the whole root with a navigation page that hosts the login page, so
        /// MainMasterDetail becomes null and later page calls go to this new root.
        /// </summary>
        public static void OpenLoginPage()
        {
            Application.Current.MainPage = new NavigationPage(new MainLoginPage(false));
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions, and the Uri
        /// constructor throws on a relative or malformed url. Dispatch depends on the path alone,
        /// and each case reads its own query values. linkShortener carries the short-link key when
        /// this is called from the default branch.
        /// </summary>
        internal static async void OpenDeeplink(string url, DeeplinkType deeplinkType = DeeplinkType.Normal,
            string linkShortener = "")
        {
            var tempShortUrl = linkShortener;
            var uri = new Uri(url);
            var pathQuery = uri.AbsolutePath;
            // Keys missing from the query read as null from this collection.
            System.Collections.Specialized.NameValueCollection queryString =
                System.Web.HttpUtility.ParseQueryString(uri.Query);

            switch (pathQuery)
            {
                // Example: a link with path /product and query id=12&a=PaymentChannel&c=AB loads
                // product 12 and shows its detail page. It then opens the payment flow with method
                // AB preselected if the product offers it.
                case "/product":
                {
                    var productId = queryString.Get("id");
                    var productType = queryString?.Get("a");
                    var paymentChannel = queryString?.Get("c");
                    var utmString = queryString.Get("utm");

                    // Campaign parameters are copied as they are, with absent ones left null; the
                    // model is attached both to the product and to the page.
                    UtmModel utmModel = new UtmModel
                    {
                        Utm = utmString,
                        UtmSource = queryString.Get("utm_source"),
                        UtmMedium = queryString.Get("utm_medium"),
                        UtmCampaign = queryString.Get("utm_campaign"),
                        UtmContent = queryString.Get("utm_content"),
                        UtmTerm = queryString.Get("utm_term")
                    };

                    // A null response, or a response without a product, ends in the not-found
                    // toast.
                    var productData = await ProductService.GetProductById(productId);
                    if (productData?.Product != null)
                    {
                        productData.Product.Utm = utmModel;
                        // The detail page is pushed and awaited first, so any payment step below
                        // lands on top of it.
                        await PushPage(new ProductDetailPage(new
                                ProductViewModel(productData.Product, ProductCategoryEnum.ZenvezaProduct),
                            false, utmModel.UtmSource, tempShortUrl));
                        // Parameter a picks a follow-up step; any other value, or none, leaves the
                        // user on the detail page.
                        switch (productType)
                        {
                            // This case is tested before the plain PaymentChannel case, which then
                            // handles links whose c parameter is empty.
                            case "PaymentChannel" when !paymentChannel.IsEmpty():
                            {
                                var currentPayment = productData.Product.PaymentList?.FirstOrDefault(x =>
                                    x.MethodCode == paymentChannel);
                                if (currentPayment != null)
                                {
                                    currentPayment.IsSelected = !currentPayment.IsSelected;
                                    // The matched method is kept in a local, so clearing the list
                                    // and adding it back leaves exactly one method for step 2;
                                    // with no match, the full list goes to step 1.
                                    productData.Product.PaymentList.Clear();
                                    productData.Product.PaymentList.Add(currentPayment);
                                    await PaymentMatrixHelper.NavigateToStep(productData.Product, 2);
                                }
                                else
                                {
                                    await PaymentMatrixHelper.NavigateToStep(productData.Product, 1);
                                }

                                break;
                            }
                            case "PaymentChannel":
                                await PaymentMatrixHelper.NavigateToStep(productData.Product, 1);
                                break;
                            // Same narrowing to one method as above, but the method is picked by a
                            // fixed code instead of one taken from the link.
                            case "BuyPulsa":
                            {
                                var currentPayment = productData.Product.PaymentList?.FirstOrDefault(x =>
                                    x.MethodCode == "00");
                                if (currentPayment != null)
                                {
                                    currentPayment.IsSelected = !currentPayment.IsSelected;
                                    productData.Product.PaymentList.Clear();
                                    productData.Product.PaymentList.Add(currentPayment);
                                    await PaymentMatrixHelper.NavigateToStep(productData.Product, 2);
                                }

                                break;
                            }
                        }

                        // Only links that come from notifications are tracked as an analytics
                        // event, keyed by product name.
                        if (deeplinkType == DeeplinkType.Notification)
                        {
                            GoogleAnalyticService.TrackEvent(null, "Push Notification",
                                "Go To Product", productData.Product.ProductName);
                        }
                    }
                    else
                    {
                        MessageHelper.SendToast(TextResources.ProductNotFound, false);
                    }

                    break;
                }
                // Both paths first make sure the tabbed MainPage is showing. From elsewhere they
                // return to the main page, and otherwise they switch its category. Then they open
                // the loan page on the root detail's top page.
                case "/3loan":
                case "/3loan_edit":
                {
                    if (!((MainMasterDetail?.Detail as NavigationPage)?.CurrentPage is MainPage))
                    {
                        MainMasterDetail.BackToMainPage(false);
                    }
                    else
                    {
                        App.ChangeCategoryPage(MainTabbed, ProductCategoryEnum.WelratraMarket);
                    }

                    if (pathQuery.Contains("_edit"))
                    {
                        (App.Root.RootDetail.CurrentPage as MainPage).OpenLoanPage();
                    }
                    else
                    {
                        (App.Root.RootDetail.CurrentPage as MainPage).OpenLoanPage();
                    }

                    break;
                }
                case "/reload":
                {
                    // Top-up needs a signed-in user; guests get a toast and no navigation.
                    if (App.Identity.IsAuthenticated)
                    {
                        await PushPage(new ReloadPage());
                    }
                    else
                    {
                        MessageHelper.SendToast(TextResources.PleaseLogin, false);
                    }

                    break;
                }
                // Any other path is treated as a short-link key: for path /abc the key is abc.
                default:
                {
                    // A loading popup covers the lookup and is popped as soon as it returns,
                    // before either outcome is shown.
                    await PushPopup(new LoadingMessagePopup(TextResources.PleaseWait));

                    var tempDeeplink = pathQuery.Remove(0, 1);
                    var deeplinkData = await ProductService.GetDeeplink(tempDeeplink);
                    await PopPopupPage();
                    if (deeplinkData != null && !deeplinkData.Url.IsEmpty())
                    {
                        // The resolved URL goes through this method again, with the key passed as
                        // linkShortener so the product page receives it.
                        OpenDeeplink(deeplinkData.Url, DeeplinkType.Normal, tempDeeplink);
                    }
                    else
                    {
                        MessageHelper.SendToast(TextResources.LinkIsNoLongerAvailable, false);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Only Notification changes behaviour, by adding analytics tracking for product links;
        /// resolved short links are always reopened as Normal.
        /// </summary>
        public enum DeeplinkType
        {
            Normal,
            Notification
        }
    }
}
