// Stands in for Xamarin.Essentials.FileSystem and Preferences: the app-data folder, and the app's settings in ONE JSON file
// there (read at first use, written on each change), so they survive a restart. Plugin.Settings' stand-in keeps its values here.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        // BELRENO_APPDATA if set, else <LocalApplicationData>/BelreNo; created on demand.
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("BELRENO_APPDATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelreNo");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Preferences
    {
        static readonly object gate = new object();
        static string loadedFrom;
        static JObject values;

        // Read at first use, and again when the app-data folder has changed since (another run in the same process).
        static JObject Values
        {
            get
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, "settings.json");
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
                        : new JObject();
                }
                return values;
            }
        }

        static T Read<T>(string key, T defaultValue)
        {
            lock (gate)
                return Values.TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
        }

        static void Write(string key, JToken value)
        {
            lock (gate)
            {
                if (value == null)
                    Values.Remove(key);
                else
                    Values[key] = value;
                File.WriteAllText(loadedFrom, values.ToString());
            }
        }

        public static bool ContainsKey(string key)
        {
            lock (gate)
                return Values.ContainsKey(key);
        }

        public static void Remove(string key) => Write(key, null);

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);
        public static long Get(string key, long defaultValue) => Read(key, defaultValue);
        public static double Get(string key, double defaultValue) => Read(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => DateTime.FromBinary(Read(key, defaultValue.ToBinary()));

        // A null string removes the key, and a date is kept with its kind, as on the phone.
        public static void Set(string key, string value) => Write(key, value == null ? null : new JValue(value));
        public static void Set(string key, bool value) => Write(key, new JValue(value));
        public static void Set(string key, int value) => Write(key, new JValue(value));
        public static void Set(string key, long value) => Write(key, new JValue(value));
        public static void Set(string key, double value) => Write(key, new JValue(value));
        public static void Set(string key, DateTime value) => Write(key, new JValue(value.ToBinary()));

        // A shared container keeps its keys in the same file, under "<sharedName>/".
        static string Shared(string key, string sharedName) => sharedName + "/" + key;

        public static void Remove(string key, string sharedName) => Remove(Shared(key, sharedName));

        public static void Clear(string sharedName)
        {
            lock (gate)
            {
                foreach (var property in Values.Properties().Where(p => p.Name.StartsWith(sharedName + "/")).ToList())
                    property.Remove();
                File.WriteAllText(loadedFrom, values.ToString());
            }
        }

        public static string Get(string key, string defaultValue, string sharedName) => Get(Shared(key, sharedName), defaultValue);
        public static bool Get(string key, bool defaultValue, string sharedName) => Get(Shared(key, sharedName), defaultValue);
        public static int Get(string key, int defaultValue, string sharedName) => Get(Shared(key, sharedName), defaultValue);

        public static void Set(string key, string value, string sharedName) => Set(Shared(key, sharedName), value);
        public static void Set(string key, bool value, string sharedName) => Set(Shared(key, sharedName), value);
        public static void Set(string key, int value, string sharedName) => Set(Shared(key, sharedName), value);
    }
}
