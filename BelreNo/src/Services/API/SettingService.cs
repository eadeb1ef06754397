/*
 * Makes three settings calls through the ApiService helpers. It fetches the configuration by GET,
 * keyed by subscriber type; posts a version check; and fetches an info wording by GET, using a key
 * and the current language. The methods return the helper's Task directly rather than awaiting it.
 */
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Services.API.Requests;
using BelreNo.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo.Services.API
{
    public class SettingService : ApiService
    {
        public static Task<AppConfiguration> GetSystemConfiguration()
        {
            // The subscriber type is read at call time, so the configuration requested follows
            // whichever type AppPreferences holds at that moment.
            return Get<AppConfiguration>($"setting/configuration?subscriberType={AppPreferences.GetSubscriberType()}");
        }

        public static Task<VersionUpdate> CheckAppVersion()
        {
            var request = new VersionUpdateRequest()
            {
                OperatingSystem = Device.RuntimePlatform.ToLower(),
                Version = AppInfo.VersionString,
                SerialNumber = App.NativeHelper.UniqueIdentifier
            };
            
            return Post<VersionUpdate>("current-version", request);
        }

        public static Task<InfoWording> GetInfoWording(string key)
        {
            // The language enum goes into the query as its integer value, next to the caller's
            // key.
            return Get<InfoWording>($"info-wording?key={key}&language={(int) AppPreferences.GetLanguage()}");
        }
    }
}
