// Stands in for the Xamarin Firebase bindings (Firebase.Common, .Analytics, .Iid, .Messaging). Analytics calls are kept
// in FirebaseAnalytics.Logged and printed as `[device] firebase` lines; the device's push token is settable; FirebaseMessagingService.Deliver hands a data
// message to the app's messaging service the way the phone does (a MESSAGING_EVENT start of that service).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp instance;

        public static FirebaseApp InitializeApp(Context context)
        {
            return instance ?? (instance = new FirebaseApp());
        }
    }
}

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        // Each call as "<method> <arguments>".
        public static readonly List<string> Logged = new List<string>();

        public static FirebaseAnalytics GetInstance(Context context)
        {
            return instance;
        }

        public void SetUserId(string id) { Log("SetUserId " + id); }
        public void SetUserProperty(string name, string value) { Log("SetUserProperty " + name + "=" + value); }
        public void LogEvent(string name, Bundle @params) { Log("LogEvent " + name + " " + @params); }
        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride) { Log("SetCurrentScreen " + screenName + " " + screenClassOverride); }

        static void Log(string call)
        {
            lock (Logged)
                Logged.Add(call);
            System.Console.WriteLine("[device] firebase " + call);
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        // The push token the device stand-in got for this app: by default one made from its Android id.
        public static string DeviceToken { get; set; } = "fcm-" + Android.Provider.Settings.Secure.GetString(null, Android.Provider.Settings.Secure.AndroidId);

        public string Token => DeviceToken;
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }

    public class FirebaseMessagingService : Service
    {
        const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        // A data message from the push server: the app's messaging service is started with it.
        public static void Deliver(IDictionary<string, string> data)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(FirebaseMessagingService).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .First(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract);
            var context = Application.Context;
            var intent = new Intent(context, type).SetAction(MessagingEvent);
            foreach (var item in data)
                intent.PutExtra(item.Key, item.Value);
            context.StartService(intent);
        }

        public virtual void OnMessageReceived(RemoteMessage message) { }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent.Action == MessagingEvent)
            {
                var extras = intent.Extras;
                var data = extras == null ? new Dictionary<string, string>() : extras.KeySet().ToDictionary(k => k, k => extras.GetString(k));
                OnMessageReceived(new RemoteMessage(data));
            }
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
