/*
 * Common request body that the other request classes derive from. Its constructor records the
 * msisdn, subscriber type, call plan, language, device identifier, and the device model, OS
 * version and manufacturer at the moment the object is created.
 */
using BelreNo.Utils;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BelreNo.Services.API.Requests
{
    public class BaseRequest
    {
        [JsonProperty("msisdn")] public string Msisdn { get; set; }
        [JsonProperty("secretKey")] public string SecretKey { get; set; }
		[JsonProperty("subscriberType")] public string SubscriberType { get; set; }
		[JsonProperty("callPlan")] public string CallPlan { get; set; }
		[JsonProperty("language")] public int Language { get; set; }
		[JsonProperty("imei")] public string Imei { get; set; }
		[JsonProperty("deviceModel")] public string DeviceModel { get; set; }
		[JsonProperty("deviceOs")] public string DeviceOs { get; set; }
		[JsonProperty("deviceManufactur")] public string DeviceManufactur { get; set; }
		
		/// <summary>
		/// The constructor runs before any object initializer. Callers such as
		/// RecommendedForYouService therefore add SecretKey afterwards, and can overwrite any value
		/// set here.
		/// </summary>
		public BaseRequest()
        {
            Msisdn = AppPreferences.GetMsisdn();
            SubscriberType = AppPreferences.GetSubscriberType();
            CallPlan = AppPreferences.GetCallPlan();
            Imei = App.NativeHelper.UniqueIdentifier;
            // Language is sent as the enum's integer value.
            Language = (int) AppPreferences.GetLanguage();
            DeviceModel = DeviceInfo.Model;
            // VersionString holds the OS version, not the platform name.
            DeviceOs = DeviceInfo.VersionString;
            DeviceManufactur = DeviceInfo.Manufacturer;
        }
    }
}
