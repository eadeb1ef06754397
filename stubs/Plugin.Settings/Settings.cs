// Stands in for Xam.Plugins.Settings (Plugin.Settings): its values live in Xamarin.Essentials.Preferences' one JSON file in
// the app-data folder, in a shared container of their own ("Plugin.Settings/<key>"; the file name argument is not used), so
// they survive a restart. Clear wipes that container alone: on the phone the plugin's store and Essentials' are apart.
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
        const string Store = "Plugin.Settings";

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, Store);

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Preferences.Get(key, defaultValue, Store);

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            Preferences.Set(key, value, Store);
            return true;
        }

        public bool AddOrUpdateValue(string key, bool value, string fileName = null)
        {
            Preferences.Set(key, value, Store);
            return true;
        }

        public void Clear(string fileName = null) => Preferences.Clear(Store);
    }
}
