/*
 * Email verification body that adds a token to BaseRequest's fields.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class EmailVerificationRequest : BaseRequest
    {
        [JsonProperty("token")] public string Token { get; set; }
    }
}
