/*
 * Boots the app and drives its top-level navigation. The constructor and Init restore the cached
 * user and terms, set up image loading and crash reporting, and pick the first page. The lifecycle
 * overrides pause and resume shake detection, and they replay a connectivity change that arrived
 * while the app was in the background. Connectivity_ConnectivityTypeChanged blocks overlapping
 * runs and hands off to ProcessingOnConnectivityChanged, which logs in again automatically and
 * rebuilds RootPage when the account or login state changes. ExecuteDeepLink and
 * ExecuteDeepLinkForProduct turn a link into a route key and open the matching page; keys they do
 * not know are resolved through the server and executed again. Most state is held in static
 * members, so Identity and TnC can be null until Init has run.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System;
using BelreNo;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Media;
using Plugin.DeviceInfo;
using FFImageLoading;
using Plugin.Vibrate.Abstractions;
using Plugin.Vibrate;
using BelreNo.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelreNo.Pages;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Diagnostics;
using System.Net.NetworkInformation;
using BelreNo.ProductPage;
using FFImageLoading.Forms;
using BelreNo.Helpers;
using Xamarin.Forms;
using BelreNo.Models;
using BelreNo.Localization;
using BelreNo.SplashAnimation;
using BelreNo.Models.User;
using System.Net.Http;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using BelreNo.Interfaces;
using BelreNo.Pages.MenuPage;
using BelreNo.Pages.Chat;
using Newtonsoft.Json;
using FFImageLoading.Work;
using FFImageLoading.Config;
using Newtonsoft.Json.Linq;
using BelreNo.Utils.Helpers;
using static BelreNo.Pages.Chat.PTTAPI;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
namespace BelreNo
{
	public partial class App : Application
	{
		public static int ScreenHeight { get; set; }
		public static int ScreenWidth { get; set; }
		static bool isInternetMessageShowing;
		static bool isAlreadySendStartServiceMessage;
		/// <summary>
		/// Set while an auto-login task started by a connectivity change is running. Further change
		/// events are ignored until that task finishes.
		/// </summary>
		static bool isConnectivityTypeChangeInProgress;
		public static bool IsSurvey;
		/// <summary>
		/// While true, connectivity changes do not trigger auto-login, and loadlandingpage sends
		/// the user to the OTP page for PhoneNumber.
		/// </summary>
		public static bool IsLoginPage;
		public static string PhoneNumber;
		public static int UserId;
		/// <summary>
		/// False until the first accepted connectivity event. That first event only sets this flag;
		/// it does not run auto-login.
		/// </summary>
		public static bool IsConnectivityInitialized;
		/// <summary>
		/// Shared root page used by the deep-link handlers. ExecuteDeepLink creates it when it is
		/// still null.
		/// </summary>
		public static RootPage Root;
		public static Page currentPage;
		public static PersonalCallPage CallPage;
		public static ProductDetailPage DetailPage;
		public static Page CurrentPage;
		public static bool IsShakePage;
		/// <summary>
		/// Records that a connectivity change arrived while the app was in the background, so
		/// OnResume can replay it once.
		/// </summary>
		static bool CallConnectivityChange;
		/// <summary>
		/// UTM value taken from the last deep link. For product links it is kept until the detail
		/// page has been pushed and is then cleared.
		/// </summary>
		static string UTMSource;
		/// <summary>
		/// Path of the short link, set before the resolved link is executed again, so that
		/// analytics can pair it with the UTM value.
		/// </summary>
		static string LinkShortener;
        public static bool IsPrivacyandPolicy { get; set; }
        public static string IoSModel
        {
            get; set;
        }
		public static bool RenewUrl { get; set; }
		public static string PushNotifDeeplink { get; set; }
		/// <summary>
		/// Set by OnSleep and cleared by OnStart and OnResume. While it is true, connectivity
		/// events are only recorded, not handled.
		/// </summary>
		public static bool IsInBackground { get; set; }
		public static bool IsInternetAvaliable { get; set; }
		public static bool IsDownloadingProcess { get; set; }
		public static Action Callback { get; set; }
		/// <summary>
		/// ChangeCategoryPage calls this after every Android tab switch, so it must be assigned
		/// before a category deep link runs on Android.
		/// </summary>
		public static Action ChangeIcon { get; set; }
		/// <summary>
		/// Init runs first, so Identity is never null when the first page is chosen. The first page
		/// is RootPage when the cached user is authenticated or a root already exists; otherwise it
		/// is the splash screen.
		/// </summary>
		public App()
		{
			
    		InitializeComponent();
			Init();
            // These auto-login settings are reset on every launch, so no value written in an
            // earlier session survives the constructor.
            Settings.ToVersionFirstTime = "";
            Settings.AutoLoginApiNumber = "0";
            Settings.AutoLoginTokenValue = "";
			Settings.APISecure = "0";
            Settings.APISecure = "0";

			MICFlag = "1";
			IsShakePage = false;
			if (Identity.IsAuthenticated || Root != null)
			{
				Application.Current.MainPage = new RootPage();
			}
			else
			{
                Application.Current.MainPage = new SplashAnimationScreen();

			}
			// The language comes from the persisted setting. Only the English value selects
			// English; a missing value or any other value selects Vietnamese.
			if (AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null) == Constant.EnglishVal)
			{
				Identity?.ChangeLanguage(UserLanguage.English);
			}
			else
			{
				Identity?.ChangeLanguage(UserLanguage.Vietnamese);
			}
		}


        /// <summary>
        /// Calls Init again, waits 3500 ms, then picks the landing page in this order: RootPage for
        /// an authenticated user or an existing root, the OTP page for PhoneNumber when IsLoginPage
        /// is set, otherwise LoginRevamp. The method is async void, so callers cannot await it and
        /// its exceptions do not reach them.
        /// </summary>
        public async void loadlandingpage()
        {
            Init();
           await Task.Delay(3500);

            if (Identity.IsAuthenticated || Root != null)
            {
                Application.Current.MainPage = new RootPage();
            }

            else if (IsLoginPage)
            {
                Application.Current.MainPage = new OTPLoginPage(App.PhoneNumber,false);
            }

            else
            {
                Application.Current.MainPage = new LoginRevamp();

            }
        }
		/// <summary>
		/// If the app is still flagged as in the background when it starts, the flag is cleared and
		/// a connected event with no connection types is simulated, so auto-login can run. Any
		/// failure is only logged.
		/// </summary>
		protected override void OnStart()
		{
            ThemeService.Init();
			base.OnStart();
            try
			{
                if (IsInBackground)
                {
                    IsInBackground = false;
                    Connectivity_ConnectivityTypeChanged(new object(), new ConnectivityTypeChangedEventArgs() { IsConnected = true, ConnectionTypes = new List<ConnectionType>() });
                   
                }
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLineError("OnStart()", ex);
			}
			finally
			{
				// A full garbage collection runs after every start, even when the replay throws.
				GC.Collect();
			}
		}
		/// <summary>
		/// The background flag is cleared before the version check, so a replayed connectivity
		/// event gets past the IsInBackground guard. Shake detection and the pending replay run
		/// only inside the callback passed to VersionService.Check.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
			IsInBackground = false;
			VersionService.Check(() =>
			{
                Shake.StartShakeDetector();
				try
				{
					if (CallConnectivityChange == true)
					{
						CallConnectivityChange = false;
						Connectivity_ConnectivityTypeChanged(new object(), new ConnectivityTypeChangedEventArgs() { IsConnected = true, ConnectionTypes = new List<ConnectionType>() });
					}
				}
				catch (Exception ex)
				{
					DebugHelper.WriteLineError(ex, false);
				}
			});
		}
        protected override void OnSleep()
        {
            // Code subscribed to this message on App can stop video playback before the app
            // sleeps.
            Xamarin.Forms.MessagingCenter.Send<App>(this, "StopVideo");
            Shake.ClearShakeDetector();
            base.OnSleep();
			// Set after the base call. From here until the app resumes, connectivity events are
			// only recorded in CallConnectivityChange.
			IsInBackground = true;
        }
		/// <summary>
		/// Can run more than once: the player is created only when it is missing, and the cached
		/// Identity and TnC are loaded again on each call.
		/// </summary>
		void Init()
		{
			Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.Init(TextResources.ResourceManager);
            BelreNo.Utils.Helpers.Downloader.Init();
			if (Device.RuntimePlatform == Device.Android)
			{
				// Only Android gets a MusikkuPlayer instance; on other platforms the property
				// stays null.
				if (MusikkuPlayer == null)
				{
					MusikkuPlayer = new MusikkuPlayer();
					
				}
			}
			// Custom configuration
			var config = new Configuration
			{
				BitmapOptimizations = false,
				HttpHeadersTimeout = 60,
				TransformPlaceholders = false,
				VerboseLogging = false,
				VerboseMemoryCacheLogging = false,
				VerbosePerformanceLogging = false,
				VerboseLoadingCancelledLogging = false,
				DiskCacheDuration =TimeSpan.FromDays(5),
				HttpReadTimeout = 5,
				MaxMemoryCacheSize = 100 * 1024 * 1024,
				Logger = new FFImageLoadingLogger()
			};

			// On Android at OS version 21 or lower, images load one task at a time and without
			// fade animations. For every device, the disk cache keeps images for 5 days and the
			// memory cache is capped at 100 * 1024 * 1024 = 104,857,600 bytes.
			if (Device.RuntimePlatform == Device.Android)
			{
				if (NativeHelper.OSVersion <= 21)
				{
					config.SchedulerMaxParallelTasks = 1;
					config.FadeAnimationEnabled = false;
					config.FadeAnimationForCachedImages = false;
				}
			}

			// This runs before the constructor assigns MainPage, so the pages created there load
			// images with this configuration.
			ImageService.Instance.Initialize(config);
			GoogleAnalyticService.Init();

			// Registers crash and analytics reporting with App Center for both platforms in one
			// call.
			AppCenter.Start("android={android-app-secret};ios={ios-app-secret}", typeof(Crashes), typeof(Analytics));

			// A cached user or terms object replaces the current one. When the cache has nothing
			// and no earlier value exists, a new default object is created, so both are non-null
			// once Init returns.
			if (CacheService.TryLoad("Identity", out User Identity_cache))
			{
				Identity = Identity_cache;
			}
			if (CacheService.TryLoad("TnC", out TermAndCondition TnC_cache))
			{
				TnC = TnC_cache;
			}

			if (TnC == null)
			{
				TnC = new TermAndCondition();
			}
			if (Identity == null)
			{
				Identity = new User();
			}


			// Low-spec devices are switched to the light app mode. The deep-link handlers check
			// this mode to choose the light category page.
			if (NativeHelper.IsLowDevice)
			{
				Identity.ChangeAppMode(Models.User.UserAppMode.Light);
			}
			Identity.IsRamChecked = true;

			Identity.ChangeLanguage(Identity.Language, false);
		}
		public static User Identity { get; set; }
		public static TermAndCondition TnC { get; set; }
		/// <summary>
		/// Each service property calls DependencyService.Get, or a plugin's Current, on every read
		/// instead of keeping the result in a field.
		/// </summary>
		public static BelreNo.Socials.FacebookLoginService LoginWithFacebook
		{
			get
			{
				return DependencyService.Get<BelreNo.Socials.FacebookLoginService>();
			}
		}
		public static MusikkuPlayer MusikkuPlayer
		{
			get; set;
		}
        public static string ContactUrl { get; set; }
		public static string CALLUS_PHONENUMBER_EN { get; set; }
		public static string CALLUS_PHONENUMBER_VI { get; set; }
		public static string MESSAGEUS_EMAILADDRESS { get; set; }
		public static string MESSAGEUS_SUBJECT { get; set; }
		public static string CHATURL { get; set; }
		public static string PHONENUMBER { get; set; }
		public static string SelvirioUrl { get; set; }
        public static string UserChatURl { get; set; }
		public static string MICFlag { get; set; }
		public static string MICUrl { get; set; }
        public static int ShakePopup { get; set; } 
		public static string V2UUrl { get; set; } 
		public static InvoiceSummary InvoiceSummaryVariable { get; set; }
		/// <summary>
		/// Persisted key-value store. The constructor reads the language from it, and a failed
		/// auto-login clears it completely.
		/// </summary>
		public static ISettings AppSettings
		{
			get
			{
				return CrossSettings.Current;
			}
		}
		public static INotification Notification
		{
			get
			{
				return DependencyService.Get<INotification>();
			}
		}
		public static ILogger Log
		{
			get
			{
				return DependencyService.Get<ILogger>();
			}
		}
		public static ICryptography Cryptography
		{
			get
			{
				return DependencyService.Get<ICryptography>();
			}
		}
		public static ILocalize Localize
		{
			get
			{
				return DependencyService.Get<ILocalize>();
			}
		}
		public static IVibrate Vibrate
		{
			get
			{
				return CrossVibrate.Current;
			}
		}
		public static IDeviceIdentifier DeviceIdentifier
		{
			get
			{
				return DependencyService.Get<IDeviceIdentifier>();
			}
		}
		public static IToast Toast
		{
			get
			{
				return DependencyService.Get<IToast>();
			}
		}
		public static IConnectivity Connectivity
		{
			get
			{
				return CrossConnectivity.Current;
			}
		}

		public static List<BalanceList> BalanceList { get; set; }
		public static string totaloutstndingbalance { get; set; }
		public static int TotalBalance { get; set; }
		public static int NotificationCount { get; set; }
		public static string mobiledatatag { get; set; }
		public static string NAPASDiscount { get; set; }
		public static string StoreListUrl { get; set; }

		// The call and SMS log upload of VNM_View.Page_CallandSMShistory: the logs listed for upload,
		// the upload service's customer and key, whether the phone's log services are there, and the
		// messages the page shows.
		public static List<VNM_View.CallLogTrans> CallArr = new List<VNM_View.CallLogTrans>();
		public static List<VNM_View.Message> SMSArr = new List<VNM_View.Message>();
		public static int SETITCustomerId;
		public static string ClientAuthenticationKey;
		public static bool IS_NativeServices;
		public static bool IsActivityRunning;
		public static bool IsUploadFromSetting;
		public static string SETIT_API_DOMAIN { get { return Constant.API_ENDPOINT + "setit"; } }
		public static string SETIT_API_DOMAIN_CV2 { get { return Constant.API_ENDPOINT + "setit-cv2"; } }
		public const string UploadMsg = "Your call and SMS history has been uploaded.";
		public const string UploadMsgFailed = "Your call and SMS history could not be uploaded. Please try again.";
		public const string INTERNET_UNAVAILABLE = "No internet connection.";
		public const string MSG_ONLY_CLIENTS = "This service is for registered customers only.";
		public const string INVALID_CALL_LOG = "There is no call or SMS history to upload.";
		public const string INVALID_CALL_LOG_DATA = "Listed calls contains invalid entries. Please retry with valid dates and durations.";
		public const string INVALID_SMS_LOG_DATA = "Listed SMS contains invalid entries. Please retry with valid dates.";
		public const string SIX_CALL_HISTORY_NOT_SELECTED = "Please select at least six calls.";
		public const string TWELVE_SMS_HISTORY_NOT_SELECTED = "Please select at least twelve SMS.";
		public static IWidget Widget
		{
			get
			{
				return DependencyService.Get<IWidget>();
			}
		}
		public static IShake Shake
		{
			get
			{
				return DependencyService.Get<IShake>();
			}
		}
		public static ISocial Social
		{
			get
			{
				return DependencyService.Get<ISocial>();
			}
		}
		public static IProductSearchHelper ProductSearchHelper
		{
			get
			{
				return DependencyService.Get<IProductSearchHelper>();
			}
		}
		public static global::Interfaces.IGoogleAdWord GoogleAdWord
		{
			get
			{
				return DependencyService.Get<global::Interfaces.IGoogleAdWord>();
			}
		}
		public static Interfaces.IPermissions Permission
		{
			get
			{
				return DependencyService.Get<Interfaces.IPermissions>();
			}
		}
		public static Plugin.DeviceInfo.Abstractions.IDeviceInfo DeviceInfo
		{
			get
			{
				return CrossDeviceInfo.Current;
			}
		}
		public static INativeHelper NativeHelper
		{
			get
			{
				return DependencyService.Get<INativeHelper>();
			}
		}
		public static IImageResize ImageHelper => DependencyService.Get<IImageResize>();
        public static string token { get; set; }
		/// <summary>
		/// Routes a deep link to a page. The domain is matched in the order ENDPOINT, ENDPOINT3,
		/// ENDPOINT5, with ENDPOINT2 as the fallback. The routing itself is queued on the main
		/// thread after a one-second delay and is not awaited, so the returned task completes
		/// before any page opens.
		/// </summary>
		public static async Task ExecuteDeepLink(Uri uri)
		{
			// A link can arrive before any root page exists, so one is created here to host the
			// pushes.
			if (Root == null)
			{
				Root = new RootPage();
			}
			var appDomain = "";
			if (uri.AbsoluteUri.Contains(Constant.DEEPLINK_ENDPOINT))
			{
				appDomain = Constant.DEEPLINK_ENDPOINT;
			}
			else if (uri.AbsoluteUri.Contains(Constant.DEEPLINK_ENDPOINT3))
			{
				appDomain = Constant.DEEPLINK_ENDPOINT3;
			}
            else if (uri.AbsoluteUri.Contains(Constant.DEEPLINK_ENDPOINT5))
            {
                appDomain = Constant.DEEPLINK_ENDPOINT5;
            }
			else
			{
				appDomain = Constant.DEEPLINK_ENDPOINT2;
			}
			Device.BeginInvokeOnMainThread(async () =>
			{
            await Task.Delay(1000);

				try
				{
					// Example: a path of /product and a query of ?id=12&utm_source=sms, once the
					// domain is removed, give the key product and the query id=12&utm_source=sms.
					// Every slash in the path part is removed, so /product and product/ both
					// become product.
					var deeplinkUrl = (uri.LocalPath + uri.Query).ToString().Replace(appDomain, string.Empty).Trim();
					var urlParts = deeplinkUrl.Split('?');
					var key = urlParts[0];

					if (urlParts[0].Contains("/"))
					{
						key = Regex.Replace(urlParts[0], "/", "");
					}

					try
					{
                        // The whole link, path included, is split on '&', and the value after '='
                        // in the first segment that contains utm is used. For id=12&utm_source=sms
                        // that value is sms. Non-product links report it at once and clear it;
                        // product links keep it for ProductDetailPage. Any parsing failure is
                        // ignored.
                        if (deeplinkUrl.Contains("utm"))
                        {
                            var urlsep = deeplinkUrl.Split('&');

                            int index = Array.FindIndex(urlsep, x => x.Contains("utm"));
                            App.UTMSource = urlsep[index].Split('=')[1];
                            if (!key.Equals("product"))
                            {
                                GoogleAnalyticService.TrackUTMSource(App.UTMSource, App.LinkShortener, "Viewed");
                                App.UTMSource = "";
                                App.LinkShortener = "";
                            }
                        }
					}
					catch (Exception ex){}

                    switch (key)
                    {
                        // Uses the first query segments that contain id and name, with their
                        // prefixes removed. Nothing is pushed when the id is empty, and a
                        // non-numeric id throws inside Int32.Parse and is only logged.
                        case "sub_category":
                            var queryParts = urlParts[1].Split('&');
                            var subCategoryId = queryParts.FirstOrDefault(x => x.Contains("id"))?.Replace("id=", "");
                            var subCategoryName = queryParts.FirstOrDefault(x => x.Contains("name"))?.Replace("name=", "");
                            if (!StringHelpers.IsEmpty(subCategoryId))
                            {
                                try
                                {
                                    // The light app mode gets the light category page. The same
                                    // choice is made whether the page is pushed through Root or
                                    // through MainPage.
                                    if (Root != null)
                                        if (App.Identity.AppMode == Models.User.UserAppMode.Normal)
                                        {
                                            await Root.Detail.Navigation.PushAsync(new ProductCategoryPage(ProductCategoryEnum.Home, Int32.Parse(subCategoryId), false, subCategoryName));
                                        }
                                        else
                                        {
                                            await Root.Detail.Navigation.PushAsync(new ProductCategoryLightPage(ProductCategoryEnum.Home, Int32.Parse(subCategoryId), false, subCategoryName));
                                        }

                                    else if (App.Identity.AppMode == Models.User.UserAppMode.Normal)
                                    {
                                        await (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new ProductCategoryPage(ProductCategoryEnum.Home, Int32.Parse(subCategoryId), false, subCategoryName));
                                    }
                                    else
                                    {
                                        await (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new ProductCategoryLightPage(ProductCategoryEnum.Home, Int32.Parse(subCategoryId), false, subCategoryName));
                                    }

                                    GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Sub Category", subCategoryId);
                                }
                                catch (Exception ex)
                                {
                                    DebugHelper.WriteLine("App ExecuteDeepLink() while open subcategory page ===> " + ex.Message + "\n" + ex.StackTrace, true);
                                }
                            }
                            break;
                        case "profile":
                            // Profile, reload, selvirio and notification only navigate for an
                            // authenticated user, but the analytics event is sent in every case.
                            if (App.Identity.IsAuthenticated && App.Identity != null)
                            {
                                // Replaces the detail page instead of pushing onto it, so the back
                                // stack starts fresh at the profile page.
                                App.Root.Detail = new BaseNavigationPage(new NewProfilePage(RedirectTo.Card));
                            }
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Profile", "Profile");

                            break;
                        case "reload":
                            if (App.Identity.IsAuthenticated && App.Identity != null)
                            {
                                await Root.Detail.Navigation.PushAsync(new ReloadPage());
                            }
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Reload", "Reload");

                            break;
                        // Settings, 3carechat and leave-message open without any login check.
                        case "settings":
                            await Root.Detail.Navigation.PushAsync(new SettingPage());
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Setting", "Setting");

                            break;
                        case "selvirio":
                            if (App.Identity.IsAuthenticated && App.Identity != null)
                            {
                                await Root.Detail.Navigation.PushAsync(new SelviRioPage());
                            }
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Selvirio", "Selvirio");
                            break;
                      case "3carechat":
                        await Root.Detail.Navigation.PushAsync(new SydaRexPage());
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To SydaRex Chat", "SydaRex Chat");

                            break;
						case "notification":
							if (App.Identity.IsAuthenticated && App.Identity != null)
							{
								(Application.Current.MainPage as RootPage).Detail = new BaseNavigationPage(new Pages.Account.NotificationPage());
							}
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Notification", "Notification");

							break;
						case "leave-message":
							await Root.Detail.Navigation.PushAsync(new LeaveMessagePage());
                            GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Leave Message", Identity?.Msisdn);

							break;
						// The first query parameter is expected as id=<number>: its first three
						// characters are dropped, so id=3&x=1 gives 3. Home returns to the main
						// page; the other categories switch tabs only when the root detail is
						// currently showing MainPage.
						case "category":
							var split = urlParts[1].Split('&')[0];
							var id = string.Empty;
							id = split.Remove(0, 3);

							switch (Convert.ToInt32(id))
							{
                                case (int)ProductCategoryEnum.Home:
									if (App.Root != null)
									{
										App.Root.BackToMainPage();
									}
									break;
								case (int)ProductCategoryEnum.ZenvezaProduct:
								case (int)ProductCategoryEnum.Music:
								case (int)ProductCategoryEnum.Movie:
								case (int)ProductCategoryEnum.Game:
								case (int)ProductCategoryEnum.NCO:
								case (int)ProductCategoryEnum.SelviRio:
									if (App.Root?.RootDetail.CurrentPage is MainPage tabbedPage)
									{
										App.ChangeCategoryPage(tabbedPage, (ProductCategoryEnum)Convert.ToInt32(id));
									}
									break;
							}
							GoogleAnalyticService.TrackEvent(null, "Push Notification", "Go To Category", id);

							break;
						case "emailverifyemail":
							// The token is the value of the first query parameter, so
							// token=abc&x=1 gives abc. It is stored in App.token before the
							// profile page opens.
							App.token = urlParts[1].Split('&')[0].Split('=')[1];

          				    if (App.Identity.IsAuthenticated)
									{
										if (Root != null)
											Root.Detail = new BaseNavigationPage(new NewProfilePage(RedirectTo.Password));

									}
									else
									{
										App.Toast.SendToast("Please Login first, to set your email account");
									}
							break;
						case "emailforgotpassword":
							App.token = urlParts[1].Split('&')[0].Split('=')[1];


         					if (App.Identity.IsAuthenticated)
									{
										if (Root != null)
											Root.Detail = new BaseNavigationPage(new NewProfilePage(RedirectTo.ForgetPassword));
									}
									else
									{
										App.Toast.SendToast("Please Login first, to set your email account");
									}
							break;
						case "product":
							// After the three-character id= prefix is dropped, the text before the
							// first '&' is the product id: id=12&utm_source=sms gives 12.
							var list = urlParts[1];
							var remove = list.Remove(0, 3);
							var querystrings = remove.Split('&');
							var productId = querystrings[0];
							await LoadingHelper.ShowLoading();
							var result = await ProductService.GetProductById(productId);
							await LoadingHelper.HideLoading();
							if (result != null)
							{
								try
								{
									if (result.Product != null)
									{

										if (Root != null)
										{
											// If a ProductDetailPage is already in the stack, a
											// second one is not pushed.
											if (!Root.Detail.Navigation.NavigationStack.Any(x => x is ProductDetailPage))
											{
												await Root?.Detail?.Navigation?.PushAsync(new ProductDetailPage(new ProductViewModel(result.Product, ProductCategoryEnum.Home), false, UTMSource, LinkShortener));
											}
										}
										else
										{
											var rootpg = Application.Current.MainPage as RootPage;
											await rootpg?.Detail?.Navigation?.PushAsync(new ProductDetailPage(new ProductViewModel(result.Product, ProductCategoryEnum.Home), false, UTMSource, LinkShortener));
										}
                                        // The UTM values are cleared once a product was found, so
                                        // the next link starts with empty values.
                                        App.UTMSource = "";
                                        App.LinkShortener = "";
									}
									else
									{
										// A result with no product exits the queued work without
										// sending the analytics event.
										return;
									}
								}
								catch (Exception ex)
								{
									DebugHelper.WriteLine("App ExecuteDeepLink() while open product detail ===> " + ex.Message + "\n" + ex.StackTrace, true);
								}
							}
							else
							{
								App.Toast.SendToast("Product not found");
							}

							GoogleAnalyticService.TrackEvent(null, "Push ", "Go To Product", result.Product.ProductName);
							break;
						// Any other key is sent to the server as a short link. If it resolves to a
						// URL, the short path is stored in LinkShortener and the resolved link is
						// executed again without being awaited. An empty URL only closes the
						// loading view, and no response shows a try-again toast.
						default:
							await ViewHelpers.LoadingStartAsync(Root.Detail, TextResources.PleaseWait);
							var response = await ProductService.GetDeeplink(deeplinkUrl);
							if (response != null)
							{
								if (!StringHelpers.IsEmpty(response.Url))
								{
									await ViewHelpers.LoadingFinishAsync(Root.Detail, null);
                                    LinkShortener = deeplinkUrl;
									ExecuteDeepLink(new Uri(response.Url));
								}
								else
								{
									await ViewHelpers.LoadingFinishAsync(Root.Detail, null);

								}
							}
							else
							{
								await ViewHelpers.LoadingFinishAsync(Root.Detail, null);
								App.Toast.SendToast(TextResources.SorryTryAgain);
							}
							break;
					}
				}
				catch (Exception ex)
				{

					DebugHelper.WriteLine("App ExecuteDeepLink() ===> " + ex.Message + "\n" + ex.StackTrace, true);
				}
			});
			// This runs as soon as the routing work has been queued, so the stored link is cleared
			// before the routing actually happens.
			PushNotifDeeplink = "";
		}

        /// <summary>
        /// Variant that pushes onto the caller's navigation stack. Unlike ExecuteDeepLink, it has
        /// no ENDPOINT5 check and no delay, uses the whole URI string with slashes kept, does no
        /// UTM tracking, and pushes the notification page instead of replacing the detail page.
        /// </summary>
        public static void ExecuteDeepLinkForProduct(INavigation navigation, Uri uri)
		{

			var appDomain = "";
			if (uri.AbsoluteUri.Contains(Constant.DEEPLINK_ENDPOINT))
			{
				appDomain = Constant.DEEPLINK_ENDPOINT;
			}
			else if (uri.AbsoluteUri.Contains(Constant.DEEPLINK_ENDPOINT3))
			{
				appDomain = Constant.DEEPLINK_ENDPOINT3;
			}
			else
			{
				appDomain = Constant.DEEPLINK_ENDPOINT2;
			}

			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					// Closes any loading view on the root detail before routing starts.
					await ViewHelpers.LoadingFinishAsync(Root.Detail, null);
					var deeplinkUrl = uri.ToString().Replace(appDomain, string.Empty).Trim();
                    var urlParts = deeplinkUrl.Split('?');
					var key = urlParts[0];

					switch (key)
					{
						case "product":
							var query = urlParts[1].Split('&')[0];
							var productId = query.Remove(0, 3);

							var result = await ProductService.GetProductById(productId);
							if (result != null)
							{
								try
								{
									await navigation.PushAsync(new ProductDetailPage(new ProductViewModel(result.Product, ProductCategoryEnum.Home), false, "", ""));
								}
								catch (Exception ex)
								{
									DebugHelper.WriteLine("App ExecuteDeepLink() while open product detail ===> " + ex.Message + "\n" + ex.StackTrace, true);
								}
							}
							else
							{
								App.Toast.SendToast("Product not found");
							}

							break;
						case "sub_category":
							// If the query contains '&', the id is the first segment without id=,
							// and the name is everything after the last &name= (six characters are
							// skipped): id=7&name=Games gives 7 and Games. Without '&', only the
							// id is read and the name stays empty.
							var subCategoryQuery = urlParts[1];
							var subCategoryId = string.Empty;
							var subCategoryName = "";
							if (subCategoryQuery.Contains("&"))
							{
								var queryParts = subCategoryQuery.Split('&');
								var nameIndex = subCategoryQuery.LastIndexOf("&name=", StringComparison.Ordinal);
								subCategoryId = queryParts[0].Remove(0, 3);

								try
								{
									subCategoryName = subCategoryQuery.Substring(nameIndex + 6);
								}
								catch (Exception ex)
								{
									DebugHelper.WriteLine("App ExecuteDeepLink() ===> " + ex.Message + "\n" + ex.StackTrace, true);
								}
							}
							else
							{
								subCategoryId = subCategoryQuery.Remove(0, 3);
							}

							try
							{
								// Only the light page receives the parsed name; the normal page is
								// given an empty name.
								if (App.Identity.AppMode == Models.User.UserAppMode.Normal)
								{
									await navigation.PushAsync(new ProductCategoryPage(ProductCategoryEnum.Home, Int32.Parse(subCategoryId), false, ""));
								}
								else
								{
									await navigation.PushAsync(new ProductCategoryLightPage(ProductCategoryEnum.Home, Int32.Parse(subCategoryId), false, subCategoryName));

								}
							}
							catch (Exception ex)
							{
								DebugHelper.WriteLine("App ExecuteDeepLink() while open subcategory page ===> " + ex.Message + "\n" + ex.StackTrace, true);
							}
							break;
						case "profile":
							if (App.Identity.IsAuthenticated && App.Identity != null)
							{
							   App.Root.Detail = new BaseNavigationPage(new NewProfilePage(RedirectTo.Card));
							}
							break;
						case "reload":
							if (App.Identity.IsAuthenticated && App.Identity != null)
							{
								await navigation.PushAsync(new ReloadPage());
							}
							break;
						case "settings":
							await navigation.PushAsync(new SettingPage());

							break;
						case "selvirio":
							if (App.Identity.IsAuthenticated && App.Identity != null)
							{
								await navigation.PushAsync(new SelviRioPage());
							}
							break;
						case "3carechat":
							await navigation.PushAsync(new SydaRexPage());

							break;
						case "notification":
							if (App.Identity.IsAuthenticated && App.Identity != null)
							{
								await navigation.PushAsync(new Pages.Account.NotificationPage());
							}
							break;
						case "leave-message":
							await navigation.PushAsync(new LeaveMessagePage());

							break;
						case "category":
							var split = urlParts[1].Split('&')[0];
							var id = string.Empty;
							id = split.Remove(0, 3);
							var categoryId = Convert.ToInt32(id);
							switch (categoryId)
							{
								case (int)ProductCategoryEnum.Home:
									if (App.Root != null)
									{
										App.Root.BackToMainPage();
									}
									break;
								case (int)ProductCategoryEnum.ZenvezaProduct:
								case (int)ProductCategoryEnum.Music:
								case (int)ProductCategoryEnum.Movie:
								case (int)ProductCategoryEnum.Game:
								case (int)ProductCategoryEnum.NCO:
								case (int)ProductCategoryEnum.SelviRio:
									// Pops the root detail back to its first page before switching
									// tabs. If the pop fails, it is logged and the tab switch
									// still runs.
									try
									{
										await Root.Detail.Navigation.PopToRootAsync();
									}
									catch (Exception ex)
									{
										DebugHelper.WriteLine("App ExecuteDeepLink() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
									}
                                    if (App.Root?.RootDetail?.CurrentPage is MainPage tabbedPage)
                                    {
                                        App.ChangeCategoryPage(tabbedPage, (ProductCategoryEnum)categoryId);
                                    }
									break;
							}
                           
							break;
						default:
							// Resolves the link through the server in the same way as
							// ExecuteDeepLink, then calls this method again with the same
							// navigation. LinkShortener is not set here.
							await ViewHelpers.LoadingStartAsync(Root.Detail, TextResources.PleaseWait);
							var response = await ProductService.GetDeeplink(deeplinkUrl);
							if (response != null)
							{
								await ViewHelpers.LoadingFinishAsync(Root.Detail, null);
								ExecuteDeepLinkForProduct(navigation, new Uri(response.Url));
							}
							else
							{
								await ViewHelpers.LoadingFinishAsync(Root.Detail, null);
								App.Toast.SendToast(TextResources.SorryTryAgain);

							}
							break;
					}

				}
				catch (Exception ex)
				{
					DebugHelper.WriteLine("App ExecuteDeepLink() ===> " + ex.Message + "\n" + ex.StackTrace, true);
				}
			});
		}
		/// <summary>
		/// Switches MainPage to the tab for a category. It returns early when that tab's page is
		/// already shown, either directly or inside a BaseNavigationPage. On Android the tab is
		/// selected by index and ChangeIcon is called; on iOS CurrentPage is set to one of the
		/// children. Game has no iOS branch, NCO is index 4 on Android but child 3 on iOS, and
		/// categories without a case, such as SelviRio, leave the tab unchanged.
		/// </summary>
		internal static void ChangeCategoryPage(MainPage tabbedPage, ProductCategoryEnum category)
		{
			switch (category)
			{
				case ProductCategoryEnum.ZenvezaProduct:
					if ((tabbedPage.CurrentPage as BaseNavigationPage)?.CurrentPage is ZenvezaProductPage || tabbedPage.CurrentPage is ZenvezaProductPage)
					{
						return;
					}
					if (Device.RuntimePlatform == Device.Android)
					{
						tabbedPage.SetSelectedIndex(0, true);
						ChangeIcon();
					}
					else if (Device.RuntimePlatform == Device.iOS)
					{
						tabbedPage.CurrentPage = tabbedPage.Children[0];
					}
					break;
				case ProductCategoryEnum.Music:
					if ((tabbedPage.CurrentPage as BaseNavigationPage)?.CurrentPage is MusicPage || tabbedPage.CurrentPage is MusicPage)
					{
						return;
					}
					if (Device.RuntimePlatform == Device.Android)
					{
						tabbedPage.SetSelectedIndex(1, true);
						ChangeIcon();
					}
					else if (Device.RuntimePlatform == Device.iOS)
					{
						tabbedPage.CurrentPage = tabbedPage.Children[1];
					}
					break;
				case ProductCategoryEnum.Movie:
					if ((tabbedPage.CurrentPage as BaseNavigationPage)?.CurrentPage is MoviePage || tabbedPage.CurrentPage is MoviePage)
					{
						return;
					}
					if (Device.RuntimePlatform == Device.Android)
					{
						tabbedPage.SetSelectedIndex(2, true);
						ChangeIcon();
					}
					else if (Device.RuntimePlatform == Device.iOS)
					{
						tabbedPage.CurrentPage = tabbedPage.Children[2];
					}
					break;
				case ProductCategoryEnum.Game:
					if ((tabbedPage.CurrentPage as BaseNavigationPage)?.CurrentPage is GamePage || tabbedPage.CurrentPage is GamePage)
					{
						return;
					}
					if (Device.RuntimePlatform == Device.Android)
					{
						tabbedPage.SetSelectedIndex(3, true);
						ChangeIcon();
					}
					break;
				case ProductCategoryEnum.NCO:
					if ((tabbedPage.CurrentPage as BaseNavigationPage)?.CurrentPage is NCOPage || tabbedPage.CurrentPage is NCOPage)
					{
						return;
					}
					if (Device.RuntimePlatform == Device.Android)
					{
						tabbedPage.SetSelectedIndex(4, true);
						ChangeIcon();
					}
					else if (Device.RuntimePlatform == Device.iOS)
					{
						tabbedPage.CurrentPage = tabbedPage.Children[3];
					}
					break;
			}
		}
		/// <summary>
		/// Auto-login starts only when the device is online, no run is in progress, the login was
		/// not manual, the app is in the foreground and the login page is not showing. The first
		/// accepted call only marks connectivity as initialized, so auto-login begins from the
		/// second accepted call.
		/// </summary>
		public static void Connectivity_ConnectivityTypeChanged(object sender, ConnectivityTypeChangedEventArgs e)
		{
            if (Connectivity.IsConnected && !isConnectivityTypeChangeInProgress && !Identity.IsManualLogin && !IsInBackground && !IsLoginPage)
			{
				// Set before the task starts, so an event that arrives during the run is rejected.
				isConnectivityTypeChangeInProgress = true;
				// Not awaited: the handler returns while the auto-login is still running.
				Task.Factory.StartNew(async () =>
				{
					if (IsConnectivityInitialized)
					{
						await ProcessingOnConnectivityChanged(true);
					}
					IsConnectivityInitialized = true;
					isConnectivityTypeChangeInProgress = false;
				});
			}
			// Checked separately from the first condition, so an event that arrives in the
			// background is recorded for OnResume even when the device is online.
			if (IsInBackground)
			{
				CallConnectivityChange = true;
			}
		}
		/// <summary>
		/// Acts on the auto-login result. A null result does nothing. A successful result for the
		/// same number only updates Identity. A successful result for a different number removes
		/// the cached HomePage, updates Identity, registers the device for notifications again and
		/// rebuilds RootPage. A failed result clears the user and all settings, resets the culture
		/// to the user's language and rebuilds RootPage.
		/// </summary>
		static async Task ProcessingOnConnectivityChanged(bool isNeedChangePages)
		{

			var result = await AccountService.AutoLogin(Identity.IsManualLogin);
			if (result != null)
			{
				if (result.Status)
				{
					if (Identity.Msisdn == result.Msisdn)
					{
						Identity.Update(result);
					}
					else if (Identity.Msisdn != result.Msisdn)
					{
						DebugHelper.WriteLine("ProcessingOnConnectivityChanged() MSISDN and secret key is not same", false);
						// The cached home page still shows the previous number, so it is removed
						// before the new identity is applied.
						PageService.Remove("HomePage");
						Identity.Update(result);
						if (Identity != null && Identity.IsAuthenticated)
						{
							Task.Factory.StartNew(async () =>
							{
								await NotificationService.RegisterDevice();
							});
						}

						Device.BeginInvokeOnMainThread(async () =>
						{
							try
							{
								if (Device.RuntimePlatform == Device.Android)
								{
									// On Android at version 21 or lower, a garbage collection runs
									// before the new root page is built.
									if (NativeHelper.OSVersion <= 21)
									{
										await GCHelper.Collect();
									}
								}
								if (isNeedChangePages)
								{
									Application.Current.MainPage = new RootPage();
								}
							}
							catch (Exception ex)
							{
								DebugHelper.WriteLineError("Connectivity_ConnectivityTypeChanged()", ex);
							}
						});
					}
				}
				else
				{
					// The user is cleared only when it had a number, but the culture is reset and
					// the root rebuilt in every failed case.
					if (Identity?.Msisdn != null)
					{
							Identity.Clear(true);
							AppSettings.Clear();
					}
					App.Localize.SetCulture(Identity.Language);
					BelreNo.Localization.TextResources.Culture = App.Localize.GetCulture();
					Device.BeginInvokeOnMainThread(async () =>
					{
						try
						{
							if (Device.RuntimePlatform == Device.Android)
							{
								if (NativeHelper.OSVersion <= 21)
								{
							     	await GCHelper.Collect();
								}
							}
							if (isNeedChangePages)
							{
								Application.Current.MainPage = new RootPage();
							}
						}
						catch (Exception ex)
						{
							DebugHelper.WriteLineError("Connectivity_ConnectivityTypeChanged() Result null", ex);
						}
					});
				}
			}
		}
        public static LoveTrackViewModel ListLoveTrack { get; set; } = new LoveTrackViewModel();
		/// <summary>
		/// The returned task is not awaited, so the base call runs while the routing is still
		/// queued.
		/// </summary>
		protected override void OnAppLinkRequestReceived(Uri uri)
		{
			ExecuteDeepLink(uri);
			base.OnAppLinkRequestReceived(uri);
		}
		/// <summary>
		/// The entry for a link that arrives as text (a push message, an app link): it goes to
		/// ExecuteDeepLink. A link given as a path alone is read against DEEPLINK_ENDPOINT2, the
		/// domain ExecuteDeepLink falls back to.
		/// </summary>
		public static void ProceessDeeplink(string link)
		{
			try
			{
				if (!Uri.TryCreate(link, UriKind.Absolute, out Uri uri))
					uri = new Uri(new Uri(Constant.DEEPLINK_ENDPOINT2), link);
				_ = ExecuteDeepLink(uri);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLineError(ex, false);
			}
		}
		public static App Instance => (App)Current;
		public static string ChatbotUrl { get; set; }
		public static string LeaveMessageUrl { get; set; }
		public static string KMS3CareUrl { get; set; }
		public static string HomeMarketUrl { get; set; }
		/// <summary>
		/// Reads the app configuration from the server and keeps its chat, leave-message, 3Care and
		/// web-shop addresses. Runs without being awaited; a failure leaves them as they were.
		/// </summary>
		public static async void GetSystemConfig()
		{
			try
			{
				var config = await SettingServices.GetSystemConfig();
				if (config == null)
					return;
				ChatbotUrl = config.ChatbotUrl;
				LeaveMessageUrl = config.LeaveMessageUrl;
				KMS3CareUrl = config.KMS3CareUrl;
				HomeMarketUrl = config.EcommerceUrl;
				if (Identity != null)
					Identity.SideMenus = config.SideMenu;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLineError(ex, false);
			}
		}
        public static bool IsLanguageChangefromSettingPage = false;
        public static bool IsFromNapas = false;
        /// <summary>
        /// Assigns the current activity for the permission plugin, then requests all permissions in
        /// one call. The loop stops at the first denied permission. If none is denied, i reaches
        /// the array length and true is returned; otherwise false. Any status other than Denied
        /// counts as granted.
        /// </summary>
        public static async Task<bool> RequestPermission(params Permission[] permissions)
        {
            DependencyService.Get<ICurrentActivity>().AssignCurrentActivity();

            var results = await CrossPermissions.Current.RequestPermissionsAsync(permissions);
            int i = 0;
            for (i = 0; i < permissions.Length; i++)
            {
                if (results[permissions[i]] == PermissionStatus.Denied)
                    break;
            }
            return i >= permissions.Length;
        }
        public static int TimeLoader
        {
            get;
            set;
        } = 4;


        /// <summary>
        /// Checks the number's leading characters against the pattern. The prefix length depends on
        /// the first character: 3 for '0', 2 for '8', 5 for '+', 4 otherwise. For example, 0891...
        /// takes 089, 89... takes 89, +6289... takes +6289 and 6289... takes 6289, and all of these
        /// match, while 0812... takes 081 and fails. An empty string throws at ToCharArray()[0],
        /// and a string shorter than the prefix throws in Substring.
        /// </summary>
        public static bool ValidateZenvezaNumber(string msisdn)
        {
            Regex isValidTsel = new Regex("^((\\+62|62)89|089|89)$", RegexOptions.IgnoreCase);

            char firstChar = msisdn.ToCharArray()[0];
            int prefixLength = 4;
            switch (firstChar)
            {
                case '0':
                    prefixLength = 3;
                    break;
                case '8':
                    prefixLength = 2;
                    break;
                case '+':
                    prefixLength = 5;
                    break;
            }
            // Matches only when the whole prefix is one of these forms.
            if (isValidTsel.Matches(msisdn.Substring(0, prefixLength)).Count > 0)
            {
                return true;
            }
            return false;
        }
	}
}
