// Stands in for Mono.Android's Android.App: Activity (its lifecycle methods are plain virtuals that the host calls
// through Instrumentation), Application, Service, PendingIntent, notifications, dialogs and the manifest attributes.
// Posted notifications, finished activities and orientation changes are kept in static lists and printed.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Context context;

        // The app's own context; the host may set another one.
        public static Context Context
        {
            get { return context ?? (context = new Application()); }
            set { context = value; }
        }

        // The app's data folder on the device stand-in: BELRENO_APPDATA, else <LocalApplicationData>/BelreNo.
        public static string DataDirectory
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("BELRENO_APPDATA");
                if (string.IsNullOrEmpty(dir))
                    dir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "BelreNo");
                return dir;
            }
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal static readonly ActivityManager Instance = new ActivityManager();

        // Whether the device stand-in counts as a low-RAM device: set BELRENO_LOW_RAM=1 to start it as one.
        public static bool DeviceLowRam { get; set; } = System.Environment.GetEnvironmentVariable("BELRENO_LOW_RAM") == "1";

        public bool IsLowRamDevice => DeviceLowRam;
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Activity : ContextWrapper
    {
        public static readonly List<Activity> Finished = new List<Activity>();
        public static readonly List<ScreenOrientation> OrientationRequests = new List<ScreenOrientation>();
        public static readonly List<KeyValuePair<int, Intent>> StartedForResult = new List<KeyValuePair<int, Intent>>();

        // The UI thread's context when the activity was made, for RunOnUiThread.
        readonly SynchronizationContext uiThread = SynchronizationContext.Current;
        ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }

        public ScreenOrientation RequestedOrientation
        {
            get { return requestedOrientation; }
            set
            {
                requestedOrientation = value;
                DeviceOutput.Record(OrientationRequests, value, "orientation", value.ToString());
            }
        }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            DeviceOutput.Record(Finished, this, "finish", GetType().Name);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            DeviceOutput.Record(StartedForResult, new KeyValuePair<int, Intent>(requestCode, intent), "start-activity-for-result", requestCode + " " + intent);
        }

        // No layout is inflated on the stand-in, so no view is found.
        public T FindViewById<T>(int id) where T : View
        {
            return null;
        }

        public void RunOnUiThread(Action action)
        {
            if (uiThread == null || SynchronizationContext.Current == uiThread)
                action();
            else
                uiThread.Post(_ => action(), null);
        }
    }

    // The host's handle on an activity's lifecycle (Android's Instrumentation.callActivityOn…).
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) { activity.OnCreate(icicle); }
        public void CallActivityOnPostCreate(Activity activity, Bundle icicle) { activity.OnPostCreate(icicle); }
        public void CallActivityOnStart(Activity activity) { activity.OnStart(); }
        public void CallActivityOnResume(Activity activity) { activity.OnResume(); }
        public void CallActivityOnPause(Activity activity) { activity.OnPause(); }
        public void CallActivityOnStop(Activity activity) { activity.OnStop(); }
        public void CallActivityOnDestroy(Activity activity) { activity.OnDestroy(); }

        public void CallActivityOnNewIntent(Activity activity, Intent intent) { activity.OnNewIntent(intent); }

        // Stand-in hook: an activity started for a result finished with this one.
        public void CallActivityOnActivityResult(Activity activity, int requestCode, Result resultCode, Intent data) { activity.OnActivityResult(requestCode, resultCode, data); }
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public abstract class Service : ContextWrapper
    {
        public static readonly List<KeyValuePair<int, Notification>> Foreground = new List<KeyValuePair<int, Notification>>();

        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnTaskRemoved(Intent rootIntent) { }

        public void StartForeground(int id, Notification notification)
        {
            DeviceOutput.Record(Foreground, new KeyValuePair<int, Notification>(id, notification), "foreground-service", GetType().Name + " #" + id);
        }

        public void StopSelf(int startId)
        {
            Context.Stopped(this);
        }
    }

    // Handles each start on a worker thread.
    public abstract class IntentService : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            System.Threading.Tasks.Task.Run(() => OnHandleIntent(intent));
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        protected abstract void OnHandleIntent(Intent intent);
    }

    public class Fragment : Java.Lang.Object
    {
        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }

        // The intent the phone starts when the user taps what holds this.
        public Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent);
        }

        public override string ToString()
        {
            return Intent.ToString();
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1,
    }

    // What a NotificationCompat.Builder put together.
    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public string BigText { get; internal set; }
        public Graphics.Bitmap BigPicture { get; internal set; }
        public Graphics.Bitmap LargeIcon { get; internal set; }
        public int SmallIcon { get; internal set; }
        public Android.Net.Uri Sound { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public long When { get; internal set; }
        public int Visibility { get; internal set; }
        public int Priority { get; internal set; }
        public string Category { get; internal set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        public static readonly List<KeyValuePair<int, Notification>> Posted = new List<KeyValuePair<int, Notification>>();
        public static readonly List<NotificationChannel> Channels = new List<NotificationChannel>();

        public static NotificationManager FromContext(Context context)
        {
            return Instance;
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels)
            {
                Channels.RemoveAll(c => c.Id == channel.Id);
                Channels.Add(channel);
            }
        }

        public void Notify(int id, Notification notification)
        {
            DeviceOutput.Record(Posted, new KeyValuePair<int, Notification>(id, notification), "notification",
                "#" + id + " " + notification.Title + ": " + (notification.BigText ?? notification.Text) + (notification.ContentIntent != null ? " -> " + notification.ContentIntent : ""));
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        public static readonly List<AlertDialog> Shown = new List<AlertDialog>();

        internal string Title;
        internal string Message;

        public void Show()
        {
            DeviceOutput.Record(Shown, this, "dialog", Title + ": " + Message);
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }
            public AlertDialog Create() { return dialog; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataHost { get; set; }
        public string DataPath { get; set; }
        public bool AutoVerify { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
    }
}

namespace Android.Appwidget
{
    using Android.Widget;

    public class AppWidgetProvider : BroadcastReceiver
    {
        // The home screen holds one placed widget of each provider.
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action == "android.appwidget.action.APPWIDGET_UPDATE")
                OnUpdate(context, AppWidgetManager.GetInstance(context), new[] { 1 });
        }

        public virtual void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds) { }
    }

    // The home screen's widgets: the last views each provider was given are kept and printed.
    public class AppWidgetManager : Java.Lang.Object
    {
        static readonly AppWidgetManager instance = new AppWidgetManager();

        public static readonly List<KeyValuePair<ComponentName, RemoteViews>> Updates = new List<KeyValuePair<ComponentName, RemoteViews>>();

        public static AppWidgetManager GetInstance(Context context)
        {
            return instance;
        }

        public void UpdateAppWidget(ComponentName provider, RemoteViews views)
        {
            DeviceOutput.Record(Updates, new KeyValuePair<ComponentName, RemoteViews>(provider, views), "widget", provider + " " + views);
        }
    }
}
