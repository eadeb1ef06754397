/*
 * The count on the app's launcher icon for HTC's launcher, which takes it from a broadcast naming the
 * app's launcher activity. Notificator.SetBadge sends the Samsung and Sony broadcasts itself and then
 * calls this. Without a launcher activity of the app there is no icon to mark, and nothing is sent.
 */
using System.Linq;
using Android.Content;

namespace BelreNo.Droid
{
    public static class Badges
    {
        public static void SetBadge(Context context, int count)
        {
            var launcher = context.PackageManager.QueryIntentActivities(new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher), 0)
                .FirstOrDefault(r => r.ActivityInfo.ApplicationInfo.PackageName == context.PackageName);
            if (launcher == null)
                return;

            var intent = new Intent("com.htc.launcher.action.SET_NOTIFICATION");
            intent.PutExtra("com.htc.launcher.extra.COMPONENT", context.PackageName + "/" + launcher.ActivityInfo.Name);
            intent.PutExtra("com.htc.launcher.extra.COUNT", count);
            context.SendBroadcast(intent);
        }
    }
}
