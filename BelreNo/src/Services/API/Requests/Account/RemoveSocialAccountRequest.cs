/*
 * Request to remove a linked social account, identified by its type string.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests.Account
{
    public class RemoveSocialAccountRequest : BaseRequest
    {
        [JsonProperty("type")] public string Type { get; set; }
    }
}
