/*
 * Request body carrying a profile photo, serialized as the JSON field photo.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class ProfilePictureUpdateRequest : BaseRequest
    {
        [JsonProperty("photo")]
        public string Photo { get; set; }
    }
}
