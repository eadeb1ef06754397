/*
 * Login body that adds a one-time password under the otp key.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class LoginWithOtpRequest : BaseRequest
    {
        [JsonProperty("otp")] public string Otp { get; set; }
    }
}
