/*
 * Password change body with a type, the old and new passwords, and a token; the C# names differ
 * from the passwordOld and passwordNew keys.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class ChangeEmailPasswordRequest : BaseRequest
    {
        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("passwordOld")] public string OldPassword { get; set; }
        [JsonProperty("passwordNew")] public string NewPassword { get; set; }
        [JsonProperty("token")] public string Token { get; set; }
    }
}
