/*
 * Settings shared across the app, held as static members of one class. Most values are constants
 * or getter properties that work out their result on every read. Static fields such as Version
 * and HEIGHT_BANNER_NOTIFICATION are set once, when the first non-const member is touched. They
 * read App.DeviceIdentifier and App.NativeHelper, so those must be ready before then. Endpoint
 * properties chain: DEEPLINK_ENDPOINT2 feeds BASE_API, which feeds API_ENDPOINT and then
 * PAYMENT_GATEWAY_URL; the API endpoint setting, when set, takes the place of BASE_API,
 * API_ENDPOINT and the IPCC host. Checks on Device.RuntimePlatform choose the fonts, the button heights
 * and the IsCompressed result.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo
{
    public static class Constant
    {
        public const string APP_NAME = "welratra";
        /// <summary>
        /// Runs once during type initialization; if App.DeviceIdentifier is not yet assigned, the
        /// resulting exception leaves the whole class unusable for the rest of the process.
        /// </summary>
        public static string Version = App.DeviceIdentifier.GetVersion();
        public const double API_TIMEOUT = 60;
        #region IPCC
        public static string SOCIAL_DEEPLINK_ENDPOINT { get { return "https://service.example:8443/"; } }
        public static string DEEPLINK_ENDPOINT { get { return "http://203.0.113.10/"; } }
        public static string DEEPLINK_ENDPOINT2 { get { return "https://service.example:8443/"; } }
        public static string DEEPLINK_ENDPOINT4 { get { return "https://service.example:4200/"; } }
        public static string DEEPLINK_ENDPOINT5 { get { return "http://203.0.113.20:8080/"; } }
        public static string DEEPLINK_ENDPOINT3 { get { return "https://service.example:8443/"; } }
        public static string ImageUrl { get { return "203.0.113.20:8080/" + "imageserver"; } }
        public static string API_ENDPOINTGGSN { get { return "http://gateway.example:8080/" + "api/v1/"; } }
        /// <summary>
        /// Each base ends with a slash, so appending gives a well-formed path: API_ENDPOINT is the
        /// DEEPLINK_ENDPOINT2 value plus api/v1/, and PAYMENT_GATEWAY_URL adds payment-gateway to
        /// that; changing DEEPLINK_ENDPOINT2 moves all three. The API endpoint setting, once set,
        /// stands for both BASE_API and API_ENDPOINT (the HTTP core moves .../api/v1/... URLs onto it).
        /// </summary>
        public static string BASE_API { get { return Utils.AppPreferences.GetApiEndpoint() ?? DEEPLINK_ENDPOINT2; } }
        public static string API_ENDPOINT { get { return Utils.AppPreferences.GetApiEndpoint() ?? BASE_API + "api/v1/"; } }
        /// <summary>
        /// A const is copied into callers at compile time, so changing it needs every referencing
        /// assembly rebuilt.
        /// </summary>
        public const decimal POSTPAID_MINIMUM_PAYMENT_AMOUNT = 15000;
        public static string PAYMENT_GATEWAY_URL { get { return API_ENDPOINT + "payment-gateway"; } }
        public static string IPCC_ENDPOINT_DEVELOPMENT { get { return (Utils.AppPreferences.GetApiEndpoint() ?? "http://203.0.113.30:8081/") + "csp-magent-client/WebchatServerlet"; } }
        /// <summary>
        /// Read from the development property each time, so it follows the API endpoint setting.
        /// </summary>
        public static string IPCC_ENDPOINT { get { return IPCC_ENDPOINT_DEVELOPMENT; } }
        public static string PASSPHRASE_CIPHER { get { return "<PASSPHRASE_CIPHER>"; } }
        public const string NotificationKey = "NotificationKey";
        /// <summary>
        /// The payment method popup of the insurance chain: the product's payment page below BASE_API, the cache folder
        /// and key of a merchant's insurance payment page, and the call centre that page's "tap" link calls.
        /// </summary>
        public const string DisplayProductWebView = "api/v1/product/payment-howto";
        public const string ObbeTixLocalDataKey = "LocalData";
        public const string LocalMerchantInsurance = "MerchantInsurance";
        public const string ObbeTixOperatorCallCenter = "198";
        /// <summary>
        /// Shared, mutable list instances holding page types; anything added or removed at runtime
        /// is seen by every caller.
        /// </summary>
        public static List<Type> NO_LOADING_PAGES = new List<Type>() { typeof(RootPage) };
        public static List<Type> NO_POPUP_PAGES = new List<Type>() { typeof(RootPage) };
        /// <summary>
        /// Recomputed on every read: always false on iOS; elsewhere true only when
        /// App.NativeHelper.OSVersion is below 21, so 19 gives true and 21 gives false.
        /// </summary>
        public static bool IsCompressed
        {
            get
            {
                if (Device.RuntimePlatform == Device.iOS)
                    return false;

                if (App.NativeHelper.OSVersion < 21)
                    return true;
                else
                    return false;
            }
        }



        #endregion

        #region Component Default Value

        public static readonly bool DEVELOPER_MODE = false;
        public static readonly bool OTP_MODE = true;
        public static readonly string DUMMY_MSIDN = "6280000000000";
        public static readonly string DUMMY_IMSI = "";

        //font theme
        public static readonly string FONT_THEME = "";
        /// <summary>
        /// iOS takes the font name alone, while other platforms take the Xamarin.Forms file#family
        /// form naming the bundled font file.
        /// </summary>
        public static readonly string FONT_THEME_FOR_BUTTON = Device.RuntimePlatform == Device.iOS ? "HelveticaNeueLTStd-Md" : "HelveticaNeueLTStd-Md.otf#HelveticaNeueLTStd-Md";
        /// <summary>
        /// Off iOS this matches FONT_THEME_FOR_BUTTON.
        /// </summary>
        public static readonly string FONT_THEME_IOS_DEFAULT = Device.RuntimePlatform == Device.iOS ? "" : "HelveticaNeueLTStd-Md.otf#HelveticaNeueLTStd-Md";

        //font size theme
        public static readonly int FONT_SIZE_DEFAULT = 14;
        public static readonly int FONT_SIZE_SMALL_DEFAULT = 12;
        public static readonly int FONT_SIZE_SMALLER_DEFAULT = 10;

        //border width size theme
        public static readonly int BORDER_WIDTH_SIZE_DEFAULT = 1;

        //border radius size theme
        public static readonly int BORDER_RADIUS_SIZE_DEFAULT = 1;

        //color theme
        public static readonly Color COLOR_THEME = Color.FromHex("00a8a5");
        public static readonly Color COLOR_DARK_PRIMARY = Color.FromHex("333333");
        public static readonly Color COLOR_DARK_SECONDARY = Color.FromHex("404041");

        //text color theme
        public static readonly Color COLOR_TEXT_LIGHT = Color.FromHex("fafafa");
        public static readonly Color COLOR_TEXT_NORMAL = Color.FromHex("757575");
        public static readonly Color COLOR_TEXT_DARK = Color.FromHex("6c6c6c");
        public static readonly Color COLOR_TEXT_LIGHT_DARK = Color.FromHex("777777");
        public static readonly Color INVERSESION_COLOR_TEXT_LIGHT_DARK = Color.FromHex("c2c2c2");
        public static readonly Color DARK_BACKGROUND_COLOR = Color.FromHex("f6f6f6");
        /// <summary>
        /// Color.FromHex accepts the value with or without a leading hash, so this entry parses
        /// like the others.
        /// </summary>
        public static readonly Color DARK_LINE_COLOR = Color.FromHex("#727272");
        public static readonly Color DARK_PROFILE_LINE_COLOR = Color.FromHex("8c8c8c");
        public static readonly Color DARK_PROFILE_COLOR = Color.FromHex("e0e0e0");
        public static readonly Color DARK_SUB_PROFILE_COLOR = Color.FromHex("eeeeee");

        // The share-quota page: the number types a row's picker shows, the analytics category, the
        // dialog buttons, the number types a picked contact carries, and the remove-quota address
        // ({0} = the number) of each environment, all on the API endpoint.
        public const string VILLAGE = "Village";
        public const string ZENVEZA = "Zenveza";
        public const string INDONESIAN = "Indonesian";
        public const string CATEGORY_QUOTA = "Quota";
        public const string OK = "OK";
        public const string CANCEL = "Cancel";
        public const string MOBILE = "mobile";
        public const string PREFERRED = "preferred";
        public const string MOBILE_CAPITALIZED = "Mobile";
        public const string PREFERRED_CAPITALIZED = "Preferred";
        public static readonly string APP_ENVIRONMENT = "live";
        public static string SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA { get { return API_ENDPOINT + "share-quota/remove-child?msisdn={0}"; } }
        public static string SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA_UAT { get { return SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA; } }
        public static string SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA_STAGING { get { return SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA; } }
        public static string SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA_LIVE2 { get { return SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA; } }

        //movie and highlight theme; read on each access, like the getter properties above
        public static Color COLOR_ORANGE_THEME => Color.FromHex("f37521");
        public static Color COLOR_BACKGROUND_MOVIE => Color.FromHex("333333");
        public static Color COLOR_BUTTON_MOVIE => Color.FromHex("404041");

        //button theme
        public static int BUTTON_HEIGHT { get { return Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android ? 36 : 25; } }

        public static int BUTTON_FONTSIZE { get { return 11; } }
        public static int BUTTON_BORDER_WIDTH { get { return 1; } }
        public static int BUTTON_BORDER_RADIUS { get { return 2; } }
        /// <summary>
        /// On Android this reuses BUTTON_HEIGHT, giving 36; elsewhere it is fixed at 20.
        /// </summary>
        public static int HEADER_BAR_BUTTON_HEIGHT { get { return Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android ? BUTTON_HEIGHT : 20; } }


        #endregion

        #region Deezer

        public static readonly string DEEZER_APP_ID = "<DEEZER_APP_ID>";
        public static readonly string DEEZER_SECRET_KEY = "<DEEZER_SECRET_KEY>";

        #endregion

        #region FACEBOOK

        public static string FACEBOOK_APP_ID { get { return "<FACEBOOK_APP_ID>"; } }
        public static string FACEBOOK_APP_SECRET { get { return "<FACEBOOK_APP_SECRET>"; } }

        #endregion

        #region DeepLink

        /// <summary>
        /// Built from SOCIAL_DEEPLINK_ENDPOINT, whose trailing slash separates it from the product
        /// segment.
        /// </summary>
        public static string PRODUCT_DEEP_LINK { get { return SOCIAL_DEEPLINK_ENDPOINT + "product"; } }
        public static string DEFAULT_DEEP_LINK { get { return "https://play.google.com/store/apps/details?id=com.example.app"; } }

        /// <summary>
        /// AppConstant does the check. This touches no field of Constant, so it can run before
        /// App.DeviceIdentifier and App.NativeHelper are ready.
        /// </summary>
        public static bool IsDeeplink(string url) => Utils.AppConstant.IsDeeplink(url);

        #endregion

        #region QuickBlox

        public const int BACKGROUND_SERVICE_NOTIFICATION_TICK = 15;

        /// <summary>
        /// Computed once at type initialization as 35 percent of the screen width, so a width of
        /// 1080 gives 378; the stored value does not follow later width changes, and
        /// App.NativeHelper must be ready first.
        /// </summary>
        public static readonly double HEIGHT_BANNER_NOTIFICATION = App.NativeHelper.GetDisplayScreenWidth * 0.35;

        public static string QUICKBLOX_AUTH_KEY { get { return "<QUICKBLOX_AUTH_KEY>"; } }
        public static string QUICKBLOX_SECRET_KEY { get { return "<QUICKBLOX_SECRET_KEY>"; } }
        public static string QUICKBLOX_API_ENDPOINT { get { return "https://api.chat-instance.example"; } }
        public static string QUICKBLOX_CHAT_ENDPOINT { get { return "chat.chat-instance.example"; } }
        public static string QUICKBLOX_ADMIN_ENDPOINT { get { return "https://admin.chat-instance.example/"; } }
        public static readonly int QUICKBLOX_ICE_SERVER_PORT = 3478;
        public static readonly int QUICKBLOX_ICE_SERVER_INDEX = 3;
        public static readonly int QUICKBLOX_ICE_SERVER_TIMEOUT = 60000;
        public const int QUICKBLOX_APP_ID = 17;
        /// <summary>
        /// Returns a new array on each read, so a caller that edits its copy leaves others
        /// unaffected; entries mix bare hosts, host:port pairs and stun: or turn: URIs with a
        /// transport query.
        /// </summary>
        public static string[] QUICKBLOX_ICE_SERVERS
        {
            get
            {
                return new string[]
                {
                    "turnserver.quickblox.com",
                    "stun.l.google.com:19302",
                    "turn.quickblox.com",
                    "stun:turn.quickblox.com",
                    "turn:turn.quickblox.com:3478?transport=udp",
                    "turn:turn.quickblox.com:3478?transport=tcp",
                    "turn.quickblox.com:3478?transport=udp",
                };
            }
        }

        public static string QUICKBLOX_ICE_RELAY_USERNAME { get { return "quickblox"; } }
        public static string QUICKBLOX_ICE_RELAY_PASSWORD { get { return "<QUICKBLOX_ICE_RELAY_PASSWORD>"; } }
        /// <summary>
        /// Same as APP_NAME followed by a dot.
        /// </summary>
        public const string QUICKBLOX_TAG = "welratra.";

        #endregion

        #region Ringtone

        /// <summary>
        /// Relative paths, all in the same sounds folder, for the call and message tones.
        /// </summary>
        public const string QUICKBLOX_TONE_CALL = "sounds/calling.wav";
        public const string QUICKBLOX_TONE_RING = "sounds/ringtone.wav";
        public const string QUICKBLOX_TONE_BUSY = "sounds/busy.wav";
        public const string QUICKBLOX_TONE_END_OF_CALL = "sounds/end_of_call.wav";
        public const string QUICKBLOX_TONE_SENT = "sounds/sent.wav";
        public const string QUICKBLOX_TONE_RECEIVED = "sounds/received.wav";

        #endregion

        #region General

        /// <summary>
        /// Plain multipliers: a width of 1000 times each of these gives about 1486.06, 467.59 and
        /// 374.07 respectively.
        /// </summary>
        public const double IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO = 1.4860557769;
        public const double IMG_BANNER_WIDTH_TO_HEIGHT_RATIO = 0.467586206896552;
        public const double SUCCESS_POST_IMG_BANNER_WIDTH_TO_HEIGHT_RATIO = 0.3740689655172416;
        public const string DEFAULT_SUBSCRIBER_TYPE = "Prepaid";
        public const string CURRENCY = "VND";
        public const string CULTURE_INFO_EN = "en";
        public const string CULTURE_INFO_VI = "vi-VN";
        public const string DEFAULT_EMPTY_LABEL = "-";
        public const string DEFAULT_EMPTY_LABEL_DESCRIPTION = "About:";
        public const string DEFAULT_EMPTY_LABEL_HOWTO = "How To:";
        public const string DEFAULT_EMPTY_LABEL_PRICING = "Follow these steps to start enjoying your app:";
        public const int SHAKE_DETECTION_TIMES = 3;

        public static readonly string RevampData = "RevampData";

        /// <summary>
        /// Holds a key name; EnglishVal and IndoVal are strings, so comparisons against them must
        /// use "0" and "1" rather than integers.
        /// </summary>
        public static readonly string LanguageLocalKey = "LanguageLocalKey";
        public static readonly string EnglishVal = "0";
        public static readonly string IndoVal = "1";

        public static string ImageBackgroundPortrait { get { return "product_portrait_rfu"; } }
        public static string ImageBackgroundSquare { get { return "product_square_rfu"; } }
        public static string ImageBackgroundHorizontalBanner { get { return "product_banner_rfu"; } }
        public static string DEFAULT_IMAGE_SQUARE => ImageBackgroundSquare;
        public static string DEFAULT_IMAGE_PORTRAIT => ImageBackgroundPortrait;

        /// <summary>
        /// The three colours of tag colour id, from AppConstant.TAG_COLORS (ids 0 to 14).
        /// </summary>
        public static List<Color> GetTagColor(int id) => Utils.AppConstant.TAG_COLORS[id];

        public const bool GENERATE_DUMMY_DATA = false;
        #endregion

        #region Share to Social Media

        /// <summary>
        /// Query values are percent-encoded: %20 for spaces, %2b for a literal plus that would
        /// otherwise read as a space, and %23 for the hash sign that would otherwise start a
        /// fragment.
        /// </summary>
        public static string FACEBOOK_SHARE_URL { get { return "https://www.facebook.com/dialog/share?app_id=<FACEBOOK_SHARE_APP_ID>&display=popup&title=bimaplus&description=Baru%20saja%20menikmati%20akses%20bima%2b,%20Serunya%20hidup!&quote=Baru%20saja%20menikmati%20akses%20bima%2b,%20Serunya%20hidup!%20%23bimaplus&caption=%23bimaplus&href=https://play.google.com/store/apps/details?id=com.example.app"; } }
        public static string TWITTER_SHARE_URL { get { return "https://twitter.com/intent/tweet?text=Baru%20saja%20menikmati%20akses%20bima%2b,%20Serunya%20hidup!&hashtags=bimaplus&url=https://play.google.com/store/apps/details?id=com.example.app"; } }

        #endregion

        public const int PRODUCT_SEARCH_CHARACTER_LIMIT = 2;

        #region Google Analytics

        /// <summary>
        /// The category, action and labels the side menu sends, as SideMenuPage writes them.
        /// </summary>
        public const string GA_CATEGORY = "User";
        public const string GA_SIDE_MENU = "Side Menu";
        public const string GA_HOME = "Home";
        public const string GA_PROFILE = "Profile";
        public const string GA_CONTACT_ZENVEZA = "Contact Carrier";
        public const string GA_SETTINGS = "Settings";
        public const string GA_NOTIFICATION = "Notification";
        public const string GA_INVOICE = "Invoice";
        public const string GA_FRONTLINERS = "Frontliners";
        public const string GA_KM3CARE = "KM3Care";
        public const string GA_LOGIN = "Login";
        public const string GA_LOGOUT = "Logout";

        #endregion
    }
}
