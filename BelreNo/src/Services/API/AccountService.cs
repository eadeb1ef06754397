/*
 * Wraps account-related server endpoints as static async calls. Each method reads the stored
 * secret key from AppPreferences, puts it with its arguments into a request object, and hands that
 * to the inherited Post with a route string, returning Post's result typed for the caller. The
 * class holds no state of its own. The only shared input is the secret key, which is read afresh
 * and awaited on every call before posting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Models.Account;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Requests.Account;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Enums;

namespace BelreNo.Services.API
{
    public class AccountService : ApiService
    {
        /// <summary>
        /// Forwards the caller's cachePriority unchanged to Post together with true. Callers that
        /// omit the argument send false.
        /// </summary>
        public static async Task<SummaryProfile> GetHomeProfile(bool cachePriority = false)
        {
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<SummaryProfile>("homescreen/profile", request, true, cachePriority);
        }

        public static async Task<ApiResponse<Models.Account.UserProfile>> GetProfile()
        {
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<ApiResponse<Models.Account.UserProfile>>("profile/account", request);
        }

        public static async Task<SocialAccount> GetSocialAccount()
        {
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            return await Post<SocialAccount>("profile/social-check", request);
        }

        /// <summary>
        /// Hobby is sent as an empty string on every update. birtOfDate is passed through exactly
        /// as given, with no parsing or format check here.
        /// </summary>
        public static async Task<BaseModel> UpdateProfile(string name, string birtOfDate)
        {
            var request = new ProfileUpdateRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Name = name,
                Hobby = "",
                BirthOfDate = birtOfDate
            };

            return await Post<BaseModel>("profile/update-user-profile", request);
        }


        /// <summary>
        /// Expects the image to arrive already base64-encoded. This method does no encoding or size
        /// check before posting it.
        /// </summary>
        public static async Task<ProfilePicture> UploadPhotoProfile(string base64)
        {
            var request = new ProfilePictureUpdateRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Photo = base64
            };

            return await Post<ProfilePicture>("profile/picture", request);
        }

        public static async Task<BaseModel> AddSocialAccount(string type, string token, string tokenSecret)
        {
            var request = new LoginWithSocialMediaRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Type = type,
                Token = token,
                TokenSecret = tokenSecret
            };

            return await Post<BaseModel>("profile/add-social", request);
        }

        /// <summary>
        /// Reuses the social-login request type but fills only Type, leaving Token and TokenSecret
        /// at their defaults.
        /// </summary>
        public static async Task<BaseModel> RemoveSocialAccount(string type)
        {
            var request = new LoginWithSocialMediaRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Type = type
            };

            return await Post<BaseModel>("profile/remove-email-social", request);
        }

        /// <summary>
        /// The same token is written to both GcmId and ApnId, so callers pass one value whatever
        /// the device.
        /// </summary>
        public static async Task<Models.Account.User> RegisterDevice(string token)
        {
            var request = new RegisterDeviceRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                GcmId = token,
                ApnId = token
            };

            return await Post<Models.Account.User>("push-notification/device-id", request);
        }
        
        public static async Task<ApiResponse<List<TransactionInfo>>> GetTransactionHistory(string category, string status, bool cachePriority = false)
        {
            // category and status are inserted into the query string as given. For example, "data"
            // and "success" give profile/transaction-history?category=data&status=success.
            var router = $"profile/transaction-history?category={category}&status={status}";
            var request = new Requests.BaseRequest
            {
                SecretKey = await AppPreferences.GetSecretKey()
            };

            // Unlike the other calls in this class, this one passes cachePriority, two flags and
            // the name "HistoryTransaction" on to Post.
            return await Post<ApiResponse<List<TransactionInfo>>>(router, request, true, cachePriority, false, "HistoryTransaction");
        }

        public static async Task<BaseModel> TopUpViaVoucher(string voucherNumber)
        {
            var request = new VoucherRedeemRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Voucher = voucherNumber
            };

            // The BaseModel is returned as received, so the caller must read it to tell whether
            // the voucher was accepted.
            return await Post<BaseModel>("profile/reload", request);
        }
    }
}
