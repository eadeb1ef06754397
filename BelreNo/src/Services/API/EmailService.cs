/*
 * Sends profile and email-account requests. Each method builds a request object, usually stamped
 * with the stored secret key read just before sending, posts it to a profile path and returns the
 * response as a base model. Calls that work from an emailed token or from an address alone send no
 * secret key: email verification, password reset and forgotten password. Changing and resetting
 * the password share one endpoint and differ only in the Type code and in which credential fields
 * are filled.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Models;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Requests.Account;
using BelreNo.Utils;

namespace BelreNo.Services.API
{
    public class EmailService : ApiService
    {
        public static async Task<BaseModel> RequestEmailVerification(string email)
        {
            var request = new AddEmailRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Email = email
            };

            return await Post<BaseModel>("profile/add-email", request);
        }

        /// <summary>
        /// Builds exactly the same request as RequestEmailVerification; only the target path
        /// differs.
        /// </summary>
        public static async Task<BaseModel> ResendEmailVerification(string email)
        {
            var request = new AddEmailRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Email = email
            };

            return await Post<BaseModel>("profile/resend-verification-email", request);
        }

        public static async Task<BaseModel> SetEmailPassword(string password)
        {
            var request = new SetEmailPasswordRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Password = password
            };

            return await Post<BaseModel>("profile/set-email-password", request);
        }

        public static async Task<BaseModel> ChangeEmailPassword(string oldPassword, string newPassword)
        {
            // Type "1" is the variant that carries the secret key and the old password alongside
            // the new one.
            var request = new ChangeEmailPasswordRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Type = "1",
                OldPassword = oldPassword,
                NewPassword = newPassword
            };

            return await Post<BaseModel>("profile/change-password", request);
        }

        public static async Task<BaseModel> ResetEmailPassword(string token, string newPassword)
        {
            // No secret key or old password here; the token is sent instead. Together with Type
            // "2", that is what separates this call from ChangeEmailPassword on the same path.
            var request = new ChangeEmailPasswordRequest
            {
                Type = "2",
                NewPassword = newPassword,
                Token = token
            };

            return await Post<BaseModel>("profile/change-password", request);
        }

        public static async Task<BaseModel> RemoveSocialAccount(string type)
        {
            var request = new RemoveSocialAccountRequest
            {
                SecretKey = await AppPreferences.GetSecretKey(),
                Type = type
            };

            return await Post<BaseModel>("profile/remove-email-social", request);
        }

        public static async Task<BaseModel> EmailVerification(string token)
        {
            // Only the token is sent, so this call does not depend on a stored secret key.
            var request = new EmailVerificationRequest
            {
                Token = token
            };

            return await Post<BaseModel>("profile/add-email-verify", request);
        }

        public static async Task<BaseModel> RequestForgetPassword(string email)
        {
            // Posts an anonymous object rather than a request type, adding the language from app
            // preferences alongside the address.
            return await Post<BaseModel>("profile/public/forgot-password", 
                new { Email = email, UserLang = AppPreferences.GetLanguage() });
        }
    }
}
