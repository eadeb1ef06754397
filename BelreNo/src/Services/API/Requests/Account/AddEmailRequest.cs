/*
 * Request body that adds an email address, sent under the "email" key.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class AddEmailRequest : BaseRequest
    {
        [JsonProperty("email")] public string Email { get; set; }
    }
}
