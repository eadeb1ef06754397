// Stands in for Mono.Android's Android.Content: Context (system services, starts, broadcasts), Intent and
// ComponentName (holding their action, data, flags, categories and extras), BroadcastReceiver.
// Started activities, started services and broadcasts are kept in Context's static lists and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AudioService = "audio";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";

        public static readonly List<Intent> StartedActivities = new List<Intent>();
        public static readonly List<Intent> StartedServices = new List<Intent>();
        public static readonly List<Intent> SentBroadcasts = new List<Intent>();

        // One running instance per started service class, as on the phone.
        static readonly Dictionary<Type, Service> runningServices = new Dictionary<Type, Service>();
        static int lastStartId;

        protected Context() { }

        public virtual Context ApplicationContext => Application.Context;
        public virtual string PackageName => PackageManager.AppPackageName;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual Resources Resources => Resources.System;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService: return ActivityManager.Instance;
                case AudioService: return Media.AudioManager.Instance;
                case LayoutInflaterService: return new Views.LayoutInflater(this);
                case NotificationService: return NotificationManager.Instance;
                case SensorService: return Hardware.SensorManager.Instance;
                case TelephonyService: return Telephony.TelephonyManager.Instance;
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            DeviceOutput.Record(StartedActivities, intent, "start-activity", intent.ToString());
        }

        // Runs the service the intent names: created and sent OnCreate on its first start, then OnStartCommand.
        public virtual ComponentName StartService(Intent intent)
        {
            DeviceOutput.Record(StartedServices, intent, "start-service", intent.ToString());
            var type = intent.Component?.Type;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
                return null;
            Service service;
            bool created = false;
            lock (runningServices)
            {
                if (!runningServices.TryGetValue(type, out service))
                {
                    service = (Service)Activator.CreateInstance(type);
                    runningServices[type] = service;
                    created = true;
                }
            }
            if (created)
                service.OnCreate();
            service.OnStartCommand(intent, 0, System.Threading.Interlocked.Increment(ref lastStartId));
            return intent.Component;
        }

        // Android 8 and later: the same start, after which the service must call StartForeground.
        public virtual ComponentName StartForegroundService(Intent intent)
        {
            return StartService(intent);
        }

        // A service that stopped itself is created again on its next start.
        internal static void Stopped(Service service)
        {
            lock (runningServices)
                runningServices.Remove(service.GetType());
        }

        public virtual void SendBroadcast(Intent intent)
        {
            DeviceOutput.Record(SentBroadcasts, intent, "broadcast", intent.ToString());
        }

        public virtual Java.IO.File FilesDir
        {
            get
            {
                var dir = System.IO.Path.Combine(Application.DataDirectory, "files");
                System.IO.Directory.CreateDirectory(dir);
                return new Java.IO.File(dir);
            }
        }

        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = System.IO.Path.Combine(Application.DataDirectory, "external", type ?? "");
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        public virtual Permission CheckSelfPermission(string permission)
        {
            return Permission.Granted;
        }

        public Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return new Graphics.Drawables.BitmapDrawable(Resources, Graphics.BitmapFactory.DecodeResource(Resources, id));
        }
    }

    public class ContextWrapper : Context
    {
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public ComponentName(Context context, string cls) : this(context.PackageName, cls) { }

        internal ComponentName(Context context, Type type) : this(context.PackageName, Java.Lang.Class.FromType(type).Name)
        {
            Type = type;
        }

        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }

        public override string ToString()
        {
            return ClassName.Substring(ClassName.LastIndexOf('.') + 1);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        ClearTask = 0x8000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraText = "android.intent.extra.TEXT";

        Bundle extras;
        readonly List<string> categories = new List<string>();

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public ICollection<string> Categories => categories;

        // A copy of the extras, or null when there are none.
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        public Intent SetClassName(string packageName, string className)
        {
            Component = new ComponentName(packageName, className);
            return this;
        }

        public Intent PutExtra(string name, string value) { return Put(name, value); }
        public Intent PutExtra(string name, int value) { return Put(name, value); }
        public Intent PutExtra(string name, bool value) { return Put(name, value); }
        public Intent PutExtra(string name, Bundle value) { return Put(name, value); }

        Intent Put(string name, object value)
        {
            if (extras == null)
                extras = new Bundle();
            extras.Put(name, value);
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras != null && extras.Get(name) is bool value ? value : defaultValue;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent("android.intent.action.CHOOSER");
            chooser.PutExtra("android.intent.extra.TITLE", title);
            chooser.Put("android.intent.extra.INTENT", target);
            return chooser;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (categories.Count > 0) parts.Add("cat=[" + string.Join(",", categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=" + Flags);
            if (Component != null) parts.Add("cmp=" + Component);
            if (extras != null) parts.Add("extras=" + extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public string Label { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public enum TrimMemory
    {
        Complete = 80,
        Moderate = 60,
        Background = 40,
        UiHidden = 20,
        RunningCritical = 15,
        RunningLow = 10,
        RunningModerate = 5,
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName;
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string Name;
        public string PackageName;
        public ApplicationInfo ApplicationInfo;
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo;
        public IntentFilter Filter;
    }

    // The installed app as its AndroidManifest.xml (copied beside the program) declares it: package, version, and
    // the activities with their intent filters. The host may change these static values or add other apps' activities.
    public class PackageManager : Java.Lang.Object
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        internal static readonly PackageManager Instance = new PackageManager();

        public static string AppPackageName { get; set; } = "";
        public static string AppVersionName { get; set; } = "";
        public static readonly List<ResolveInfo> Activities = new List<ResolveInfo>();

        static PackageManager()
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            if (!System.IO.File.Exists(path))
                return;
            var manifest = System.Xml.Linq.XDocument.Load(path).Root;
            AppPackageName = (string)manifest.Attribute("package") ?? "";
            AppVersionName = (string)manifest.Attribute(System.Xml.Linq.XName.Get("versionName", AndroidNs)) ?? "";
            foreach (var activity in manifest.Descendants("activity"))
            {
                var name = (string)activity.Attribute(System.Xml.Linq.XName.Get("name", AndroidNs));
                if (name.StartsWith("."))
                    name = AppPackageName + name;
                foreach (var filterElement in activity.Elements("intent-filter"))
                {
                    var filter = new IntentFilter();
                    foreach (var action in filterElement.Elements("action"))
                        filter.AddAction((string)action.Attribute(System.Xml.Linq.XName.Get("name", AndroidNs)));
                    foreach (var category in filterElement.Elements("category"))
                        filter.AddCategory((string)category.Attribute(System.Xml.Linq.XName.Get("name", AndroidNs)));
                    var application = new ApplicationInfo { PackageName = AppPackageName };
                    Activities.Add(new ResolveInfo
                    {
                        ActivityInfo = new ActivityInfo { Name = name, PackageName = AppPackageName, ApplicationInfo = application },
                        Filter = filter,
                    });
                }
            }
        }

        public virtual IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            lock (Activities)
                return Activities.Where(r => r.Filter.HasAction(intent.Action) && intent.Categories.All(r.Filter.HasCategory)).ToList();
        }

        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AppPackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = AppPackageName, VersionName = AppVersionName };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        readonly List<string> categories = new List<string>();

        public void AddAction(string action) { actions.Add(action); }
        public void AddCategory(string category) { categories.Add(category); }
        public bool HasAction(string action) { return actions.Contains(action); }
        public bool HasCategory(string category) { return categories.Contains(category); }
    }
}
