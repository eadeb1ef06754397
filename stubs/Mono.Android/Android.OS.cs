// Stands in for Mono.Android's small namespaces: Android.OS (Bundle, Build), Android.Net.Uri, Android.Util (Base64 as
// Android writes it, TypedValue), Android.Provider.Settings, Android.Telephony, Android.Text, Android.Manifest, and the
// namespaces that the Android project only names in a using (Android.Database, Android.Net.Rtp, Android.Views.InputMethods).
// Device values (API level, maker, screen, operator, phone number, Android id) are settable statics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values;

        public Bundle() { values = new Dictionary<string, object>(); }
        public Bundle(Bundle other) { values = new Dictionary<string, object>(other.values); }

        internal void Put(string key, object value) { values[key] = value; }
        internal object Get(string key) { return values.TryGetValue(key, out var value) ? value : null; }

        public void PutString(string key, string value) { Put(key, value); }
        public string GetString(string key) { return Get(key) as string; }
        public Bundle GetBundle(string key) { return Get(key) as Bundle; }
        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public ICollection<string> KeySet() { return values.Keys.ToList(); }

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}]";
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        O = 26,
        P = 28,
        Q = 29,
    }

    public static class Build
    {
        public static string Manufacturer { get; set; } = "Generic";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
            public static string Release { get; set; } = "10";
        }
    }

    public interface IBinder : Android.Runtime.IJavaObject { }

    public static class Environment
    {
        public static string DirectoryDocuments => "Documents";
        public static string DirectoryDownloads => "Download";

        // The shared storage of the device stand-in lies below the app's data folder.
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var dir = System.IO.Path.Combine(Android.App.Application.DataDirectory, "storage", type);
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public abstract string Path { get; }

        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        sealed class StringUri : Uri
        {
            readonly string text;

            public StringUri(string text) { this.text = text; }

            public override string Path
            {
                get
                {
                    var rest = text.Split('?', '#')[0];
                    var scheme = rest.IndexOf("://", StringComparison.Ordinal);
                    if (scheme < 0)
                        return null;
                    var slash = rest.IndexOf('/', scheme + 3);
                    return slash < 0 ? "" : rest.Substring(slash);
                }
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}

namespace Android.Net.Rtp
{
    // Named only by a using in Audio.cs.
    public class AudioStream : Java.Lang.Object { }
}

namespace Android.Database
{
    // Named only by a using in MainActivity.cs.
    public interface ICursor : Android.Runtime.IJavaObject { }
}

namespace Android.Views.InputMethods
{
    // Named only by a using in NotifPlayerFragment.cs.
    public class InputMethodManager : Java.Lang.Object { }
}

namespace Android.Util
{
    [Flags]
    public enum Base64Flags
    {
        Default = 0,
    }

    // As Android's: Default breaks the text into lines of 76 characters, each ended by '\n'.
    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags)
        {
            var text = new string(str.Where(c => !char.IsWhiteSpace(c)).ToArray());
            return Convert.FromBase64String(text.PadRight((text.Length + 3) / 4 * 4, '='));
        }

        public static string EncodeToString(byte[] input, Base64Flags flags)
        {
            var text = Convert.ToBase64String(input);
            var lines = new StringBuilder();
            for (int i = 0; i < text.Length; i += 76)
                lines.Append(text, i, Math.Min(76, text.Length - i)).Append('\n');
            return lines.ToString();
        }
    }

    // The screen of the device stand-in: 1080 x 1920 pixels at density 3, as Xamarin.Essentials reports it.
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density = 3f;
        public int WidthPixels = 1080;
        public int HeightPixels = 1920;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return unit == ComplexUnitType.Px ? value : value * metrics.Density;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // The device's secure settings; its Android id is a stable hash of this machine and user.
            public static readonly Dictionary<string, string> Values = new Dictionary<string, string>
            {
                [AndroidId] = StableId(System.Environment.MachineName + "/" + System.Environment.UserName),
            };

            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                lock (Values)
                    return Values.TryGetValue(name, out var value) ? value : null;
            }

            static string StableId(string text)
            {
                ulong hash = 14695981039346656037;
                foreach (var c in text)
                    hash = (hash ^ c) * 1099511628211;
                return hash.ToString("x16");
            }
        }
    }
}

namespace Android.Telephony
{
    // The SIM and network the device stand-in is set to.
    public class TelephonyManager : Java.Lang.Object
    {
        internal static readonly TelephonyManager Instance = new TelephonyManager();

        public static string DeviceNetworkOperatorName { get; set; } = "";
        public static string DeviceLine1Number { get; set; } = "";
        public static string DeviceSubscriberId { get; set; } = "";
        public static string DeviceImei { get; set; } = "";

        public string NetworkOperatorName => DeviceNetworkOperatorName;
        public string Line1Number => DeviceLine1Number;
        public string SubscriberId => DeviceSubscriberId;
        public string DeviceId => DeviceImei;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
    }

    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            public static readonly TruncateAt End = new TruncateAt();
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
