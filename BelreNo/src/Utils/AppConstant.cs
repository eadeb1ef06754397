/*
 * Holds app-wide constants and a check for whether a URI points at one of the two deep-link hosts.
 * The other address fields are static and writable. API_ENDPOINT and SEARCH_API_ENDPOINT are the
 * API endpoint setting when it is set, else their fixed addresses (API_ENDPOINT built from
 * BASE_ENDPOINT); PAYMENT_GATEWAY_URL is rebuilt from API_ENDPOINT on every read.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo.Utils
{
    public static class AppConstant
    {
        public const string APP_NAME = "welratra 3.0";

        public static string BASE_ENDPOINT = "https://portal.example/";
        public static string SEARCH_API_ENDPOINT => AppPreferences.GetApiEndpoint() ?? "https://search.example/api/v1/";
        public static string API_ENDPOINT => AppPreferences.GetApiEndpoint() ?? $"{BASE_ENDPOINT}api/v1/";
        /// <summary>
        /// Because this is a property, it follows API_ENDPOINT, and with it the setting.
        /// </summary>
        public static string PAYMENT_GATEWAY_URL => $"{API_ENDPOINT}payment-gateway";

        public static Uri DEEPLINK_URL = new Uri("http://portal.example/");
        public static Uri DEEPLINK_SIT_URL = new Uri("http://portal-sit.example/");

        public static TimeSpan API_TIMEOUT = TimeSpan.FromSeconds(20);

        public static readonly decimal POSTPAID_MINIMUM_PAYMENT_AMOUNT = 15000M;

        /// <summary>
        /// Fifteen groups of three colours, so valid indexes are 0 to 14 for the outer list and 0
        /// to 2 for the inner one. Only the field is readonly; the lists themselves can still be
        /// changed.
        /// </summary>
        public static readonly List<List<Color>> TAG_COLORS = new List<List<Color>>()
        {
            new List<Color> { Color.FromHex("#f37f7b"), Color.FromHex("#ed3d57"), Color.FromHex("#dd1e47") },
            new List<Color> { Color.FromHex("#f37e5f"), Color.FromHex("#ec1c24"), Color.FromHex("#cf232a") },
            new List<Color> { Color.FromHex("#f69453"), Color.FromHex("#f37521"), Color.FromHex("#d4622a") },
            new List<Color> { Color.FromHex("#ffe7a3"), Color.FromHex("#ffca05"), Color.FromHex("#faac18") },
            new List<Color> { Color.FromHex("#d1e4a5"), Color.FromHex("#acd479"), Color.FromHex("#76b83f") },
            new List<Color> { Color.FromHex("#64c08a"), Color.FromHex("#00a550"), Color.FromHex("#00914c") },
            new List<Color> { Color.FromHex("#8ad0c3"), Color.FromHex("#00b6a9"), Color.FromHex("#00a185") },
            new List<Color> { Color.FromHex("#3eb0ca"), Color.FromHex("#0099b9"), Color.FromHex("#007c84") },
            new List<Color> { Color.FromHex("#2bc4f3"), Color.FromHex("#00aeee"), Color.FromHex("#0095da") },
            new List<Color> { Color.FromHex("#5b57a5"), Color.FromHex("#2e3092"), Color.FromHex("#474374") },
            new List<Color> { Color.FromHex("#7c76b7"), Color.FromHex("#6561ab"), Color.FromHex("#483f99") },
            new List<Color> { Color.FromHex("#b07eb7"), Color.FromHex("#8c3d96"), Color.FromHex("#762a90") },
            new List<Color> { Color.FromHex("#d471ad"), Color.FromHex("#c7158c"), Color.FromHex("#9d248e") },
            new List<Color> { Color.FromHex("#f074ac"), Color.FromHex("#eb008b"), Color.FromHex("#cd118c") },
            new List<Color> { Color.FromHex("#ff4500"), Color.FromHex("#ff0041"), Color.FromHex("#ff0079") },
        };

        public static bool IsDeeplink(Uri uri)
        {
            try
            {
                return DEEPLINK_URL.Host == uri.Host || DEEPLINK_SIT_URL.Host == uri.Host;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsDeeplink(string uri)
        {
            try
            {
                // A null string or one that is not an absolute URI, such as "portal.example/x"
                // with no scheme, makes the Uri constructor throw, and the method returns false.
                return IsDeeplink(new Uri(uri));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
