/*
 * Handles push notification setup and the app icon badge count on Android.
 * StartNotificationService checks Google Play Services; if Firebase has issued a token and the
 * user is authenticated, it registers the device through NotificationService.
 * IsPlayServicesAvailable logs why services are missing and shows a warning toast. SetBadge sends
 * two launcher-specific badge broadcasts and then calls Badges.SetBadge. Each broadcast is
 * addressed to this app's launcher activity, which getLauncherClassName finds.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Support.V4.Content;
using Firebase.Iid;
using BelreNo.Droid;
using BelreNo.Utils.Helpers;


using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.Droid.Notificator))]
namespace BelreNo.Droid
{
    /// <summary>
    /// A class that implements <see cref="INotification"/> interface.
    /// This class is responsible to setup Google Service in Android devices.
    /// </summary>
    public class Notificator : INotification
    {
        #region Methods    

        /// <summary>
        /// Declared async void, so a caller cannot await it or catch its errors; the catch here is
        /// the only handler for a failed registration.
        /// </summary>
        public async void StartNotificationService()
        {
            try
            {
                if (IsPlayServicesAvailable())
                {
                    if (FirebaseInstanceId.Instance?.Token != null)
                    {
                        DebugHelper.ShowConsole("Firebase Token : " + FirebaseInstanceId.Instance?.Token, false);

                        if (App.Identity.IsAuthenticated && !StringHelpers.IsEmpty(FirebaseInstanceId.Instance.Token))
                        {
                            await NotificationService.RegisterDevice();
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        public bool IsPlayServicesAvailable()
        {
            try
            {
                // Any result other than Success returns false. A user-resolvable error logs
                // Google's error string and any other error logs "not supported"; both show the
                // same toast.
                var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Forms.Context);
                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        DebugHelper.ShowConsole("IsPlayServicesAvailable : " + GoogleApiAvailability.Instance.GetErrorString(resultCode), false);
                    }
                    else
                    {
                        DebugHelper.ShowConsole("IsPlayServicesAvailable : This device is not supported", false);
                    }
                    ToastHelper.SendToast("Google Service not available. You will not receive any push notification");
                    return false;
                }
                else
                {
                    DebugHelper.ShowConsole("IsPlayServicesAvailable : Google Play Services is available", false);
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                ToastHelper.SendToast("Google Service not available. You will not receive any push notification");
                DebugHelper.ShowConsole(ex, false);
                return false;
            }
        }


        /// <summary>
        /// Every call sends both broadcasts plus the Badges call; a broadcast that no launcher
        /// receives is dropped by Android.
        /// </summary>
        public void SetBadge(int count)
        {
            SetBadgeSamsung(Forms.Context, count);
            SetBadgeSony(Forms.Context, count);
            Badges.SetBadge(Forms.Context, count);
        }
        /// <summary>
        /// Added for samsung devices
        /// </summary>
        /// <param name="context"></param>
        /// <param name="count"></param>
        private static void SetBadgeSamsung(Context context, int count)
        {
            // When no launcher activity of this package is found, nothing is sent.
            string launcherClassName = getLauncherClassName(context);
            if (launcherClassName == null)
            {
                return;
            }
            // The count goes out as an integer extra, together with the package and launcher class
            // names.
            Intent intent = new Intent("android.intent.action.BADGE_COUNT_UPDATE");
            intent.PutExtra("badge_count", count);
            intent.PutExtra("badge_count_package_name", context.PackageName);
            intent.PutExtra("badge_count_class_name", launcherClassName);
            context.SendBroadcast(intent);
        }

        /// <summary>
        /// Added for sony devices
        /// </summary>
        /// <param name="context"></param>
        /// <param name="count"></param>
        private static void SetBadgeSony(Context context, int count)
        {
            string launcherClassName = getLauncherClassName(context);
            if (launcherClassName == null)
            {
                return;
            }
            // This receiver takes the count as a string and needs SHOW_MESSAGE set to true for the
            // badge to appear.
            Intent intent = new Intent();
            intent.SetAction("com.sonyericsson.home.action.UPDATE_BADGE");
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.ACTIVITY_NAME", launcherClassName);
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.SHOW_MESSAGE", true);
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.MESSAGE", count.ToString());
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.PACKAGE_NAME", context.PackageName);
            context.SendBroadcast(intent);
        }

        /// <summary>
        /// Added for sony devices
        /// </summary>
        /// <param name="context"></param>
        private static void clearBadgeSony(Context context)
        {
            string launcherClassName = getLauncherClassName(context);
            if (launcherClassName == null)
            {
                return;
            }
            Intent intent = new Intent();
            intent.SetAction("com.sonyericsson.home.action.UPDATE_BADGE");
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.ACTIVITY_NAME", launcherClassName);
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.SHOW_MESSAGE", false);
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.MESSAGE", "0");
            intent.PutExtra("com.sonyericsson.home.intent.extra.badge.PACKAGE_NAME", context.PackageName);
            context.SendBroadcast(intent);
        }

        // only  required for sony and samsung
        private static string getLauncherClassName(Context context)
        {

            // Queries every activity that answers MAIN with the LAUNCHER category and returns the
            // full class name of the first one in this app's package, or null if none matches.
            PackageManager pm = context.PackageManager;


            var intent = new Intent(Intent.ActionMain);

            intent.AddCategory(Intent.CategoryLauncher);

            var resolveInfoList = pm.QueryIntentActivities(intent, 0);
            foreach (var resolveInfo in resolveInfoList.Cast<ResolveInfo>())
            {
                var pkgName = resolveInfo.ActivityInfo.ApplicationInfo.PackageName;
                if (pkgName == context.PackageName)
                {
                    string className = resolveInfo.ActivityInfo.Name;
                    return className;
                }
            }
            return null;
        }
        #endregion
    }
}
