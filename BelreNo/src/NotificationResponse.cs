/*
 * API response that carries a notification list, which starts out as an empty list rather than
 * null.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class NotificationResponse : APIResponse
    {
        public NotificationResponse()
        {
            Notifications = new List<NotificationItem>();
        }
        public List<NotificationItem> Notifications { get; set; }
    }
}
