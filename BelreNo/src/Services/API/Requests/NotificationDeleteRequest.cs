/*
 * Delete body that lists notification ids as an array of longs under ids.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class NotificationDeleteRequest : BaseRequest
    {
        [JsonProperty("ids")] public long[] Ids { get; set; }
    }
}
