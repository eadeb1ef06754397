using Newtonsoft.Json;

namespace BelreNo.Models.Notification
{
    public class NotificationType
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
    }
}
