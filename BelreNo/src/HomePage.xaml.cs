/*
 * Builds the home screen. It shows a banner carousel, a product list filled page by page from
 * ProductService.HomeDisplayPage, and a set of revamp, campaign and login panels that depend on
 * whether the user is signed in. The constructor sets the initial visibility and starts the first
 * load on the UI thread. OnAppearing then refreshes contact and store data and runs a chain of
 * popups (privacy policy, tutorial, MIC update, welcome reward), which can end in CheckRedeem.
 * Pull-to-refresh, error retry, reward redemption and language changes all go through
 * ProductListView_Refreshing, which clears the lists and calls Load again. Load fetches page 1,
 * and LoadMore appends later pages using CurrentLoadPage and CanLoadMore.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Account;
using BelreNo.Controls;
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using BelreNo.Popups;
using BelreNo.ZENLARIX_View;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BelreNo.Models;

namespace BelreNo
{
    public partial class HomePage : BaseProductPage
    {
        /// <summary>
        /// Static, so every HomePage instance shares one alert popup. It reports server-side
        /// language change failures.
        /// </summary>
        static DialogAlertPopup DialogAlert = new DialogAlertPopup();
        /// <summary>
        /// One-shot switch: the first null response in Load starts one full refresh, and later null
        /// responses show the connection error instead.
        /// </summary>
        bool isreffreshing = true;
        /// <summary>
        /// Scroll tracking for ProductListView_ItemAppearing. state holds the index the handler
        /// last settled on, and the two indices below hold the current and previous appearing
        /// positions.
        /// </summary>
        int state;
        int appearingIndex;
        int previousAppearingIndex;
        bool isAppeared = false;
        /// <summary>
        /// Only the first section whose IsCard is 2 in each load is moved out of the list into
        /// bannerLayout. ProductListView_Refreshing sets this back to true so a refresh can promote
        /// a section again.
        /// </summary>
        bool IsFirstCardBanner = true;
        /// <summary>
        /// True when any loaded section view model reports IsLightVersion. Each entry is cast to
        /// ProductContentPageViewModel.
        /// </summary>
        public bool IsLightVersion => _productList.Any(x => (x as ProductContentPageViewModel).IsLightVersion);
        /// <summary>
        /// Backs productListView. It is typed as object but filled only with
        /// ProductContentPageViewModel sections by Load and LoadMore.
        /// </summary>
        ObservableCollection<object> _productList = new ObservableCollection<object>();
        ObservableCollection<ProductViewModel> _bannerList = new ObservableCollection<ProductViewModel>();
        /// <summary>
        /// Static, so it stays true across instances once ProcessProductData has finished its first
        /// load.
        /// </summary>
        static bool isLoadFromApi = false;
        /// <summary>
        /// Allows one automatic ProductListView_Refreshing retry after a load error. After that,
        /// errors only show the connection message.
        /// </summary>
        public bool Firsttime = true;
        /// <summary>
        /// The language a tap on the toggle switches to. ChangeLanguage and its popup callbacks
        /// read this field, not only their parameter.
        /// </summary>
        UserLanguage LanguageIndex;
        ObservableCollection<RecommedationsList> CampaignList = new ObservableCollection<RecommedationsList>();

        /// <summary>
        /// Image resource names for the language toggle. The image shown is the one for the
        /// language currently stored in settings.
        /// </summary>
        private const string VIETNAM_ACTIVE = "buttonLanguage_Vi_Active";
        private const string ENGLISH_ACTIVE = "buttonLanguage_EN_Active";

        /// <summary>
        /// Lower-case name of the requested UserLanguage, passed to AlertPopupLanguage.
        /// </summary>
        string selectLanguage= string.Empty;
        public HomePage()
        {
            InitializeComponent();

            // Sets up the navigation bar icon and hides its home button, since this page is
            // already the home page.
            activityLayout.Nav.InitNavigationIcon();
            activityLayout.Nav.HideHome();

            productListViewBanner.Category = ProductCategoryEnum.Home;

            // ItemAppearing drives infinite scrolling. Refreshing is the single reload path, also
            // used when code calls BeginRefresh.
            productListView.ItemAppearing += ProductListView_ItemAppearing;
            productListView.Refreshing += ProductListView_Refreshing;
            // The error view's retry action calls BeginRefresh, which raises Refreshing and so
            // runs ProductListView_Refreshing.
            activityLayout.ErrorCallback = productListView.BeginRefresh;

            // Visibility must be set before the first load so signed-out users see the login
            // message straight away. ProcessProductData then queues the first Load on the UI
            // thread.
            ProceedRevamp();
            ProcessProductData();
            // Pull-to-refresh stays off. Reloads come only from code and the error retry.
            productListView.IsPullToRefreshEnabled = false;

            if (App.Identity.IsAuthenticated)
            {
                // Runs without being awaited. The MIC URL and flag it stores are read later in
                // OnAppearing, where a flag of "0" brings up UpdateMICPopup.
                var task = Task.Run(async () =>
                {
                    await GetMICUpdate();
                });
            }
        }

        async Task GetMICUpdate()
        {
            // Copies the MIC URL and status from the service into App-wide fields.
            var data = await AccountService.MICUpdate();
            App.MICUrl = data.micurl;
            App.MICFlag = data.micstatus;
        }
        async Task LoadDetails()
        {
            // Copies contact details into App fields for the call, message and chat actions. The
            // same phone number fills both language variants. A null response leaves the previous
            // values in place.
            var data = await AccountService.GetContactUsVNM();
            if (data != null)
            {
                App.CALLUS_PHONENUMBER_EN = data.cPhone;
                App.CALLUS_PHONENUMBER_VI = data.cPhone;
                App.MESSAGEUS_EMAILADDRESS = data.cEmail;
                App.MESSAGEUS_SUBJECT = data.cEmailSubject;
                App.CHATURL= data.ChatURL;
                App.PHONENUMBER= data.cPhone;
            }
        }
        /// <summary>
        /// Stores the store list URL, then looks for a recommendation whose campaign id or name id
        /// is "092" and uses its main image as the campaign image. Any exception is caught and
        /// ignored, so on failure the image stays as it was.
        /// </summary>
        public async Task getStorelIst()
		{
            try
            {
                var data = await AccountService.GetStoreList();
                App.StoreListUrl = data.storeList;

                var storeListData = data.recommedationsList;
                var campaignImg = storeListData.Where(a => a.campaignIid == "092" || a.campaignNameId == "092").FirstOrDefault();
                var campaignMain = storeListData.Where(a => a.campaignIid == "cms").FirstOrDefault();
                if (campaignImg != null)
                {
                    campaignimg.Source = campaignImg.campaignImageMain;
                }
            }
            catch(Exception e)
			{ }
        }
        /// <summary>
        /// Shows the one-step shake tutorial popup after an 8000 ms Task.Delay. Closing the popup
        /// runs CheckRedeem. HomeSection is marked right after the popup is pushed, not when it is
        /// dismissed.
        /// </summary>
        async Task CheckShakeImage()
		{
            try
            {
                await Task.Delay(8000);
                var tutorials = new List<ToturialData>()
                {
                    new ToturialData()
                    {
                        Name = "newshakeimage",
                        Left = false,
                        Right = true
                    },
                };

                // The English branch builds a list with the same single "newshakeimage" entry.
                if (App.Identity.Language== UserLanguage.English)
                {
                    tutorials = new List<ToturialData>()
                    {
                        new ToturialData()
                        {
                            Name = "newshakeimage",
                            Left = false,
                            Right = true
                        },
                    };
				}

                await Navigation.PushPopupAsync(new ShakeImagePopUp(tutorials, async () => { await CheckRedeem(); }));
             
			App.TnC.Update(TutorialSectionEnum.HomeSection);
			}
            catch (Exception e)
            {
                DebugHelper.WriteLine("HomePage CheckShakeImage() ===> " + e.Message + "\n" + e.StackTrace, true);
            }


        }
        /// <summary>
        /// Runs each time the page is shown, in this order: an optional full reset after a language
        /// change in settings, contact and store data, analytics and the badge, revamp data, the
        /// popup chain for signed-in or signed-out users, and a pending push-notification deep
        /// link. The language toggle is always rebuilt last, outside the main try, so it is still
        /// set up when the earlier steps throw.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // A language change made on the settings page clears the product list and cancels
                // and empties the API, page and cache services. This lets the next load come back
                // in the new language. The flag is cleared so the reset happens once.
                if (App.IsLanguageChangefromSettingPage)
                {
                    _productList.Clear();
                    APIService.CancelAll();
                    PageService.RemoveAll();
                    CacheService.RemoveAll();
                    GC.Collect();
                    activityLayout.LoadingStart();
                    activityLayout.ErrorCallback = productListView.BeginRefresh;
                    App.IsLanguageChangefromSettingPage = false;
                    ProceedRevamp();
                }

                // Awaited one after the other, so the store list request starts only after the
                // contact details have been stored.
                await LoadDetails();

                await getStorelIst();

                GoogleAnalyticService.TrackPage(this);

                activityLayout.Nav.SetBack();
                // The badge shows the number of notifications with IsRead == 0. If Identity or
                // Notifications is null, .Value throws and the outer catch shows a toast, which
                // skips the rest of the try block.
                activityLayout.Nav.UpdateBadge("BAR", (App.Identity?.Notifications?.Count(x => x.IsRead == 0)).Value);

                // Set elsewhere after a purchase. ProceedRevamp resets it to false, so the revamp
                // data reloads once per purchase.
                if(PurchaseConfirmationPopUp.isRecentPurchased)
                {
                    ProceedRevamp();
                }

                // After a Napas return, GetRevampData is called directly on this thread. Otherwise
                // it runs on the thread pool for signed-in users and is awaited.
                if (App.IsFromNapas)
                {
                    App.IsFromNapas = false;
                    Revamp.GetRevampData();
                }
                else if (App.Identity.IsAuthenticated)
                {
                    await Task.Run(() =>
                    {
                        Revamp.GetRevampData();
                    });
                }
                // Registers this instance as the app's home page for other screens to use.
                App.Root.homePage = this;
                if (Device.RuntimePlatform== Device.iOS)
                {
                    try
                    {
                        // On iOS, changes the MainPage icon only when the current detail page is a
                        // MainPage, its current page is a BaseNavigationPage, and that navigation
                        // page is showing a HomePage.
                        if (App.Root.RootDetail.CurrentPage is MainPage && ((App.Root.RootDetail.CurrentPage as MainPage).CurrentPage is BaseNavigationPage))
                        {
                            if (((App.Root.RootDetail.CurrentPage as MainPage)?.CurrentPage as BaseNavigationPage).CurrentPage is HomePage)
                            {
                                (App.Root.RootDetail.CurrentPage as MainPage)?.ChangeIcon(true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.SendToastError();
                    }
                }
                if (App.Identity.IsAuthenticated)
                {
                    // The language toggle is shown only to signed-out users. Signed-in users
                    // change language through the account.
                    lang.IsVisible = false;

                    // A true PrivacyPolicy entry shows the privacy popup. Closing it runs the home
                    // tutorial when the HomeSection entry is false. The entry is updated right
                    // after the push, before the user responds.
                    if (App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.PrivacyPolicy).Value)
                    {
                        await Navigation.PushPopupAsync(new PrivacyPolicyPopup(async () =>
                        {
                            if (!App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.HomeSection).Value)
                                await CheckHomeTutorial();
                        }));
                        App.TnC.Update(TutorialSectionEnum.PrivacyPolicy);
                    }
                    else if (!App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.HomeSection).Value && App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.PrivacyPolicy).Value)
                    {
                        await CheckHomeTutorial();
                    }

                    else
                    {
                        // Reached when the PrivacyPolicy entry is false. The MIC popup shows only
                        // when the MIC flag is "0" and ShakePopup is 0. Setting the flag to "1"
                        // stops it from showing again on the next appearance. Either way
                        // CheckRedeem runs, either from the popup's callback or directly.
                        if (App.MICFlag == "0" && App.ShakePopup == 0)
                        {
                            App.MICFlag = "1";
                            await Navigation.PushPopupAsync(new BelreNo.Popups.UpdateMICPopup(async () => { await CheckRedeem(); }));
                        }
                        else
                        await CheckRedeem();
                    }

                    // Consumes the IsShakePage flag so the shake tutorial runs once per request.
                    if (App.IsShakePage)
                    {
                        App.IsShakePage = false;
                        await CheckShakeImage();
                    }
                }

                else
                {
                    lang.IsVisible = true;

                    // Signed-out users get the privacy popup with no follow-up action, since the
                    // tutorial and reward flow needs an account.
                    if (App.TnC.Tutorials.First(c => c.Key == TutorialSectionEnum.PrivacyPolicy).Value)
                    {
                        await Navigation.PushPopupAsync(new PrivacyPolicyPopup(null));
                        App.TnC.Update(TutorialSectionEnum.PrivacyPolicy);
                    }
                }

                // A non-profile push link is opened and then cleared. A profile link needs a
                // signed-in user and otherwise shows a toast.
                if (!StringHelpers.IsEmpty(App.PushNotifDeeplink))
                {
                    if (!App.PushNotifDeeplink.Contains("profile"))
                    {
                        App.ExecuteDeepLink(new Uri(App.PushNotifDeeplink));
                        App.PushNotifDeeplink = string.Empty;
                    }
                    else
                    {
                        if (App.Identity.IsAuthenticated)
                            await App.Root.RootDetail.PushAsync(new ProfilePage());
                        else
                            App.Toast.SendToast("App not logged in");
                    }
                }
            }
            catch (Exception ex)
            {
                ex.SendToastError();
            }

            // The stored language setting decides both the toggle image and the direction of the
            // next tap. Any value other than EnglishVal counts as Vietnamese.
            string languageval = App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null);
            if (languageval == Constant.EnglishVal)
            {
                lang.Source = ENGLISH_ACTIVE;
            }
            else
            {
                lang.Source = VIETNAM_ACTIVE;
            }

            // Clearing first stops repeated OnAppearing calls from adding one more tap handler
            // each time.
            lang.GestureRecognizers.Clear();
            // The handler captures languageval as it was when the page appeared. The tap always
            // flips away from that value until the page appears again.
            lang.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => {

                try
                {
                    // Saves the target language to settings before confirming. The popup's No
                    // action writes back the identity's current language, which undoes this write.
                    if (languageval == Constant.EnglishVal)
                    {
                        LanguageIndex = UserLanguage.Vietnamese;
                        App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.IndoVal);
                    }
                    else
                    {
                        LanguageIndex = UserLanguage.English;
                        App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.EnglishVal);
                    }
                    // ChangeLanguage is async void and returns at its first await. The revamp
                    // reload and ProceedRevamp below therefore run before the user answers the
                    // confirmation popup.
                    ChangeLanguage(LanguageIndex);
                    Revamp.GetRevampData();
                    ProceedRevamp();
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("BannerViewCellCellHome OnBindingContextChanged() Tapped ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            }) });
        }
        
        /// <summary>
        /// Asks the user to confirm switching to LanguageIndex. The popup appears only when that
        /// differs from the identity's language and no AlertPopup is already on the popup stack. On
        /// Yes, a signed-in user's choice is sent to AccountService first, and the local change
        /// only happens when the response has Status true. Signed-out users change locally at once.
        /// In both cases the caches are cleared and Application.Current.MainPage is replaced with a
        /// new RootPage, which rebuilds the whole UI in the new language.
        /// </summary>
        public async void ChangeLanguage(UserLanguage language)
        {
            try
            {
                selectLanguage = language.ToString().ToLower();
                if (App.Identity.Language != LanguageIndex)
                {
                    if (!Rg.Plugins.Popup.Services.PopupNavigation.PopupStack.Any(c => c is AlertPopup))
                    {
                        await Navigation.PushPopupAsync(new AlertPopupLanguage(selectLanguage, "", TextResources.Yes,
                            async () => {
                            try
                            {
                                // Clearing this makes the revamp view treat its next appearance as
                                // a first one after the rebuild.
                                HomeRevamp.IsAppeared = false;
                                var lang = (LanguageIndex == UserLanguage.Vietnamese ? "vi" : "en");

                                GoogleAnalyticService.TrackEvent(this, "User", "Change Language", App.Identity.Msisdn + "," + lang);
                                if (App.Identity.IsAuthenticated)
                                {
                                    // The server gets the enum's integer value. A null response
                                    // shows the generic failure text, and Status false shows the
                                    // server's message.
                                    var response = await AccountService.ChangeLanguage((int)LanguageIndex);
                                    if (response != null)
                                    {
                                        if (response.Status)
                                        {
                                            try
                                            {
                                                if (language == UserLanguage.Vietnamese)
                                                {
                                                    App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.IndoVal);
                                                    
                                                }
                                                else
                                                {
                                                    App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, Constant.EnglishVal);
                                                }
                                                // The settings value, the identity language and the
                                                // rebuilt RootPage all change together, so the next
                                                // launch and the current session agree.
                                                App.Identity?.ChangeLanguage(LanguageIndex, true);

                                                _productList.Clear();
                                                APIService.CancelAll();
                                                PageService.RemoveAll();
                                                CacheService.RemoveAll();
                                                GC.Collect();
                                                activityLayout.LoadingStart();
                                                activityLayout.ErrorCallback = productListView.BeginRefresh;
                                                Application.Current.MainPage = new RootPage();
                                            }
                                            catch (Exception ex)
                                            {
                                                App.Log.WriteLine(ex.Message);
                                            }
                                        }
                                        else
                                            DialogAlert.Set(response.Message);
                                    }
                                    else
                                        DialogAlert.Set(TextResources.ChangeLanguageFailed);
                                }
                                else
                                {
                                    // Signed-out path: there is no server call, and the same reset
                                    // and rebuild as the signed-in success case follows.
                                    App.Identity?.ChangeLanguage(LanguageIndex, true);

                                    _productList.Clear();
                                    APIService.CancelAll();
                                    PageService.RemoveAll();
                                    CacheService.RemoveAll();
                                    GC.Collect();
                                    activityLayout.LoadingStart();
                                    activityLayout.ErrorCallback = productListView.BeginRefresh;
                                    Application.Current.MainPage = new RootPage();
                                }
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine("SettingPage LanguangeSave_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                            }
                        },
                            TextResources.No, () => App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, App.Identity.Language == UserLanguage.English ? Constant.EnglishVal : Constant.IndoVal)));
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SettingPage LanguangeSave_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Full reload. It clears products, banners and the promoted card section, then calls Load
        /// for page 1. CurrentLoadPage is set to 2 because Load itself fetches page 1, so the first
        /// LoadMore asks for page 2. CanLoadMore stays false until Load's finish callback turns it
        /// on, which stops scrolling from paging during the reload.
        /// </summary>
        public async void ProductListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                activityLayout.LoadingStart();
                CurrentLoadPage = 2;
                _productList.Clear();
                _bannerList.Clear();
                // Goes back to the carousel layout. Load switches to bannerLayout again if the new
                // data contains a section with IsCard 2.
                bannerLayout.IsVisible = false;
                productListViewBanner.IsVisible = true;
                try
                {
                    bannerLayout.Children.Clear();
                }
                catch (Exception ex)
                {

                }
                GC.Collect();
                await getStorelIst();
                CanLoadMore = false;
                // Lets the first section with IsCard 2 in the new data be promoted into
                // bannerLayout again.
                IsFirstCardBanner = true;
                await Load(isFromBuy:1);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductContentPage ProductListView_Refreshing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                // On a failure, the first error triggers one more full refresh and clears
                // Firsttime. Later errors only show the connection message.
                if (Firsttime)
                {
                    ProductListView_Refreshing(null, null);
                    Firsttime = false;
                }
                else
                {
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                }
            }
        }

        /// <summary>
        /// The try block only refreshes the revamp panel for signed-in users when the call does not
        /// come from appearing. The product request is in finally, so it runs even when that step
        /// throws. With the default isFromBuy of 1 it always asks for page 1. A true App.RenewUrl
        /// forces the second argument to false whatever isOnAppearing is.
        /// </summary>
        public async Task Load(bool isOnAppearing = false,int isFromBuy=1)
        {
            try
            {
                if (App.Identity.IsAuthenticated && !isOnAppearing)
                {
                    HomeRevamp.IsAppeared = false;
                    ProceedRevamp();
                }
               
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomePage Load() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                if (Firsttime)
                {
                    ProductListView_Refreshing(null, null);
                    Firsttime = false;
                }
                else
                {
                    activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                } 
            }
            finally
            {
                var response = await ProductService.HomeDisplayPage(isFromBuy == 1 ? isFromBuy : CurrentLoadPage, App.RenewUrl == true ? false : isOnAppearing);

                if (response != null)
                {
                    try
                    {
                        // Banners are appended, not replaced. Callers that reload, such as
                        // ProductListView_Refreshing, clear _bannerList before calling Load.
                        foreach (var banner in response.BannerList.Select(x => new ProductViewModel(x, ProductCategoryEnum.Home)).ToList())
                        {
                            _bannerList.Add(banner);
                        }

                        productListViewBanner.ItemsSource = _bannerList;

                        // Avoids starting a second carousel animation when one is already running.
                        if (!productListViewBanner.IsAnimateRunning)
                        {
                            productListViewBanner.Animate();
                        }

                        // Sections with no products are dropped. Each remaining section becomes a
                        // view model whose IsCard is copied from the nullable response value.
                        var productPage = response.DetailList.Where(x => x.ProductList.Any()).Select(x => new ProductContentPageViewModel(x, ProductCategoryEnum.Home) { IsCard = x.IsCard.Value, IsFromHome = true }).ToList();
                        if (productPage != null)
                        {
                            if (productPage.Any())
                            {
                               foreach(var item in productPage)
                                {
                                    // Only the first section with IsCard 2 is drawn outside the
                                    // list, as a tappable header plus a horizontal card strip.
                                    // Every other section, including later IsCard 2 ones, goes
                                    // into _productList. Example: IsCard values 1, 2, 2 put the
                                    // first and third sections in the list and the second in
                                    // bannerLayout.
                                    if (item.IsCard==2 && IsFirstCardBanner)
                                    {
                                        IsFirstCardBanner = false;
                                        productListViewBanner.IsVisible = false;
                                        bannerLayout.IsVisible = true;

                                        Grid grid = new Grid()
                                        {
                                            VerticalOptions = LayoutOptions.StartAndExpand,
                                            RowSpacing = 0,
                                            Margin = new Thickness(5, 10, 5, 5)
                                        };

                                        // Tapping anywhere on the header row runs the section's
                                        // category command.
                                        grid.GestureRecognizers.Add(new TapGestureRecognizer() { Command = item.CategoryCommand });

                                        // A star column for the category name and an auto column
                                        // for the More label, so More stays right-aligned.
                                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                                        var categoryHeading = new Label { Text = item.CategoryName, Margin = new Thickness(5, 0, 0, 0) };
                                        categoryHeading.Style = (Style)Application.Current.Resources["LightGrayLabel"];
                                        categoryHeading.FontSize = 16;
                                        categoryHeading.FontAttributes = FontAttributes.Bold;
                                        grid.Children.Add(categoryHeading, 0, 0);

                                        var moreLabel = new Label { Text = TextResources.More, Margin = new Thickness(5, 0, 0, 0)};
                                        moreLabel.Style = (Style)Application.Current.Resources["LightGrayLabel"];
                                        moreLabel.FontSize = 14;
                                        moreLabel.FontAttributes = FontAttributes.Bold;
                                        moreLabel.HorizontalOptions = LayoutOptions.End;
                                        moreLabel.VerticalOptions = LayoutOptions.Center;

                                        grid.Children.Add(moreLabel, 1, 0);

                                        bannerLayout.Children.Add(grid);

                                        // Android uses CardViewForms with a height of 0.75 times
                                        // the screen width. iOS uses ProductCardViewHorizontal.
                                        // Other platforms add only the header. int.Parse throws on
                                        // a non-numeric CategoryID, and the surrounding catch then
                                        // handles it as a load error.
                                        switch (Device.RuntimePlatform)
                                        {
                                            case Device.Android:
                                                CardViewForms view = new CardViewForms()
                                                {
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    HeightRequest = ((App.NativeHelper.GetDisplayScreenWidth) * .75),
                                                    Margin = new Thickness(0, 0, 0, 10),
                                                    ItemsSource = new ObservableCollection<ProductViewModel>(item.ProductList),
                                                    CategoryId = int.Parse(item.CategoryID),
                                                    CategoryEnum=item._categoryEnum,
                                                    IsRFU = true,
                                                    IsHome = true,
                                                    IsBanner =true
                                                };
                                                bannerLayout.Children.Add(view);
                                                break;
                                            case Device.iOS:
                                                var horizontalCardView = new ProductCardViewHorizontal(new ObservableCollection<ProductViewModel>(item.ProductList),true,true)
                                                {
                                                    CategoryId = int.Parse(item.CategoryID),
                                                    CategoryEnum = item._categoryEnum,
                                                    IsRFU = true
                                                };
                                                bannerLayout.Children.Add(horizontalCardView);
                                                break;
                                        }


                                    }else
                                    _productList.Add(item);
                                }
                               

                                // After the loading overlay finishes, this stops the refresh and
                                // load-more indicators and turns on CanLoadMore, which lets
                                // ItemAppearing start paging.
                                activityLayout.LoadingFinish(1000, () =>
                                {
                                    productListView.IsRefreshing = loadMoreLabel.IsVisible = loadMoreIndicator.IsRunning = false;
                                    CanLoadMore = true;
                                    productListView.IsPullToRefreshEnabled = false;
                                });
                            }
                            else
                                LoadMore(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("HomePage Load() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                        if (Firsttime)
                        {
                            ProductListView_Refreshing(null, null);
                            Firsttime = false;
                        }
                        else
                        {
                            activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                        }
                    }
                }
                else
                {
                    
                    // A null response first triggers one full refresh through the isreffreshing
                    // switch. After that, the Firsttime retry rules apply.
                    if (isreffreshing)
                    {
                        ProductListView_Refreshing(null, null);
                        isreffreshing = false;
                    }
                    else
                    {
                        activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                        if (Firsttime)
                        {
                            ProductListView_Refreshing(null, null);
                            Firsttime = false;
                        }
                        else
                        {
                            activityLayout.ShowError(TextResources.Message_ConnectionProblem, false);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Appends the next page of sections. loadMoreIndicator.IsRunning doubles as the busy flag,
        /// so calls made while a page is loading return at once. Load bypasses this with
        /// isFromLoad. A non-empty page advances CurrentLoadPage, and an empty page sets
        /// CanLoadMore to false so scrolling stops asking. A null response falls through to a full
        /// refresh.
        /// </summary>
        public override async Task LoadMore(bool isFromLoad = false)
        {
            if (loadMoreIndicator.IsRunning && !isFromLoad)
                return;

            try
            {
                loadMoreIndicator.IsRunning = true;
                // The second argument is always false here, unlike Load's isOnAppearing value.
                var response = await ProductService.HomeDisplayPage(CurrentLoadPage, false);

                if (response != null)
                {
                    try
                    {
                        var productPage = response.DetailList.Where(x => x.ProductList.Any()).Select(x => new ProductContentPageViewModel(x, ProductCategoryEnum.Home) { IsCard = x.IsCard.Value, IsFromHome = true }).ToList();

                        if (productPage.Any())
                        {
                            foreach (var item in productPage)
                            {
                                _productList.Add(item);
                            }

                            // Example: after a refresh sets CurrentLoadPage to 2, this request
                            // fetches page 2 and the counter moves to 3 for the next call.
                            CurrentLoadPage++;
                            loadMoreIndicator.IsRunning = false;
                        }
                        else
                        {
                            loadMoreIndicator.IsRunning = CanLoadMore = false;
                        }

                        // Only a call from Load owns the loading overlay, so only that call closes
                        // it and resets the indicators.
                        if (isFromLoad == true)
                        {
                            activityLayout.LoadingFinish(1000, () =>
                            {
                                productListView.IsRefreshing = loadMoreLabel.IsVisible = loadMoreIndicator.IsRunning = false;
                                productListView.IsPullToRefreshEnabled = false;
                            });
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("HomePage LoadMore() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        loadMoreIndicator.IsRunning = CanLoadMore = false;
                        return;
                    }
                }
                // Null response: hide the load-more controls and rebuild the page from page 1.
                loadMoreIndicator.IsRunning = false;
                loadMoreLabel.IsVisible = false;
                ProductListView_Refreshing(null, null);

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomePage LoadMore() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Manual load-more tap. It hides the label before loading, and LoadMore's busy check stops
        /// a second tap from loading twice.
        /// </summary>
        async void LoadMoreTapped(object sender, EventArgs e)
        {
            loadMoreLabel.IsVisible = false;
            try
            {
                await LoadMore();
            }
            catch (System.Exception ex)
            {
                DebugHelper.WriteLine("storage ========= " + ex.Message, false);
            }
        }

        async void Image1_tapped(object sender, EventArgs e)
        {
            await Helpers.LoadingHelper.ShowLoading(null);
            // Opens the campaign view with the Home category and -99 as its second argument.
            await App.Root.Detail.Navigation.PushAsync(new CampaignView(ProductCategoryEnum.Home, -99, true, "Just For You"));
        }

        /// <summary>
        /// Uses the list index of each appearing section. Scrolling back up lowers state to the
        /// current index, and a jump of more than one row forward raises it. Items that are not
        /// section view models keep the previous index. When the last section appears and
        /// CanLoadMore is true, the next page is loaded.
        /// </summary>
        async void ProductListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                var check = e.Item as ProductContentPageViewModel;

                if (check != null)
                {
                    appearingIndex = _productList.IndexOf(check);
                }

                if (previousAppearingIndex > appearingIndex)
                {
                    state = appearingIndex;
                }

                previousAppearingIndex = appearingIndex;


                if (appearingIndex > state + 1)
                {
                    state = appearingIndex;
                }

                // Comparing against the last entry ties paging to reaching the end of the list.
                // CanLoadMore stops paging while a reload is running or after an empty page.
                if (check == _productList[_productList.Count - 1] && CanLoadMore)
                {
                    loadMoreLabel.IsVisible = false;
                    await LoadMore();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomePage ProductListView_ItemAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Shows the three-step home tutorial, with English image names when the identity language
        /// is English. Closing the popup runs CheckRedeem, and HomeSection is marked as soon as the
        /// popup is pushed.
        /// </summary>
        async Task CheckHomeTutorial()
        {
            try
            {
                var tutorials = new List<ToturialData>() {
                new ToturialData()
                {
                    Name = "img_home_tutorial_step_1",
                    Left = false,
                    Right = true
                },
                new ToturialData()
                {
                    Name = "img_home_tutorial_step_2",
                    Left = false,
                    Right = true
                },
                new ToturialData()
                {
                    Name = "img_home_tutorial_step_5",
                    Left = false,
                    Right = true
                },
               
                };

                if (App.Identity.Language == UserLanguage.English)
                {
                    tutorials = new List<ToturialData>() {
                new ToturialData()
                {
                    Name = "img_home_tutorial_step_en_1",
                    Left = false,
                    Right = true
                },
                new ToturialData()
                {
                    Name = "img_home_tutorial_step_en_2",
                    Left = false,
                    Right = true
                },
                new ToturialData()
                {
                    Name = "img_home_tutorial_step_en_5",
                    Left = false,
                    Right = true
                },
               
                };
                }


                await Navigation.PushPopupAsync(new NewToturialPopUp(tutorials, async () => { await CheckRedeem(); }));

                App.TnC.Update(TutorialSectionEnum.HomeSection);
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("HomePage CheckHomeTutorial() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        /// <summary>
        /// Lets other code check whether the banner carousel is playing a video, for example before
        /// navigating.
        /// </summary>
        public bool IsVideoRunning()
        {
            return productListViewBanner.IsPlayingVideo;
        }

        public void CloseVideoBanner()
        {
            // The argument is true only on iOS, so DismissVideo can use platform-specific
            // behaviour.
            productListViewBanner?.DismissVideo(Device.RuntimePlatform == Device.iOS);
        }

        /// <summary>
        /// Stops any banner video and cancels the navigation bar's pending action before the base
        /// handler runs, so nothing keeps playing after the page is left.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                if (productListViewBanner.IsPlayingVideo)
                {
                    CloseVideoBanner();
                }

                activityLayout.Nav?.Cancel_Clicked(null, null);
                base.OnDisappearing();
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("HomePage CheckHomeTutorial() ===> " + e.Message + "\n" + e.StackTrace, true);
            }

        }

        /// <summary>
        /// Offers the welcome reward once per identity. The redeemed flag is set before any dialog,
        /// so cancelling, or a reward without a product, vendors or payment methods, also uses up
        /// the offer. Accepting redeems with the first vendor, its first price plan and the first
        /// payment method. Declining cancels the promo. Both outcomes refresh the home list.
        /// </summary>
        async Task CheckRedeem()
        {
            try
            {
                if (!App.Identity.IsAlreadyRedeem)
                {
                    if (App.Identity.IsAuthenticated)
                    {
                        var reward = await RewardService.GetReward();


                        // Local guard so the redeem request is sent at most once for this alert.
                        var isClicked = false;

                        App.Identity.SetRedeem(true);

                        if (reward?.Product != null)
                        {
                            if (reward.Product.VendorList?.Count > 0)
                            {
                                if (reward.Product.PaymentList?.Count > 0)
                                {
                                    // DisplayAlert returns true for the product's buy button and
                                    // false for Cancel.
                                    if (await DisplayAlert(string.Empty, string.Format(TextResources.WelcomeToWelratra, reward.Product.ProductName),
                                        reward.Product.ButtonBuy, TextResources.Cancel))
                                    {
                                        GoogleAnalyticService.TrackEvent(this, "Welcome Reward", "Redeem Welcome Reward", reward?.Product?.ProductName);

                                        if (!isClicked)
                                        {
                                            isClicked = true;

                                            await RewardService.RedeemReward(reward.Product.ProductId, reward.Product.VendorList?[0].VendorId, reward.Product.VendorList?[0].PriceList[0].PlanName, reward.Product.PaymentList?[0].MethodCode).OnSuccess(redeem =>
                                            {
                                                // The success callback may run off the UI thread, so
                                                // the UI work is posted to the main thread. After
                                                // refreshing the list, a deep link takes priority,
                                                // then an external redirect link, then the success
                                                // popup with any SMS step.
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    try
                                                    {
                                                        ProductListView_Refreshing(null, null);

                                                        if (!string.IsNullOrWhiteSpace(reward?.Product?.Deeplink))
                                                        {
                                                            {
                                                                if (!string.IsNullOrEmpty(reward?.Product?.Deeplink))
                                                                {
                                                                    // Deep links open on the navigation of the detail
                                                                    // page's current page. This assumes MainPage is a
                                                                    // MasterDetailPage whose Detail is a NavigationPage.
                                                                    App.ExecuteDeepLinkForProduct((((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage).Navigation, new Uri(reward?.Product?.Deeplink));
                                                                }
                                                            }

                                                        }
                                                        else if (reward.Product.IsRedirectToLink)
                                                        {
                                                            try
                                                            {
                                                                Device.OpenUri(new Uri(reward.Product.RedirectLink));
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                DebugHelper.WriteLineError(ex);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // SMS rewards first try a silent background send,
                                                            // only when both recipient and keyword are present.
                                                            // If that is not possible, they use the platform
                                                            // composer: the IMessaging service on iOS and the
                                                            // plugin elsewhere. As a last resort they open an
                                                            // sms: URI.
                                                            if (redeem.IsSms)
                                                            {
                                                                await Navigation.PushPopupAsync(new TransactionSuccessPopup(reward.Product));

                                                                var smsMessenger = Plugin.Messaging.CrossMessaging.Current.SmsMessenger;

                                                                if (smsMessenger.CanSendSmsInBackground)
                                                                {
                                                                    if (!StringHelpers.IsEmpty(redeem.SmsTo) && !StringHelpers.IsEmpty(redeem.SmsKeyword))
                                                                    {
                                                                        smsMessenger.SendSmsInBackground(redeem.SmsTo, redeem.SmsKeyword);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (smsMessenger.CanSendSms)
                                                                    {
                                                                        if (Device.RuntimePlatform == Device.iOS)
                                                                        {
                                                                            DependencyService.Get<IMessaging>().SendSms(redeem.SmsTo, redeem.SmsKeyword, async () => { });
                                                                        }
                                                                        else
                                                                        {
                                                                            smsMessenger.SendSms(redeem.SmsTo, redeem.SmsKeyword);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        try
                                                                        {
                                                                            Device.OpenUri(new Uri(string.Format("sms:{0}&body={1}", redeem.SmsTo, redeem.SmsKeyword)));
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            DebugHelper.WriteLine("PurchaseConfirmationPopUp Purchase Product Buy() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                await Navigation.PushPopupAsync(new TransactionSuccessPopup(reward.Product));
                                                            }
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        DebugHelper.WriteLine("HomePage CheckRedeem() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
                                                    }

                                                });
                                            },false,false);
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            GoogleAnalyticService.TrackEvent(this, "Welcome Reward", "Cancel Welcome Reward", reward?.Product?.ProductName);

                                            // Declining tells the service to cancel the promo
                                            // product, then reloads the list.
                                            await ProductService.CancelPromo(reward.Product);

                                            ProductListView_Refreshing(null, null);
                                        }
                                        catch (Exception ex)
                                        {
                                            DebugHelper.WriteLineError(ex);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("HomePage CheckRedeem() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void LoginClicked(object sender, EventArgs e)
        {
            // Replaces the whole window with the login flow instead of pushing it, so the home
            // stack is discarded.
            Application.Current.MainPage = new LoginRevamp(null, false);
        }

        /// <summary>
        /// Opens the shop in the in-app web view on the root detail navigation stack.
        /// </summary>
        async void BuyClicked(object sender, EventArgs e)
        {
            await App.Root.RootDetail.PushAsync(new WelecomeWebview("https://shop.mobile-store.example"));
        }

        /// <summary>
        /// Shows the revamp, campaign heading and campaign image for signed-in users and the login
        /// message for signed-out users. It also clears the recent-purchase flag that OnAppearing
        /// checks. Revamp data is requested on the thread pool without being awaited.
        /// </summary>
        void ProceedRevamp()
        {
            this.Revamp.IsVisible = App.Identity.IsAuthenticated;
            LoginMsgLayout.IsVisible = !App.Identity.IsAuthenticated;
            campaignheading.IsVisible = App.Identity.IsAuthenticated;
            campaignboy.IsVisible = App.Identity.IsAuthenticated;
            PurchaseConfirmationPopUp.isRecentPurchased = false;
            if (App.Identity.IsAuthenticated)
            {
                Task.Run(() =>
                {
                    this.Revamp.GetRevampData();
                });
                
            }
        }

        /// <summary>
        /// Posted to the UI thread so it runs after the constructor finishes. ItemsSource is set
        /// before loading so sections appear as Load adds them. isOnAppearing is true, so Load does
        /// not repeat the ProceedRevamp call the constructor already made.
        /// </summary>
        void ProcessProductData()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                productListView.ItemsSource = _productList;
                await Load(true,1);
                isLoadFromApi = true;
                isAppeared = true;
            });
        }
    }
}
