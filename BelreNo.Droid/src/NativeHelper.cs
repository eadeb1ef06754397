/*
 * What the shared code asks of the Android device through App.NativeHelper: the screen size in Forms
 * units (pixels over density), the API level, the Android id, the maker, whether Android counts the
 * device as low on RAM, the Firebase push token, the privacy-policy address, opening another app by
 * its link, the activity's orientation and the running culture.
 */
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using BelreNo.Enums;
using BelreNo.Interfaces;
using Firebase.Iid;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(BelreNo.Droid.NativeHelper))]
namespace BelreNo.Droid
{
    public class NativeHelper : INativeHelper
    {
        Android.Util.DisplayMetrics Metrics => Application.Context.Resources.DisplayMetrics;

        public double GetDisplayScreenWidth => Metrics.WidthPixels / Metrics.Density;

        public double GetDisplayScreenHeight => Metrics.HeightPixels / Metrics.Density;

        public int OSVersion => (int)Build.VERSION.SdkInt;

        public string UniqueIdentifier => Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);

        public bool IsLowDevice => (Application.Context.GetSystemService(Context.ActivityService) as ActivityManager)?.IsLowRamDevice ?? false;

        public string FirebaseToken => FirebaseInstanceId.Instance.Token;

        public string GetDeviceManufacturer => Build.Manufacturer;

        public string PrivacyUrl => BelreNo.Utils.AppConstant.BASE_ENDPOINT + "privacy-policy";

        public double GetDeviceWidth()
        {
            return GetDisplayScreenWidth;
        }

        public Task<string> GetFirebaseToken()
        {
            return Task.FromResult(FirebaseToken);
        }

        /// <summary>
        /// Opens the link in the app that handles it; false when no app on the device does.
        /// </summary>
        public Task<bool> LaunchApp(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NewTask);
            if (Application.Context.PackageManager.QueryIntentActivities(intent, 0).Count == 0)
                return Task.FromResult(false);
            Application.Context.StartActivity(intent);
            return Task.FromResult(true);
        }

        public void RequestOrientation(OrientationView orientation)
        {
            MainActivity.Instance.RequestedOrientation = orientation == OrientationView.Landscape ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
        }

        public void SetCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
