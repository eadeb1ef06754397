/*
 * Central static helper for moving between pages in a Xamarin.Forms app whose main page is a
 * NavigationPage with the tabbed MainPage as its root. Push and Pop wrap the INavigation of that
 * NavigationPage and dispose popped pages that implement IDisposable, the Remove overloads strip
 * pages from the stack while leaving MainPage in place, and popups go through Rg.Plugins.Popup's
 * PopupNavigation. ExecuteDeeplink waits until the tabbed root exists and then routes a URI by its
 * path to a page push, a tab switch or a login snackbar. Unknown paths are looked up on the server
 * and dispatched again. Every member reads Application.Current.MainPage on each call, so it acts
 * on whatever root is set at that moment, including one set by ChangePage.
 */
using BelreNo.Models;
using BelreNo.Models.Account;
using BelreNo.Models.Product;
using BelreNo.Pages;
using BelreNo.Pages.Account;
using BelreNo.Pages.Authentication;
using BelreNo.Pages.Product;
using BelreNo.Pages.Settings;
using BelreNo.Services.API;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.Utils
{
    public static class NavigationService
    {
        private static bool onProgress;

        /// <summary>
        /// Null when MainPage is not a NavigationPage or its root is not MainPage, for example
        /// after ChangePage sets another page; ExecuteDeeplink waits on this null.
        /// </summary>
        public static Pages.MainPage TabbedPage
        {
            get
            {
                return (Application.Current.MainPage as NavigationPage)?.RootPage as Pages.MainPage;
            }
        }
        /// <summary>
        /// Resolves the visible page in three steps. If the top of the navigation stack is the
        /// tabbed MainPage, it returns that page's selected child; otherwise it returns the pushed
        /// page on top. If MainPage is not a NavigationPage, MainPage itself is returned.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                if (Application.Current.MainPage is NavigationPage navigation)
                {
                    if (navigation.CurrentPage is Pages.MainPage main)
                        return main.CurrentPage;

                    return navigation.CurrentPage;
                }

                return Application.Current.MainPage;
            }
        }
        /// <summary>
        /// Returns null unless MainPage is a NavigationPage; Push, PushModal, Pop and PopModal call
        /// members on the result directly, so they need a NavigationPage root.
        /// </summary>
        public static INavigation GetNavigation()
        {
            var navigation = Application.Current.MainPage as NavigationPage;
            return navigation?.Navigation;
        }
        /// <summary>
        /// Replaces the whole root, so TabbedPage, CurrentPage and GetNavigation all follow the new
        /// page from the next call.
        /// </summary>
        public static void ChangePage(Page page)
        {
            Application.Current.MainPage = page;
        }

        /// <summary>
        /// Selects the first tab, removes every pushed page except MainPage, then pops the modals,
        /// leaving the user on the home tab.
        /// </summary>
        public static void BackToHome()
        {
            TabbedPage.SwitchTab(0);
            // ToArray snapshots the stack so the loop in Remove walks a fixed list while pages are
            // taken off the live stack.
            Remove(GetNavigation()?.NavigationStack?.ToArray());
            // RemoveModal uses the array only for its length, and it is async void, so BackToHome
            // returns before the modal pops finish.
            RemoveModal(GetNavigation()?.ModalStack.ToArray());
        }

        public static Task Push(Page page, bool animated = true)
        {
            return GetNavigation().PushAsync(page, animated);
        }
        public static Task PushModal(Page page, bool animated = true)
        {
            return GetNavigation().PushModalAsync(page, animated);
        }
        /// <summary>
        /// The popped page is disposed before it is returned, so callers receive an already
        /// disposed page when it implements IDisposable.
        /// </summary>
        public static async Task<Page> Pop(bool animated = true)
        {
            var page = await GetNavigation().PopAsync(animated);
            (page as IDisposable)?.Dispose();
            return page;
        }
        public static async Task<Page> PopModal(bool animated = true)
        {
            var page = await GetNavigation().PopModalAsync(animated);
            (page as IDisposable)?.Dispose();
            return page;
        }
        /// <summary>
        /// MainPage is skipped by type. Any exception, including the one foreach raises on a null
        /// array, is logged and ends the loop, so later pages in the array stay on the stack.
        /// </summary>
        public static void Remove(params Page[] pages)
        {
            try
            {
                foreach (var page in pages)
                {
                    if (!(page is Pages.MainPage))
                        Remove(page);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        /// <summary>
        /// Does nothing when there is no NavigationPage root; a failure from RemovePage is logged
        /// rather than rethrown.
        /// </summary>
        internal static void Remove(Page page)
        {
            try
            {
                GetNavigation()?.RemovePage(page);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        /// <summary>
        /// Matches the exact runtime type, so subclasses of the given type stay. For example,
        /// typeof(SettingsPage) removes every SettingsPage instance on the stack.
        /// </summary>
        public static void Remove(Type page)
        {
            try
            {
                Remove(GetNavigation()?.NavigationStack?.Where(x => x.GetType() == page)?.ToArray());
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        /// <summary>
        /// Pops one modal per array element instead of the given pages themselves, without
        /// animation; an array of three pops the top three modals. Navigation is fetched again on
        /// each pass, and errors are logged because async void callers cannot observe them.
        /// </summary>
        public static async void RemoveModal(params Page[] pages)
        {
            try
            {
                foreach (var page in pages)
                {
                    var navigation = GetNavigation();
                    if (navigation != null)
                        await navigation.PopModalAsync(false);
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }
        /// <summary>
        /// When a popup of the same runtime type is already on PopupStack, a completed task is
        /// returned instead, so repeated triggers do not stack duplicates.
        /// </summary>
        internal static Task PushPopup(Rg.Plugins.Popup.Pages.PopupPage page)
        {
            try
            {
                var exist = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(x => x.GetType() == page.GetType());
                return exist ? Task.CompletedTask : PopupNavigation.Instance.PushAsync(page, true);

            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
                return Task.CompletedTask;
            }
        }
        internal static void PopPopup()
        {
             // The returned task is not awaited, so callers continue before the popup animation
             // ends.
             PopupNavigation.Instance?.PopAsync(true);
        }
        /// <summary>
        /// Only exceptions thrown while starting the removal become a completed task; failures
        /// inside the returned task reach whoever awaits it.
        /// </summary>
        internal static Task RemovePopup(Rg.Plugins.Popup.Pages.PopupPage popup)
        {
            try
            {
                return PopupNavigation.Instance?.RemovePageAsync(popup, true);
            }
            catch
            {
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Polls every two seconds until the tabbed root exists, so links that arrive during
        /// startup run once MainPage is in place. It acts only on URIs that AppConstant.IsDeeplink
        /// accepts.
        /// </summary>
        public static async void ExecuteDeeplink(Uri uri)
        {
            while (TabbedPage == null)
            {
                await Task.Delay(2000);
            }

            Logger.Send(uri.AbsoluteUri, nameof(ExecuteDeeplink));
            if (AppConstant.IsDeeplink(uri))
            {
                // Keys missing from the query make Get return null, so each case checks its own
                // values below.
                NameValueCollection queryString = System.Web.HttpUtility.ParseQueryString(uri.Query);

                switch (uri.AbsolutePath)
                {
                    case "/product":
                        {
                            if (queryString != null)
                            {
                                var id = queryString.Get("id");
                                var source = queryString.Get("source");

                                // Each UTM field is null when its key is absent and is passed
                                // along to the product detail page.
                                var utmInfo = new UtmInfo
                                {
                                    Utm = queryString.Get("utm"),
                                    UtmSource = queryString.Get("utm_source"),
                                    UtmCampaign = queryString.Get("utm_campaign"),
                                    UtmMedium = queryString.Get("utm_medium"),
                                    UtmContent = queryString.Get("utm_content")
                                };

                                // The id stays a string and the page is pushed only when it is
                                // non-empty.
                                if (!StringHelper.IsEmpty(id))
                                    await NavigationService.Push(new Pages.Product.ProductDetailPage(id, utmInfo));
                            }
                            return;
                        }
                    case "/email/verifyemail":
                        {
                            if (queryString != null)
                                EmailVerificationByToken(queryString.Get("token"));

                            return;
                        }
                    case "/email/forgotpassword":
                        {
                            if (queryString != null)
                                await NavigationService.Push(new ChangeEmailPasswordPage(queryString.Get("token")));

                            return;
                        }
                    case "/category":
                        {
                            if (queryString != null)
                            {
                                var _id = queryString.Get("id");
                                var mainCategory = queryString.Get("mainCategoryId");

                                // TryParse yields 0 on failure. For example, id=abc keeps _id
                                // non-empty, so navigation still happens with id 0; a missing
                                // mainCategoryId also becomes 0.
                                int.TryParse(_id, out int id);
                                int.TryParse(mainCategory, out int mainCategoryId);

                                if (StringHelper.IsEmpty(_id))
                                    return;

                                // Clears the stacks first so the tabs are visible, then relies on
                                // tab index 1 being a ProductPage to select the category.
                                NavigationService.BackToHome();
                                NavigationService.TabbedPage.SwitchTab(1);

                                var productPage = (NavigationService.TabbedPage.Children[1] as Pages.Product.ProductPage);
                                productPage.SwitchTab(id, mainCategoryId);
                            }
                            return;
                        }
                    case "/officialstore":
                        {
                            if (AppPreferences.IsAuthenticated())
                            {
                                // Uses the cached homepage URL. When it is missing, the home
                                // profile is fetched and its Ecommerce part is stored in
                                // InteractionData, so later links skip the call.
                                string url = InteractionData.Current.Ecommerce?.HomepageUrl;
                                if (url == null || StringHelper.IsEmpty(url))
                                {
                                    var summary = await BelreNo.Services.API.AccountService.GetHomeProfile(false);
                                    if (summary != null)
                                    {
                                        InteractionData.Current.Ecommerce = summary.Ecommerce;
                                        url = InteractionData.Current.Ecommerce?.HomepageUrl;
                                    }
                                }

                                if (!StringHelper.IsEmpty(url))
                                    await Push(new Pages.WebViewPage(url, "Welratra Market"));
                            }
                            else
                            {
                                // Guests get the ecommerce URL stored in preferences; only null is
                                // checked here.
                                var ecommerceUrl = AppPreferences.GetEcommerceUrl();
                                if (ecommerceUrl != null)
                                    await Push(new Pages.WebViewPage(ecommerceUrl, "Welratra Market"));
                            }

                            return;
                        }
                    case "/reload":
                        {
                            // Signed-in users get the page pushed. Others see a snackbar whose
                            // login action pushes LoginPage without awaiting it; the later account
                            // cases follow the same pattern.
                            if (AppPreferences.IsAuthenticated())
                                await Push(new PurchaseBalancePage());
                            else
                                Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => { Push(new Pages.Authentication.LoginPage()); });

                            return;
                        }
                    case "/kikipu":
                        {
                            if (AppPreferences.IsAuthenticated())
                                await Push(new TransferBalancePage());
                            else
                                Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => { Push(new Pages.Authentication.LoginPage()); });

                            return;
                        }
                    case "/profile":
                        {
                            if (AppPreferences.IsAuthenticated())
                                await Push(new Pages.Account.ProfilePage());
                            else
                                Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => { Push(new Pages.Authentication.LoginPage()); });

                            return;
                        }
                    case "/sub_category":
                        {
                            if (queryString != null)
                            {
                                var _id = queryString.Get("id");
                                var name = queryString.Get("name");

                                // The id must parse as a long. For example, id=42&name=Shoes
                                // pushes the page with 42 and "Shoes"; name may be null.
                                if (!StringHelper.IsEmpty(_id) && long.TryParse(_id, out long id))
                                    await Push(new ProductPerSubcategoryPage(id, name));
                            }

                            return;
                        }
                    case "/selvirio":
                        {
                            // Only switches to tab 2; unlike /category it does not clear the
                            // stacks, so pushed pages stay above the tabs.
                            if (AppPreferences.IsAuthenticated())
                                NavigationService.TabbedPage.SwitchTab(2);
                            else
                                Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => { Push(new Pages.Authentication.LoginPage()); });

                            return;
                        }
                    case "/settings":
                        {
                            // Settings open whether or not the user is signed in.
                            await Push(new SettingsPage());
                            return;
                        }
                    case "/notification":
                        {
                            if (AppPreferences.IsAuthenticated())
                                await Push(new NotificationPage());
                            else
                                Messenger.SendSnackBar(TextResources.PleaseLoginUsingZenvezaNumberToContinue, TextResources.Login, () => { Push(new Pages.Authentication.LoginPage()); });

                            return;
                        }
                    default:
                        {
                            // Strips the leading slash, so "/promo123" becomes "promo123", and
                            // asks the server for a mapping. A non-empty Url is dispatched again
                            // without awaiting and passes the same IsDeeplink check, so a mapping
                            // to another unknown path starts another lookup.
                            var deeplinkInfo = await BelreNo.Services.API.ProductService.GetDeeplink(uri.AbsolutePath?.Remove(0, 1));
                            if (deeplinkInfo != null && !StringHelper.IsEmpty(deeplinkInfo.Url))
                                NavigationService.ExecuteDeeplink(new Uri(deeplinkInfo.Url));

                            return;
                        }
                }
            }
        }
        /// <summary>
        /// A null result is treated as a failed request and shows the connection snackbar, and a
        /// false Status shows the server's message. On success CurrentPage is checked when the call
        /// completes, not when the link arrived, and the email or profile page open at that moment
        /// is refreshed.
        /// </summary>
        private static async void EmailVerificationByToken(string token)
        {
            var result = await EmailService.EmailVerification(token);
            if(result != null)
            {
                if(result.Status)
                {
                    Messenger.SendToast("Verifikasi email telah berhasil. Silahkan untuk mengatur kata sandi Anda.");

                    if (CurrentPage is ConnectEmailPage connect)
                        connect.SetPassword();

                    if (CurrentPage is Pages.Account.ProfilePage profile)
                        profile.ReloadPage();
                }
                else
                {
                    Messenger.SendToast(result.Message);
                }
            }
            else
            {
                Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain);
            }
        }
    }
}
