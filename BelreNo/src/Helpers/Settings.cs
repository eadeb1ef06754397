// Helpers/Settings.cs
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo.Helpers
{
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class Settings
  {
    /// <summary>
    /// Every property and Logout reach the store through this getter, which reads
    /// CrossSettings.Current on each access instead of keeping a copy.
    /// </summary>
    private static ISettings AppSettings
    {
      get
      {
        return CrossSettings.Current;
      }
    }

    #region Setting Constants

    private const string SettingsKey = "settings_key";
    private static readonly string SettingsDefault = string.Empty;
    /// <summary>
    /// These keys are public so Logout and other callers can name the same entries; both first-time
    /// flags default to an empty string when unset.
    /// </summary>
    public const string AppFirstTime = "AppFirstTime";
    private static readonly string AppFirstTimeDefault = string.Empty;
    public const string VersionFirstTime = "VersionFirstTime";
    private static readonly string VersionFirstTimeDefault = string.Empty;

    #endregion


    public static string ToAppFirstTime
    {
      get
      {
        return AppSettings.GetValueOrDefault(AppFirstTime, AppFirstTimeDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(AppFirstTime, value);
      }
    }

    public static string ToVersionFirstTime
    {
         get
         {
             return AppSettings.GetValueOrDefault(VersionFirstTime, VersionFirstTimeDefault);
         }
         set
         {
             AppSettings.AddOrUpdateValue(VersionFirstTime, value);
         }
    }

    /// <summary>
    /// When nothing is stored, the getter returns the literal "0" rather than null; null comes back
    /// only when StringHelpers.IsEmpty rejects the stored value.
    /// </summary>
    public static string AutoLoginApiNumber
    {
      get
      {
        string result = AppSettings.GetValueOrDefault("AutoLoginApiNumber", "0");

        if (!StringHelpers.IsEmpty(result))
          return result;
        return null;
      }
      set
      {
        AppSettings.AddOrUpdateValue("AutoLoginApiNumber",value);
      }
    }

    /// <summary>
    /// When no token is stored, the getter returns the fallback literal instead of null, so callers
    /// cannot use null alone to tell that no token was saved.
    /// </summary>
    public static string AutoLoginTokenValue
    {
      get
      {
        string result = AppSettings.GetValueOrDefault("AutoLoginTokenValue", "NULl");

        if (!StringHelpers.IsEmpty(result))
          return result;
        return null;
      }
      set
      {
        AppSettings.AddOrUpdateValue("AutoLoginTokenValue",value);
      }
    }

    /// <summary>
    /// When the flag is unset it reads false, so an unset language behaves as Vietnamese.
    /// </summary>
    public static bool IsEnglish
    {
      get
      {
        return AppSettings.GetValueOrDefault("IsEnglish", false);
            }

      // Beyond storing the flag, the setter switches the running culture: true gives "en", false
      // gives "vi-VN". The new CultureInfo goes to both the native helper and TextResources, so
      // resource strings follow the change at once.
      set
      {
        bool isEnglish = value;
        AppSettings.AddOrUpdateValue("IsEnglish",isEnglish);
                string cultureName = String.Empty;
                if(isEnglish){
                    cultureName = Constant.CULTURE_INFO_EN;
                }else{
                    cultureName  = Constant.CULTURE_INFO_VI;
                }
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(cultureName);
                App.NativeHelper.SetCulture(culture);
                TextResources.Culture = culture;
 
      }
    }

    /// <summary>
    /// An unset version reads as the placeholder "Not_Update_Version" rather than null.
    /// </summary>
    public static string updateVersion
    {
      get
      {
        string result = AppSettings.GetValueOrDefault("updateVersion", "Not_Update_Version");

        if (!StringHelpers.IsEmpty(result))
          return result;
        return null;
      }

      set
      {
        AppSettings.AddOrUpdateValue("updateVersion" , value);
      }
    }

    /// <summary>
    /// The getter returns "NO" when no login number has been saved.
    /// </summary>
    public static string MSISDNForLogin
    {
      get
      {
        string result = AppSettings.GetValueOrDefault("MSISDNForLogin", "NO");

        if (!StringHelpers.IsEmpty(result))
          return result;
        return null;
      }
      set
      {
        AppSettings.AddOrUpdateValue("MSISDNForLogin" , value);
      }
    }
    

    
    /// <summary>
    /// This is a plain pass-through on SettingsKey, with an empty-string default.
    /// </summary>
    public static string GeneralSettings
    {
      get
      {
        return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
      }
      set
      {
        AppSettings.AddOrUpdateValue(SettingsKey, value);
      }
    }

    /// <summary>
    /// As with AutoLoginApiNumber, an unset value reads as "0".
    /// </summary>
    public static string APISecure
    {
      get
      {
        string result = AppSettings.GetValueOrDefault("APISecure", "0");

        if (!StringHelpers.IsEmpty(result))
          return result;
        return null;
      }
      set
      {
        AppSettings.AddOrUpdateValue("APISecure", value);
      }
    }

    /// <summary>
    /// The only default here is the empty string, so an unset value goes through
    /// StringHelpers.IsEmpty, unlike the fixed defaults above.
    /// </summary>
    public static string Authorization
    {
      get
      {
        string result = AppSettings.GetValueOrDefault("Authorization", string.Empty);

        if (!StringHelpers.IsEmpty(result))
          return result;
        return null;
      }
      set
      {
        AppSettings.AddOrUpdateValue("Authorization", value);
      }
    }

		/// <summary>
		/// The language and the version flag are read before the store is cleared and written back
		/// afterward, so they outlive logout. Everything else about the user is reset, and
		/// navigation to the login page comes last.
		/// </summary>
		public static void Logout() {

            string lLang = App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null); //remember current language
            string lFTime = App.AppSettings.GetValueOrDefault(AppFirstTime, null);
            string lFVersion = App.AppSettings.GetValueOrDefault(VersionFirstTime, null);
            App.AppSettings.AddOrUpdateValue("NotificationKey", (string)null);
            App.Identity.Clear(true);
            App.Identity.DeezerLogout();
            App.Localize.SetCulture(App.Identity.Language);
            TextResources.Culture = App.Localize.GetCulture();
            App.Notification.SetBadge(0);
            CrossSettings.Current.Clear();
            App.MICFlag = "1";
            App.ShakePopup = 0;
            App.MICUrl = null;
            App.Root = null;
            BelreNo.Helpers.Settings.Authorization = "";
            App.AppSettings.AddOrUpdateValue(Constant.LanguageLocalKey, lLang);
            App.AppSettings.AddOrUpdateValue(VersionFirstTime, lFVersion);
      
      // Only an exact match with Constant.EnglishVal selects English. Any other value, including
      // null when no language had been stored, falls through to Vietnamese.
      if(lLang == Constant.EnglishVal) {
                App.Identity?.ChangeLanguage(UserLanguage.English, true);
      } else {
                App.Identity?.ChangeLanguage(UserLanguage.Vietnamese, true);
      }
      
		// The root page is replaced only after all identity and settings state has been reset, so
		// the login page starts from the cleared state.
		Application.Current.MainPage = new LoginRevamp(null, false);
		}
  }
}
