/*
 * Notification payload holding group ids as a string-to-string map, a flat notification list, and
 * the notifications grouped into lists by string key.
 */
using System.Collections.Generic;
using BelreNo.Models;
using BelreNo.Models.Notification;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Response
{
    public class NotificationResponse : BaseModel
    {
        [JsonProperty("groupIds")] public Dictionary<string, string> GroupIds { get; set; }
        [JsonProperty("notifications")] public List<NotificationInfo> Notifications { get; set; }
        [JsonProperty("notificationsGroup")] public Dictionary<string, List<NotificationInfo>> NotificationsGroup { get; set; }
    }
}
