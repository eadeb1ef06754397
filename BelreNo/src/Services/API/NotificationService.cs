/*
 * Wraps notification endpoints as static async calls. Each method builds a request holding the
 * stored secret key and any ids or flags, then returns the result of the inherited Post for a
 * notification route. Single-item calls carry the id in the request body, while the read-all and
 * delete-all calls put category and type in the query string.
 */
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Response;
using BelreNo.Utils;

namespace BelreNo.Services.API
{
    public class NotificationService : ApiService
    {
        /// <summary>
        /// Last is fixed at 1, and isGroup is sent as the string "1" or "0", so
        /// GetNotifications(true) sends IsGroup = "1".
        /// </summary>
        public static async Task<Response.NotificationResponse> GetNotifications(bool isGroup = false)
        {
            var request = new NotificationRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Last = 1,
                IsGroup = isGroup ? "1" : "0"
            };

            return await Post<Response.NotificationResponse>("notification/get", request);
        }

        public static async Task<BaseModel> ReadNotificationById(long id)
        {
            var request = new NotificationReadRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Id = id
            };

            return await Post<BaseModel>("notification/read-update", request);
        }

        /// <summary>
        /// The single id is wrapped in a one-element array because the delete request carries a
        /// collection of ids.
        /// </summary>
        public static async Task<BaseModel> DeleteNotificationById(long id)
        {
            var request = new NotificationDeleteRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Ids = new[] { id }
            };

            return await Post<BaseModel>("notification/delete", request);
        }

        public static async Task<BaseModel> ReadAllNotificationByTypeId(string categoryId, string typeId)
        {
            // The ids are concatenated into the route as given, so categoryId "2" and typeId "5"
            // give notification/read/all?category=2&type=5.
            var router = "notification/read/all?category=" + categoryId + "&type=" + typeId;
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<BaseModel>(router, request);
        }

        public static async Task<BaseModel> DeleteAllNotificationByTypeId(string categoryId, string typeId)
        {
            // Builds the same query-string shape as the read-all call, but on the remove route.
            var router = "notification/remove/all?category=" + categoryId + "&type=" + typeId;
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<BaseModel>(router, request);
        }

        public static async Task<ApiResponse<NotificationHomeResponse>> NotificationHome()
        {
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<ApiResponse<NotificationHomeResponse>>("notification/homepage", request);
        }
    }
}
