/*
 * Reads and updates the user's interests. Each method awaits the stored secret key, posts it to an
 * interest endpoint and returns the reply as an ApiResponse holding a list of InterestInfo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Response;
using BelreNo.Utils;

namespace BelreNo.Services.API
{
    public class PersonalizationtService : ApiService
    {
        /// <summary>
        /// Posts only the secret key. It differs from GetProfilePersonalization only in the
        /// endpoint path.
        /// </summary>
        public static async Task<ApiResponse<List<InterestInfo>>> GetListPersonalization()
        {
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            var response = await Post<ApiResponse<List<InterestInfo>>>("interest/list", request);

            return response;
        }

        public static async Task<ApiResponse<List<InterestInfo>>> GetProfilePersonalization()
        {
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            var response = await Post<ApiResponse<List<InterestInfo>>>("interest/profile", request);

            return response;
        }

        /// <summary>
        /// Sends the given interest ids together with the secret key to the update endpoint. The
        /// reply has the same shape as the two read calls.
        /// </summary>
        public static async Task<ApiResponse<List<InterestInfo>>> SubmitPersonalization(List<long> interests)
        {
            var request = new SubmitInterestRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Interests = interests
            };

            var response = await Post<ApiResponse<List<InterestInfo>>>("interest/update", request);

            return response;
        }
    }
}
