using Newtonsoft.Json;

namespace BelreNo.Models.Notification
{
    public class NotificationInfo
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("image")] public string Image { get; set; }
        [JsonProperty("link")] public string Link { get; set; }
        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("category")] public string Category { get; set; }
        [JsonProperty("isRead")] public string IsRead { get; set; }
        [JsonProperty("notificationAt")] public long NotificationAt { get; set; }
    }
}
