/*
 * Drives a home-screen widget that shows the phone number, balance and credit limit from
 * App.Identity. The provider's OnUpdate only starts ProfileWidgetService. The service builds the
 * RemoteViews in OnStartCommand and pushes them through AppWidgetManager to every placed
 * ProfileWidget. On Android O and later, the service first posts a minimal, hidden foreground
 * notification on its own channel. Tapping the profile image opens MainActivity.
 */
using System;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using BelreNo.Helpers;
using Java.IO;
using Java.Lang;
using Plugin.CurrentActivity;
using Xamarin.Forms;

namespace BelreNo.Droid
{
    [BroadcastReceiver(Label = "ObbeTix Widget")]
    [IntentFilter(new[] { "android.appwidget.action.APPWIDGET_UPDATE" })]
    [MetaData("android.appwidget.provider", Resource = "@xml/widget_provider")]
    public class ProfileWidget : AppWidgetProvider
    {
        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            try
            {
                // Exceptions from starting the service are swallowed, so a failed start leaves the
                // widget as it was.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
                    context.StartForegroundService(new Intent(context, typeof(ProfileWidgetService)));
                else
                    context.StartService(new Intent(context, typeof(ProfileWidgetService)));
            }
            catch (System.Exception) {}
        }
    }

    [Service]
    public class ProfileWidgetService : Android.App.Service
    {
        /// <summary>
        /// Channel id and name used only for the foreground notification.
        /// </summary>
        public string DefaultNotificationChannelId { get; set; } = "WelratraFirebasePushNotificationChannel";
        public string DefaultNotificationChannelName { get; set; } = "General";

        public override void OnCreate()
        {
            base.OnCreate();

            // Runs only on API 26 and later, where the notification must carry a channel id. The
            // channel is created before StartForeground is called.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                var smallIcon = Resource.Drawable.notification_template_icon_bg;
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    smallIcon = Resource.Drawable.notification_template_icon_low_bg;
                }
                // Secret visibility hides the notification on the lock screen, and minimum
                // priority ranks it lowest.
                var notificationBuilder = new Android.Support.V4.App.NotificationCompat.Builder(this)
                    .SetSmallIcon(smallIcon)
                    .SetVisibility((int)NotificationVisibility.Secret)
                    .SetPriority(NotificationCompat.PriorityMin)
                    .SetCategory("android.mediaSession");
                var notificationManager = Android.App.NotificationManager.FromContext(this);

                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
                {
                    notificationBuilder = notificationBuilder.SetChannelId(DefaultNotificationChannelId);
                    var channel = new NotificationChannel(DefaultNotificationChannelId, DefaultNotificationChannelName, NotificationImportance.High);
                    notificationManager.CreateNotificationChannel(channel);
                }

                StartForeground(1, notificationBuilder.Build());
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                // The extra defaults to false, so a start from OnUpdate, which sets no extra, runs
                // UpdateProfile before building the views.
                bool isTriggeredFromWidgeter = intent?.GetBooleanExtra("IsTriggeredFromWidgeter", false) ?? false;

                RemoteViews remoteView = BuildUpdate(this, isTriggeredFromWidgeter);
                // The ComponentName comes from ProfileWidget's Java class name, so every placed
                // instance of the widget gets the same views.
                ComponentName thisWidget = new ComponentName(this, Class.FromType(typeof(ProfileWidget)).Name);
                AppWidgetManager manager = AppWidgetManager.GetInstance(this);
                manager.UpdateAppWidget(thisWidget, remoteView);
                StopSelf(startId);
            }
            catch (System.Exception e)
            {
                DebugHelper.WriteLineError(e, false);
                return base.OnStartCommand(intent, flags, startId);
            }

            return base.OnStartCommand(intent, flags, startId);
        }

        public override Android.OS.IBinder OnBind(Intent intent)
        {
            // Returning null means the service can only be started, never bound.
            return null;
        }

        public RemoteViews BuildUpdate(Context context, bool isTriggeredFromWidgeter)
        {
            if (!isTriggeredFromWidgeter)
                UpdateProfile();

            RemoteViews remoteView = new RemoteViews(context.PackageName, Resource.Layout.profilewidget);
            // Each field falls back to "-" when the identity or the value is missing. Balance
            // prefers Profile.Balance and then Identity.Balance; for example, a null Profile with
            // Balance "5" shows "5".
            var msisdn = App.Identity?.Msisdn ?? "-";
            var balance = App.Identity?.Profile?.Balance ?? App.Identity?.Balance ?? "-";
            var creditlimit = App.Identity?.Profile?.CreditLimit ?? "-";

            remoteView.SetTextViewText(Resource.Id.textMsisdn, msisdn);
            remoteView.SetTextViewText(Resource.Id.textCreditLimit, creditlimit);
            remoteView.SetTextViewText(Resource.Id.textBalance, balance);

            Intent intent = new Intent(context, typeof(MainActivity));
            // Request code 0 with UpdateCurrent reuses one PendingIntent for MainActivity across
            // updates.
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent);
            remoteView.SetOnClickPendingIntent(Resource.Id.imgProfile, pendingIntent);

            return remoteView;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            base.OnTaskRemoved(rootIntent);
        }

        async void UpdateProfile()
        {
        }
    }
}
