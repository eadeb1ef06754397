/*
 * Request body that sets a password, sent under the password key.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class SetEmailPasswordRequest : BaseRequest
    {
        [JsonProperty("password")] public string Password { get; set; }
    }
}
