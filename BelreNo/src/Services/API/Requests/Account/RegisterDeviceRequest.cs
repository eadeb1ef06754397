/*
 * Request body for registering a device, sending its gcmId and apnId values as JSON fields.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class RegisterDeviceRequest : BaseRequest
    {
        [JsonProperty("gcmId")]
        public string GcmId { get; set; }

        [JsonProperty("apnId")]
        public string ApnId { get; set; }
    }
}
