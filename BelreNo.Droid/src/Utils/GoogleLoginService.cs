/*
 * Google sign-in for IGoogleSignin (MainActivity registers it). Login keeps the completion action and
 * starts Google's sign-in activity for a result with request code 1; MainActivity hands that result
 * to OnAuthCompleted on the instance last made. A signed-in account becomes a CommonUser carrying
 * its token and media "google"; a cancel or failure is reported with a null user.
 */
using System;
using Android.Gms.Auth.Api.SignIn;
using BelreNo.Socials;

namespace BelreNo.Droid.Utils
{
    public class GoogleLoginService : IGoogleSignin
    {
        public static GoogleLoginService Instance { get; private set; }

        Action<CommonUser, string> _onLoginCompleted;

        public GoogleLoginService()
        {
            Instance = this;
        }

        public void Login(Action<CommonUser, string> onLoginCompleted)
        {
            try
            {
                _onLoginCompleted = onLoginCompleted;
                var options = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn).RequestEmail().Build();
                var client = GoogleSignIn.GetClient(MainActivity.Instance, options);
                MainActivity.Instance.StartActivityForResult(client.SignInIntent, 1);
            }
            catch (Exception err)
            {
                DebugHelper.WriteLine("GoogleLoginService Login() ===> " + err.Message + "\n" + err.StackTrace, true);
            }
        }

        public void OnAuthCompleted(GoogleSignInResult result)
        {
            var account = result?.SignInAccount;
            if (result != null && result.IsSuccess && account != null)
            {
                var user = new CommonUser()
                {
                    AccessToken = account.IdToken,
                    Media = "google",
                    Email = account.Email,
                    UserID = account.Id,
                    FamilyName = account.FamilyName,
                    Profile = new GoogleProfile() { Email = account.Email, FamilyName = account.FamilyName }
                };
                _onLoginCompleted?.Invoke(user, string.Empty);
            }
            else
            {
                _onLoginCompleted?.Invoke(null, "Failed to login!");
            }
        }
    }
}
