/*
 * The signed-in subscriber and the app's own settings, kept in the app's persisted preferences
 * (Xamarin.Essentials Preferences) in a container of their own, so clearing the older settings
 * store leaves them alone. SaveUser keeps the subscriber a login returns; IsAuthenticated is true
 * while a secret key is kept. Clear signs out: it forgets the subscriber but keeps the settings
 * (language, app mode, API endpoint, configuration links, tutorial and terms answers) and the last
 * login user. GetApiEndpoint is the base address the HTTP layer calls, or null when none was set.
 */
using System.Threading.Tasks;
using BelreNo.Utils.Enums;
using Xamarin.Essentials;

namespace BelreNo.Utils
{
    public static class AppPreferences
    {
        const string Container = "AppPreferences";

        const string SecretKey = "SecretKey";
        const string Msisdn = "Msisdn";
        const string SubscriberType = "SubscriberType";
        const string CallPlan = "CallPlan";
        const string Email = "Email";
        const string HybridEmail = "HybridEmail";
        const string SubscriberName = "SubscriberName";
        const string LastLoginUser = "LastLoginUser";
        const string LanguageKey = "Language";
        const string AppModeKey = "AppMode";
        const string ApiEndpoint = "ApiEndpoint";
        const string EcommerceUrl = "EcommerceUrl";
        const string PurchaseSimCardUrl = "PurchaseSimCardUrl";
        const string SydaRexUrl = "SydaRexUrl";
        const string SearchPlaceholder = "SearchPlaceholder";
        const string TermAndConditionAgreed = "TermAndConditionAgreed";
        const string TransferPulsaAgreed = "TermAndConditionTransferPulsaAgreed";
        const string TutorialBeforeLogin = "TutorialBeforeLogin";
        const string TutorialAfterLogin = "TutorialAfterLogin";

        static readonly string[] SessionKeys = { SecretKey, Msisdn, SubscriberType, CallPlan, Email, HybridEmail, SubscriberName };

        static string Get(string key) => Preferences.Get(key, null, Container);
        static void Set(string key, string value) => Preferences.Set(key, value, Container);
        static bool Get(string key, bool defaultValue) => Preferences.Get(key, defaultValue, Container);
        static void Set(string key, bool value) => Preferences.Set(key, value, Container);

        public static Task SaveUser(Models.Account.User user)
        {
            Set(SecretKey, user.SecretKey);
            Set(Msisdn, user.Msisdn);
            Set(SubscriberType, user.SubscriberType);
            Set(CallPlan, user.CallPlan);
            Set(LastLoginUser, user.Msisdn);
            return Task.CompletedTask;
        }

        public static bool IsAuthenticated() => !StringHelpers.IsEmpty(Get(SecretKey));

        public static Task<string> GetSecretKey() => Task.FromResult(Get(SecretKey));

        public static string GetMsisdn() => Get(Msisdn);

        public static string GetSubscriberType() => Get(SubscriberType);

        public static string GetCallPlan() => Get(CallPlan);

        public static string GetEmail() => Get(Email);

        public static void SetEmail(string email) => Set(Email, email);

        public static string GetHybridEmail() => Get(HybridEmail);

        public static void SetHybridEmail(string email) => Set(HybridEmail, email);

        public static string GetSubscriberName() => Get(SubscriberName);

        public static void SetSubscriberName(string name) => Set(SubscriberName, name);

        public static string GetLastLoginUser() => Get(LastLoginUser);

        public static Language GetLanguage() => (Language)Preferences.Get(LanguageKey, (int)Language.ID, Container);

        public static void SetLanguage(int language) => Preferences.Set(LanguageKey, language, Container);

        public static AppMode GetAppMode() => (AppMode)Preferences.Get(AppModeKey, (int)AppMode.Normal, Container);

        public static void SetAppMode(int appMode) => Preferences.Set(AppModeKey, appMode, Container);

        public static string GetApiEndpoint() => Get(ApiEndpoint);

        public static void SetApiEndpoint(string endpoint) => Set(ApiEndpoint, endpoint);

        public static string GetEcommerceUrl() => Get(EcommerceUrl);

        public static void SetEcommerceUrl(string url) => Set(EcommerceUrl, url);

        public static string GetPurchaseSimCardUrl() => Get(PurchaseSimCardUrl);

        public static void SetPurchaseSimCardUrl(string url) => Set(PurchaseSimCardUrl, url);

        public static string GetSydaRexUrl() => Get(SydaRexUrl);

        public static void SetSydaRexUrl(string url) => Set(SydaRexUrl, url);

        public static string GetSearchPlaceholder() => Get(SearchPlaceholder);

        public static void SetSearchPlaceholder(string placeholder) => Set(SearchPlaceholder, placeholder);

        public static bool IsTermAndConditionAgreed() => Get(TermAndConditionAgreed, false);

        public static void SetTermAndConditionAnsweer(bool agreed) => Set(TermAndConditionAgreed, agreed);

        public static bool IsTermAndConditionTermAndConditionTransferPulsaAgreed() => Get(TransferPulsaAgreed, false);

        public static void SetTermAndConditionTransferPulsaAnsweer(bool agreed) => Set(TransferPulsaAgreed, agreed);

        public static bool GetTutorialBeforeLoginStatus() => Get(TutorialBeforeLogin, false);

        public static void SetTutorialBeforeLoginStatus(bool seen) => Set(TutorialBeforeLogin, seen);

        public static bool GetTutorialAfterLoginStatus() => Get(TutorialAfterLogin, false);

        public static void SetTutorialAfterLoginStatus(bool seen) => Set(TutorialAfterLogin, seen);

        public static void Clear()
        {
            foreach (var key in SessionKeys)
                Preferences.Remove(key, Container);
        }
    }
}
