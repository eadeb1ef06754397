/*
 * Drives the side drawer: it builds the ordered menu from the login state, platform, e-commerce
 * links and server-sent entries, and keeps the header's name, photo and badge current. The
 * constructor builds the menu, loads the profile when logged in, and subscribes to messages that
 * update the photo and name. Most menu actions log an analytics event, then either swap the
 * drawer's detail page through NavigateTo or push a page, and close the drawer. OpenAuthPage
 * handles both login and the full logout sequence.
 */
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Pages;
using BelreNo.Pages.Accounts;
using BelreNo.Pages.CustomerServices;
using BelreNo.Pages.Invoices;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages
{
    public class NewSideMenuPageViewModel : NewBaseViewModel
    {
        public bool _visibleProfileSection = false;
        /// <summary>
        /// Shown when logged in: the stored name, or the MSISDN if the name is empty. Logged-out
        /// users see the login text.
        /// </summary>
        private string _name = App.Identity.IsAuthenticated ? (StringHelpers.IsEmpty(App.Identity.Name) ? App.Identity.Msisdn : App.Identity.Name) : TextResources.Login;
        private ImageSource _profileImage = "ic_default_photo_white";
        private ObservableCollection<MenuViewModel> _menuList;
        /// <summary>
        /// Each read of these command properties builds a new Command bound to the handler.
        /// </summary>
        public ICommand NotificationCommand => new Command(OpenNotificationPage);
        public ICommand SettingsCommand => new Command(OpenSettingsPage);
        public ICommand ContactCommand => new Command(OpenContactPage);
        public ICommand AuthCommand => new Command(OpenAuthPage);
        public ICommand NameCommand => new Command(NameAction);
        public bool VisibleProfileSection
        {
            get => _visibleProfileSection;
            set => SetProperty(ref _visibleProfileSection, value);
        }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public ImageSource ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }
        public ObservableCollection<MenuViewModel> MenuList
        {
            get => _menuList;
            set => SetProperty(ref _menuList, value);
        }
        private string _badgeNotification;
        public string BadgeNotification
        {
            get => _badgeNotification;
            // The setter accepts a count as text. For example, "150" becomes "99+" and "7" stays
            // "7". When the text is not a number, the stored value and its notification are left
            // alone. TryParse sets total to 0 in that case, so HasBadge becomes false.
            set
            {
                if (int.TryParse(value, out int total))
                {
                    _badgeNotification = total > 99 ? "99+" : total.ToString();
                    OnPropertyChanged(nameof(BadgeNotification));
                }
                HasBadge = total > 0;
            }
        }
        public bool _hasBadge;
        public bool HasBadge
        {
            get => _hasBadge;
            set
            {
                _hasBadge = value;
                OnPropertyChanged(nameof(HasBadge));
            }
        }
        public string Version
        {
            get
            {
                // When API_ENDPOINT does not contain the checked host text, the label gets "
                // (SIT)" and BASE_API on a second line.
                string version = "Version " + Constant.Version;
                if(!Constant.API_ENDPOINT.Contains("mobileapp.example"))
                {
                    version += " (SIT)\n" + Constant.BASE_API;
                }
                return (version);
            }
        }
        /// <summary>
        /// The menu is built before anything else. The profile request runs only for a logged-in
        /// identity.
        /// </summary>
        public NewSideMenuPageViewModel()
        {
            GenerateMenu();
            if (App.Identity.IsAuthenticated)
            {
                LoadProfile();
            }
            // Profile changes made elsewhere arrive as messages from a User sender. An empty
            // payload restores the default white icon.
            MessagingCenter.Subscribe<User, string>(this, "UpdateProfilePicture", (sender, arg) =>
            {
                var base64Image = arg;
                if (StringHelpers.IsEmpty(base64Image))
                {
                    ProfileImage = "ic_default_photo_white";
                    return;
                }
                // The stream factory decodes the Base64 string again each time the image source
                // opens it, so each load gets a fresh MemoryStream.
                ProfileImage = ImageSource.FromStream(() => new System.IO.MemoryStream(Convert.FromBase64String(base64Image)));
            });
            MessagingCenter.Subscribe<User, string>(this, "UpdateProfileName", (sender, arg) =>
            {
                Name = arg;
            });
        }
        /// <summary>
        /// Shows the profile header at once, then refreshes App.Identity from the server. If the
        /// response is null, the current name and photo stay as they are.
        /// </summary>
        private async void LoadProfile()
        {
            VisibleProfileSection = true;
            var response = await AccountService.GetProfile();
            if (response != null)
            {
                App.Identity?.Update(response, true);
                // The default photo name is mapped to its white variant for the drawer's
                // background. Any other value is used as the image source.
                ProfileImage = App.Identity.ProfilePicture.Equals("ic_default_photo") ? "ic_default_photo_white" : App.Identity.ProfilePicture;
                Name = App.Identity.IsAuthenticated ? (StringHelpers.IsEmpty(App.Identity.Name) ? App.Identity.Msisdn : App.Identity.Name) : TextResources.Login;
            }
        }
        /// <summary>
        /// Fixed order before server entries: Home, Profile (logged in), SydaRex, Musikku (logged
        /// in, Android only), Frontliners and Invoice (logged in), then Orders and Wishlist when
        /// their e-commerce URLs are set.
        /// </summary>
        internal void GenerateMenu()
        {
            try
            {
                List<MenuViewModel> list = new List<MenuViewModel>
                {
                    new MenuViewModel(TextResources.Home, new Command(OpenHome))
                };
                if (App.Identity.IsAuthenticated)
                {
                    list.Add(new MenuViewModel(TextResources.Profile, new Command(OpenProfile)));
                }
                list.Add(new MenuViewModel(TextResources.SydaRex, new Command(Help_Tapped)));

                if (App.Identity.IsAuthenticated)
                {
                    if (Device.RuntimePlatform == "Android")
                        list.Add(new MenuViewModel(TextResources.MusikkuPage, new Command(OpenMusikku)));
                    list.Add(new MenuViewModel(TextResources.Frontliners, new Command(OpenFrontliners)));
                    list.Add(new MenuViewModel(TextResources.Invoice, new Command(OpenInvoice)));
                }
                if(App.Identity.HomeData?.EcommerceUrl != null)
                {
                    var urlOrderHistory = App.Identity.HomeData.EcommerceUrl.EcommerceOrderHistoryUrl;
                    if (!StringHelpers.IsEmpty(urlOrderHistory))
                    {
                        // E-commerce entries are tagged as Url so OpenAdditional can find them by
                        // title. The lambda captures its own local URL.
                        list.Add(new MenuViewModel(TextResources.Orders, new Command(() =>{ OpenBrowserEcommerce(urlOrderHistory, TextResources.Orders); })){ TypeMenu = SideMenuType.Url });
                    }
                    var urlWishlist = App.Identity.HomeData.EcommerceUrl.EcommerceWishlistUrl;
                    if (!StringHelpers.IsEmpty(urlWishlist))
                    {
                        list.Add(new MenuViewModel(TextResources.Wishlist, new Command(() =>{ OpenBrowserEcommerce(urlWishlist, TextResources.Wishlist); })){ TypeMenu = SideMenuType.Url });
                    }
                }

                // Add Side Menu
                if (App.Identity.SideMenus?.Any() == true)
                {
                    // Each foreach iteration has its own item variable, so each command opens its
                    // own URL and name. Entries without a URL are skipped.
                    foreach (var item in App.Identity.SideMenus)
                    {
                        if (!StringHelpers.IsEmpty(item.Url))
                        {
                            // Rank is clamped to the list's end. For example, with 4 items, rank 2
                            // inserts at index 2 and rank 9 appends at index 4. Later inserts
                            // shift earlier ones. A negative rank makes Insert throw; the catch
                            // logs it, and MenuList is not assigned.
                            list.Insert(Math.Min(item.Rank, list.Count), new MenuViewModel(item.Name, new Command(() => OpenBrowser(item.Url, item.Name))) { TypeMenu = SideMenuType.Url });
                        }
                    }
                }

                // The list is built first and then wrapped once, so the bound view gets one
                // property change instead of one per item.
                MenuList = new ObservableCollection<MenuViewModel>(list);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        private void Help_Tapped()
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_KM3CARE);
                // Without a configured URL the native page opens. Otherwise a web view opens that
                // URL. The drawer closes either way.
                if (StringHelpers.IsEmpty(App.KMS3CareUrl))
                {
                    NavigationService.PushPage(new MainSydaRexPage());
                }
                else
                {
                    Console.WriteLine(App.KMS3CareUrl);
                    NavigationService.PushPage(new WebViewPage(App.KMS3CareUrl, true));

                }
                App.Root.IsPresented = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Unlike the other handlers, this one rethrows after writing the exception.
                throw;
            }
        }
        private void OpenInvoice(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_INVOICE);
                // A type of prepaid or hybrid (any case) opens the invoice list. Any other value,
                // null included, opens the bill summary.
                if (App.Identity.SubscriberType?.ToLower() == "prepaid"
                    || App.Identity.SubscriberType?.ToLower() == "hybrid")
                {
                    NavigateTo(new ListInvoicePage());
                }
                else
                {
                    NavigateTo(new BillSummaryPage());
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        private void OpenFrontliners(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_FRONTLINERS);
                NavigateTo(new FrontlinersHome());
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Finds a Url-typed menu entry by title, with spaces removed and case ignored. For
        /// example, "orderhistory" matches "Order History". Only the first match runs, with the
        /// entry as its command parameter.
        /// </summary>
        internal void OpenAdditional(string page)
        {
            foreach (MenuViewModel item in MenuList)
            {
                var title = item.Title.Replace(" ", "");
                if (item.TypeMenu == SideMenuType.Url && title.ToLower().Equals(page.ToLower()))
                {
                    item.MenuCommand?.Execute(item);
                    break;
                }
            }
        }
        private void OpenHome(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_HOME);
                App.Root.IsPresented = false;
                App.Root.BackToMainPage(true);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        private void OpenProfile(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_PROFILE);
                NavigateTo(new MainAccountPage(RedirectTo.Card));
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        
        private void OpenMusikku(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_PROFILE);
                NavigateTo(new MusikkuPage());
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Logged-out users are sent to the login flow instead of the notification page.
        /// </summary>
        private void OpenNotificationPage(object obj)
        {
            try
            {
                if (App.Identity.IsAuthenticated)
                {
                    GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_NOTIFICATION);
                    NavigateTo(new GroupNotificationPage());
                }
                else
                {
                    OpenAuthPage(null);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        private void OpenSettingsPage(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_SETTINGS);
                NavigateTo(new SettingPage());
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        private void OpenContactPage(object obj)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_CONTACT_ZENVEZA);
                NavigateTo(new MainSydaRexPage());
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Serves both roles of the auth entry. When logged in, it logs out behind a loading
        /// overlay. Otherwise it clears App.Root and the cached "HomePage" and opens login.
        /// </summary>
        private async void OpenAuthPage(object obj)
        {
            try
            {
                if (App.Identity.IsAuthenticated)
                {
                    GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_LOGOUT);
                    GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_LOGOUT, App.Identity.Msisdn);
                    await ViewHelpers.LoadingStartAsync(NavigationService.CurrentPage, TextResources.LoggingYouOut);
                    AuthResponse response = await AccountService.Logout();
                    // The callback runs after the overlay finishes. A null response does nothing;
                    // a false status shows the server message.
                    await ViewHelpers.LoadingFinishAsync(NavigationService.CurrentPage, () =>
                    {
                        try
                        {
                            if (response != null)
                            {
                                if (response.Status)
                                {
                                    // The identity is cleared and the badge reset before the
                                    // culture is read. Language is therefore taken from the
                                    // identity as it stands after Clear(true), and the root is
                                    // dropped before the login page opens.
                                    App.Identity.Clear(true);
                                    App.Notification.SetBadge(0);

                                    App.Localize.SetCulture(App.Identity.Language);
                                    TextResources.Culture = App.Localize.GetCulture();
                                    App.Root = null;

                                    NavigationService.OpenLoginPage();
                                }
                                else
                                {
                                    ViewHelpers.ShowDialog(App.Root.RootDetail, response.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageHelper.Console(ex);
                        }
                    });
                }
                else
                {
                    GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, Constant.GA_LOGIN);
                    App.Root = null;
                    TextResources.Culture = App.Localize.GetCulture();
                    PageService.Remove("HomePage");
                    NavigationService.OpenLoginPage();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Fills the URL placeholders from the identity. {language} becomes "id" for Indonesia and
        /// "en" otherwise. {channel} becomes "0" on Android and "1" on other platforms.
        /// </summary>
        private async void OpenBrowser(string url, string title)
        {
            try
            {
                string language = App.Identity?.Language == UserLanguage.Indonesia ? "id" : "en";
                string channel = Device.RuntimePlatform == "Android" ? "0" : "1";
                url = url.Replace("{msisdn}", App.Identity.Msisdn);
                // {secret} is replaced only when a secret key is set; otherwise the placeholder
                // text stays in the URL.
                if(!StringHelpers.IsEmpty(App.Identity.SecretKey))
                {
                    url = url.Replace("{secret}", StringHelpers.Base64Encode(App.Identity.SecretKey));
                }
                url = url.Replace("{subscriberType}", App.Identity.SubscriberType);
                url = url.Replace("{imei}", App.Identity.Imei);
                url = url.Replace("{callPlan}", App.Identity.CallPlan);
                url = url.Replace("{language}", language);
                url = url.Replace("{channel}", channel);

                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, title);
                // Pushed over the current stack, unlike NavigateTo, and the drawer closes only
                // after the push completes.
                await NavigationService.PushPage(new WebViewPage(url, true));
                App.Root.IsPresented = false;
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        //set for ecom
        private async void OpenBrowserEcommerce(string url, string title)
        {
            try
            {
                GoogleAnalyticService.TrackEvent(this, Constant.GA_CATEGORY, Constant.GA_SIDE_MENU, title);
                // The detail page is replaced rather than pushed on, so the e-commerce page
                // becomes the new root of the detail stack.
                NavigateTo(new WebMarketHomePage(url));
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Tapping the header name acts only when logged out. It opens the login flow.
        /// </summary>
        private void NameAction(object obj)
        {
            if (!App.Identity.IsAuthenticated)
            {
                OpenAuthPage(null);
            }
        }
        /// <summary>
        /// Replaces the whole detail stack with a new navigation page around the given page, then
        /// closes the drawer. If MainPage is not a RootPage, the cast yields null; the assignment
        /// then throws and the catch logs it.
        /// </summary>
        public void NavigateTo(Page page)
        {
            try
            {
                ((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail = new BaseNavigationPage(page);
                App.Root.IsPresented = false;
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Without a configured URL the native leave-message page opens. Otherwise the URL gets
        /// service, msisdn when logged in, and lang. Any exception also falls back to the native
        /// page.
        /// </summary>
        public ICommand LeaveMessageCommand => new Command(obj =>
        {
            try
            {
                if (StringHelpers.IsEmpty(App.LeaveMessageUrl))
                {
                    NavigationService.PushPage(new SydaRexLeaveMessagePage());
                }
                else
                {
                    string temp_url = App.LeaveMessageUrl + "?service=welratra";
                    string msisdn = "";
                    if (App.Identity.IsAuthenticated)
                    {
                        msisdn = "&msisdn=" + App.Identity.Msisdn;
                    }
                    string uri = temp_url + msisdn;
                    // The language's underlying value 0 maps to "id"; every other value maps to
                    // "en".
                    int lang = (int)App.Identity.Language;
                    NavigationService.PushPage(new WebViewPage(uri + "&lang=" + (lang == 0 ? "id" : "en"), true));
                }
                App.Root.IsPresented = false;
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                NavigationService.PushPage(new SydaRexLeaveMessagePage());
            }
        });
        /// <summary>
        /// Same pattern as the leave-message command, but with the chatbot URL and no language
        /// parameter.
        /// </summary>
        private void ZenvezaChatAction()
        {
            try
            {
                //chatbot
                if (StringHelpers.IsEmpty(App.ChatbotUrl))
                {
                    NavigationService.PushPage(new SydaRexPage());
                }
                else
                {
                    string temp_url = App.ChatbotUrl + "?service=welratra";
                    string msisdn = "";
                    if (App.Identity.IsAuthenticated)
                    {
                        msisdn = "&msisdn=" + App.Identity.Msisdn;
                    }
                    NavigationService.PushPage(new WebViewPage(temp_url + msisdn, true));

                }
                App.Root.IsPresented = false;
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                NavigationService.PushPage(new SydaRexPage());
            }
        }
    }
}
