using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo.Models.Notification
{
    public class NotificationCategory
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("types")] public List<NotificationType> Types { get; set; }
    }
}
