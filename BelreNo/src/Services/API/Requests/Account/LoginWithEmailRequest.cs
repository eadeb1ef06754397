/*
 * Email-and-password login body that adds the email and password keys to BaseRequest's fields.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class LoginWithEmailRequest : BaseRequest
    {
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("password")] public string Password { get; set; }
    }
}
