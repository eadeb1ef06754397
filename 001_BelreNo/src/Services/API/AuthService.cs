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
        public static Task<User> AutoLogin() => PostHttp<User>("login/auto-login", new BaseRequest());
        public static Task<BaseModel> RequestOtp(string phoneNumber) => Post<BaseModel>("login/otp-request", new BaseRequest { Msisdn = phoneNumber });
        public static Task<User> LoginWithOtp(string phoneNumber, string otp) => Post<User>("login/login-with-otp", new LoginWithOtpRequest{ Msisdn = phoneNumber, Otp = otp});
        public static Task<User> LoginWithEmail(string email, string password) => Post<User>("login/login-with-email", new LoginWithEmailRequest { Email = email, Password = password });
        public static Task<User> LoginWithSocialMedia(string media, string token, string tokenSecret) => Post<User>("login/login-with-social", new LoginWithSocialMediaRequest { Type = media, Token = token, TokenSecret = tokenSecret});
        public static async Task<BaseModel> Logout() => await Post<BaseModel>("login/logout", new BaseRequest{ SecretKey = await AppPreferences.GetSecretKey() });
    }
}
