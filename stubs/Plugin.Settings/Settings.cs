// Stands in for Xam.Plugins.Settings (Plugin.Settings): its values live in Xamarin.Essentials.Preferences' one JSON file in
// the app-data folder (the file name argument is not used), so they survive a restart; Clear wipes them all.
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        void Clear(string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    public class SettingsImplementation : ISettings
    {
        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Preferences.Get(key, defaultValue);

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Preferences.Get(key, defaultValue);

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            Preferences.Set(key, value);
            return true;
        }

        public bool AddOrUpdateValue(string key, bool value, string fileName = null)
        {
            Preferences.Set(key, value);
            return true;
        }

        public void Clear(string fileName = null) => Preferences.Clear();
    }
}
