/*
 * Wraps the sign-in endpoints as one-line static calls. Each call posts a request object to a
 * relative login path and returns the awaited response as a user or a base model. Only Logout
 * reads the stored secret key; the sign-in calls send just the values passed in.
 */
using System;

using System.Threading.Tasks;
using BelreNo.Models.Account;
using BelreNo.Services.API.Requests;
using BelreNo.Services.API.Requests.Account;
using BelreNo.Utils;
using BelreNo.Models;

namespace BelreNo.Services.API
{
    public class AuthService : ApiService
    {
        /// <summary>
        /// Unlike its siblings this goes through PostHttp rather than Post, and it sends a base
        /// request with no fields set.
        /// </summary>
        public static Task<Models.Account.User> AutoLogin() => PostHttp<Models.Account.User>("login/auto-login", new Requests.BaseRequest());
        public static Task<BaseModel> RequestOtp(string phoneNumber) => Post<BaseModel>("login/otp-request", new Requests.BaseRequest { Msisdn = phoneNumber });
        public static Task<Models.Account.User> LoginWithOtp(string phoneNumber, string otp) => Post<Models.Account.User>("login/login-with-otp", new LoginWithOtpRequest{ Msisdn = phoneNumber, Otp = otp});
        public static Task<Models.Account.User> LoginWithEmail(string email, string password) => Post<Models.Account.User>("login/login-with-email", new LoginWithEmailRequest { Email = email, Password = password });
        public static Task<Models.Account.User> LoginWithSocialMedia(string media, string token, string tokenSecret) => Post<Models.Account.User>("login/login-with-social", new LoginWithSocialMediaRequest { Type = media, Token = token, TokenSecret = tokenSecret});
        /// <summary>
        /// The secret key is awaited before the request object is built, so the logout post is sent
        /// only after the stored key has been read.
        /// </summary>
        public static async Task<BaseModel> Logout() => await Post<BaseModel>("login/logout", new Requests.BaseRequest{ SecretKey = await AppPreferences.GetSecretKey() });
    }
}
