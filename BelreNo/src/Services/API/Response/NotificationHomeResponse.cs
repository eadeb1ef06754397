/*
 * Home-screen notification payload holding a list of notifications and a list of notification
 * categories, and deriving from BaseModel.
 */
using System.Collections.Generic;
using BelreNo.Models;
using BelreNo.Models.Notification;
using Newtonsoft.Json;

namespace BelreNo.Services.API.Response
{
    public class NotificationHomeResponse : BaseModel
    {
        [JsonProperty("notification")] public List<NotificationInfo> Notification { get; set; }
        [JsonProperty("categories")] public List<NotificationCategory> Categories { get; set; }
    }
}
