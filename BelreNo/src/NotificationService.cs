/*
 * Wraps the push-notification and notification endpoints: each static method writes "1" to
 * Helpers.Settings.APISecure and then passes an anonymous body built from App.Identity, CallPlan
 * and its arguments to the inherited POST. Device registration sends the Firebase token from
 * App.NativeHelper twice, under two key names. Two fetch methods share one endpoint, as do the two
 * delete methods.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelreNo
{
    public class NotificationService : APIService
    {
        /// <summary>
        /// Reads App.Identity without null checks, so it throws if no identity is set;
        /// RemoveNotification, RegisterDeviceDummy and Read behave the same way.
        /// </summary>
        public static Task<User> RegisterDevice()
        {
            Helpers.Settings.APISecure = "1";

            return POST<User>("push-notification/device-id", new {
                msisdn = App.Identity.Msisdn,
                secretKey = App.Identity.SecretKey,
                language = (int)App.Identity.Language,
                call_plan = CallPlan,
                fb_token = App.NativeHelper.FirebaseToken,
                firebaseToken = App.NativeHelper.FirebaseToken
            });
        }

        /// <summary>
        /// Deletes one notification by its int id; BulkDeleteNotification posts a list under ids to
        /// the same endpoint.
        /// </summary>
        public static Task<AuthResponse> RemoveNotification(int id)
        {
            Helpers.Settings.APISecure = "1";

            return POST<AuthResponse>("notification/delete", new {
                msisdn = App.Identity.Msisdn,
                secretKey = App.Identity.SecretKey,
                language = (int)App.Identity.Language,
                id = id
            });
        }

        /// <summary>
        /// Same body as RegisterDevice, posted to the device-id-dummy endpoint.
        /// </summary>
        public static Task<User> RegisterDeviceDummy()
        {
            Helpers.Settings.APISecure = "1";

            return POST<User>("push-notification/device-id-dummy", new {
                msisdn = App.Identity.Msisdn,
                secretKey = App.Identity.SecretKey,
                language = (int)App.Identity.Language,
                call_plan = CallPlan,
                fb_token = App.NativeHelper.FirebaseToken,
                firebaseToken = App.NativeHelper.FirebaseToken
            });
        }

        /// <summary>
        /// last is 1 when omitted. Here sub_type carries CallPlan, not the SubscriberType the
        /// billing calls send.
        /// </summary>
        public static Task<NotificationResponse> GetAll(int last = 1)
        {
            Helpers.Settings.APISecure = "1";

            return POST<NotificationResponse>("notification/get", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = CallPlan,
                last = last
            });
        }

        /// <summary>
        /// Same endpoint as GetAll with last fixed at 1 plus isGroup, but the reply is read as
        /// NewNotificationResponse.
        /// </summary>
        public static Task<NewNotificationResponse> GetNotifications(int isGroup)
        {
            Helpers.Settings.APISecure = "1";

            return POST<NewNotificationResponse>("notification/get", new
            {
                msisdn = App.Identity?.Msisdn,
                imei = App.Identity?.Imei,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                sub_type = CallPlan,
                last = 1,
                isGroup = isGroup
            });
        }

        /// <summary>
        /// The ids list is put in the body as given; no imei or sub_type is sent.
        /// </summary>
        public static Task<AuthResponse> BulkDeleteNotification(List<long> ids)
        {
            Helpers.Settings.APISecure = "1";

            return POST<AuthResponse>("notification/delete", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                ids = ids
            });
        }

        /// <summary>
        /// Marks one notification as read by id, sending CallPlan as sub_type.
        /// </summary>
        public static Task<NotificationResponse> Read(long id)
        {
            Helpers.Settings.APISecure = "1";

            return POST<NotificationResponse>("notification/read-update", new
            {
                msisdn = App.Identity.Msisdn,
                secretKey = App.Identity.SecretKey,
                language = (int)App.Identity.Language,
                sub_type = CallPlan,
                id = id
            });
        }
    }
}
