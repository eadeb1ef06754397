/*
 * Social login body that carries the provider type, its token and a token secret on top of
 * BaseRequest.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class LoginWithSocialMediaRequest : BaseRequest
    {
        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("token")] public string Token { get; set; }
        [JsonProperty("tokenSecret")] public string TokenSecret { get; set; }
    }
}
