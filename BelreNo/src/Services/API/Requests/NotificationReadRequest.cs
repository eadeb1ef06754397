/*
 * Marks one notification as read, identified by its long id.
 */
using Newtonsoft.Json;

namespace BelreNo.Services.API.Requests
{
    public class NotificationReadRequest : BaseRequest
    {
        [JsonProperty("id")] public long Id { get; set; }
    }
}
