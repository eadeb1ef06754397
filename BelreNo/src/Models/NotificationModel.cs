/*
 * Describes one notification from a JSON reply: its id, title, message, date and time, read flag,
 * links, product and image.
 */
using Newtonsoft.Json;

namespace BelreNo.Models
{
    public class NotificationModel
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("date")] public string Date { get; set; }
        [JsonProperty("time")] public string Time { get; set; }
        /// <summary>
        /// The read flag arrives as a string, not a bool, and no conversion happens here.
        /// </summary>
        [JsonProperty("isRead")] public string IsRead { get; set; }
        [JsonProperty("link")] public string Link { get; set; }
        [JsonProperty("extUrl")] public string ExtUrl { get; set; }
        [JsonProperty("product")] public string Product { get; set; }
        [JsonProperty("image")] public string Image { get; set; }
    }
}
