/*
 * The member account kept between runs: the sign-in name and token, the profile fields the member
 * API returns, and whether the account is activated; kept in the app's persisted preferences in a
 * container of their own. DeviceToken is the device's push token. Clear forgets all of it.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelreNo.ConstantValues
{
    public static class SettingSave
    {
        const string Container = "SettingSave";

        static string Get(string key) => Preferences.Get(key, null, Container);
        static void Set(string key, string value) => Preferences.Set(key, value, Container);

        public static string Account { get => Get(nameof(Account)); set => Set(nameof(Account), value); }
        public static string AccessToken { get => Get(nameof(AccessToken)); set => Set(nameof(AccessToken), value); }
        public static string UserId { get => Get(nameof(UserId)); set => Set(nameof(UserId), value); }
        public static string UserName { get => Get(nameof(UserName)); set => Set(nameof(UserName), value); }
        public static string UserAvatar { get => Get(nameof(UserAvatar)); set => Set(nameof(UserAvatar), value); }
        public static string TotalPoint { get => Get(nameof(TotalPoint)); set => Set(nameof(TotalPoint), value); }
        public static string TotalRefCode { get => Get(nameof(TotalRefCode)); set => Set(nameof(TotalRefCode), value); }

        public static bool IsActivated
        {
            get => Preferences.Get(nameof(IsActivated), false, Container);
            set => Preferences.Set(nameof(IsActivated), value, Container);
        }

        public static string DeviceToken => App.NativeHelper?.FirebaseToken;

        public static Task Clear()
        {
            Preferences.Clear(Container);
            return Task.CompletedTask;
        }
    }
}
