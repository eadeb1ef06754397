/*
 * Notification reply whose constructor creates an empty Notifications list, while
 * NotificationsGroup and GroupIds, both keyed by string, stay null until assigned.
 */
using System.Collections.Generic;
using BelreNo.Models;

namespace BelreNo
{
    public class NewNotificationResponse : APIResponse
    {
        public NewNotificationResponse()
        {
            Notifications = new List<NotificationModel>();
        }

        public List<NotificationModel> Notifications { get; set; }
        public Dictionary<string, List<NotificationModel>> NotificationsGroup { get; set; }
        public Dictionary<string, string> GroupIds { get; set; }
    }
}
