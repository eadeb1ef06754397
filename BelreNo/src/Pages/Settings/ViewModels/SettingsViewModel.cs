/*
 * View model for the settings screen that holds the app mode and the language as numeric strings,
 * seeded from stored preferences. When OnPropertyChanged fires for either property, the parsed
 * value is written back to preferences, and a language change also switches the localization
 * culture.
 */
using System.Globalization;
using BelreNo.Utils;
using BelreNo.Utils.Enums;
using BelreNo.Utils.ViewModels;
using Xamarin.CommunityToolkit.Helpers;

namespace BelreNo.Pages.Settings.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Get, Sets the app mode. (Can be normal or advanced).
        /// </summary>
        public string AppModeSelection
        {
            get => appModeSelection;
            set => SetProperty(ref appModeSelection, value);
        }
        string appModeSelection;

        /// <summary>
        /// Get, Sets the apps langauge. (Can be bahasa or english).
        /// </summary>
        public string LanguageSelection
        {
            get => languageSelection;
            set => SetProperty(ref languageSelection, value);
        }
        string languageSelection;

        public SettingsViewModel()
        {
            // Normal maps to "1" and any other mode to "0"; ChangeAppMode passes the parsed number
            // straight to SetAppMode.
            AppModeSelection = AppPreferences.GetAppMode() == AppMode.Normal ? "1" : "0";
            // The order is reversed here: ID maps to "0" and any other language to "1", matching
            // ChangeLanguage, where 0 selects the "id" culture.
            LanguageSelection = AppPreferences.GetLanguage() == Language.ID ? "0" : "1";
        }

        internal void ChangeAppMode()
        {
            // A non-numeric selection is ignored and nothing is stored.
            if (int.TryParse(AppModeSelection, out var mode))
            {
                AppPreferences.SetAppMode(mode);
            }
        }

        internal void ChangeLanguage()
        {
            if (int.TryParse(LanguageSelection, out var language))
            {
                // Any value other than 0, such as 1 or 5, selects English.
                var culture = language == 0 ? "id" : "en";
                // The culture is switched before the preference is saved.
                LocalizationResourceManager.Current.CurrentCulture = new CultureInfo(culture);

                AppPreferences.SetLanguage(language);
            }
        }

        protected override void OnPropertyChanged(string propertyName = "")
        {
            // The base is called first so bindings are notified before the preference side effects
            // run.
            base.OnPropertyChanged(propertyName);
            if(propertyName == nameof(AppModeSelection))
            {
                ChangeAppMode();
            }
            if (propertyName == nameof(LanguageSelection))
            {
                ChangeLanguage();
            }
        }
    }
}
