/*
 * Notification listing body that adds an integer last value and a string isGroup flag to
 * BaseRequest.
 */
using BelreNo.Utils;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BelreNo.Services.API.Requests
{
    public class NotificationRequest : BaseRequest
    {
        [JsonProperty("last")] public int Last { get; set; }
        [JsonProperty("isGroup")] public string IsGroup { get; set; }
    }
}
