/*
 * Erases the app's web state: all WebStorage data when an instance exists, then every cookie
 * through the shared CookieManager.
 */
using Android.Content;
using Android.Webkit;
using BelreNo.Helpers;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(BelreNo.Droid.Utils.ClearCookiesImplementation))]
namespace BelreNo.Droid.Utils
{
    public class ClearCookiesImplementation : IClearCookies
    {
        public void Clear()
        {
            var storage = Android.Webkit.WebStorage.Instance;
            if (storage != null)
            {
                storage.DeleteAllData();
            }

            var cookieManager = CookieManager.Instance;
            cookieManager.RemoveAllCookie();
        }
    }
}
