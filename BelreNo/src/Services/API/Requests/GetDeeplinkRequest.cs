/*
 * Deeplink lookup body that adds a url string to BaseRequest's fields.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class GetDeeplinkRequest : BaseRequest
    {
        [JsonProperty("url")] public string Url { get; set; }
    }
}
