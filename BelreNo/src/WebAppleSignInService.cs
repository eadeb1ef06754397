/*
 * Starts sign-in with Apple by building its authorize URL and opening it in an in-app WebViewPage
 * pushed through NavigationService; the given callback is handed to that page to receive the
 * result.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Pages.Authentications;
using BelreNo.Socials;
using BelreNo.Utils.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelreNo
{
    public class WebAppleSignInService : IAppleSignInService
    {
        public string InitialAuthUrl = "https://appleid.apple.com/auth/authorize";
        private string clientId = "YOUR_APPLE_CLIENT_ID";
        private string redirect_uri = "http://app.example/login-apple";
        /// <summary>
        /// Stored already percent-encoded, because the query is joined by plain concatenation and
        /// no value is escaped.
        /// </summary>
        private string response_type = "code%20id_token";
        private string scope = "";
        private string response_mode = "fragment";

        private string currentState;
        private string currentNonce;
        public const string CallbackUriScheme = "http://app.example/login-apple";

        public async Task SignInAsync(Action<CommonUser, string> OnLoginComplete)
        {
            // A fresh state and nonce are made on every call, and they overwrite the previous ones
            // on this instance.
            this.currentState = AppleUtil.GenerateState();
            this.currentNonce = AppleUtil.GenerateNonce();

            await NavigationService.PushPage(new WebViewPage(InitialAuthUrl+"?&client_id="+ clientId +"&redirect_uri="+ redirect_uri +"&response_type="+ response_type +"&scope="+ scope +"&response_mode="+ response_mode +"&state="+ currentState +"&nonce="+ currentNonce, true,"",OnLoginComplete));
        }
    }
}
