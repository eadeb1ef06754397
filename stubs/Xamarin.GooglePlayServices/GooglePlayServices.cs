// Stands in for the Xamarin Google Play services bindings (Android.Gms.Common, Android.Gms.Auth.Api): Play services'
// availability is the device stand-in's setting; Google sign-in is a plain stand-in that answers with the account the
// device stand-in is set to (GoogleSignInAccount.DeviceAccount) or, when none is set, with a cancel.
using Android.Content;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        // What the device stand-in reports for Play services: a ConnectionResult code.
        public static int DeviceStatus { get; set; } = ConnectionResult.Success;

        public int IsGooglePlayServicesAvailable(Context context)
        {
            return DeviceStatus;
        }

        public bool IsUserResolvableError(int errorCode)
        {
            return errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired || errorCode == ConnectionResult.ServiceDisabled;
        }

        public string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success: return "SUCCESS";
                case ConnectionResult.ServiceMissing: return "SERVICE_MISSING";
                case ConnectionResult.ServiceVersionUpdateRequired: return "SERVICE_VERSION_UPDATE_REQUIRED";
                case ConnectionResult.ServiceDisabled: return "SERVICE_DISABLED";
                default: return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
            }
        }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInAccount : Java.Lang.Object
    {
        public GoogleSignInAccount(string id, string email, string displayName, string idToken, string familyName = null)
        {
            Id = id;
            Email = email;
            DisplayName = displayName;
            IdToken = idToken;
            FamilyName = familyName;
        }

        // The Google account signed in on the device stand-in, or null: the user cancels.
        public static GoogleSignInAccount DeviceAccount { get; set; }

        public string Id { get; }
        public string Email { get; }
        public string DisplayName { get; }
        public string IdToken { get; }
        public string FamilyName { get; }
    }

    public class GoogleSignInOptions : Java.Lang.Object
    {
        public static GoogleSignInOptions DefaultSignIn { get; } = new GoogleSignInOptions();

        public class Builder : Java.Lang.Object
        {
            public Builder(GoogleSignInOptions options) { }

            public Builder RequestEmail() { return this; }
            public GoogleSignInOptions Build() { return new GoogleSignInOptions(); }
        }
    }

    // The intent that starts Google's sign-in activity; its answer is read with Auth.GoogleSignInApi.
    public class GoogleSignInClient : Java.Lang.Object
    {
        public Intent SignInIntent => new Intent("com.google.android.gms.auth.GOOGLE_SIGN_IN");
    }

    public static class GoogleSignIn
    {
        public static GoogleSignInClient GetClient(Android.App.Activity activity, GoogleSignInOptions options)
        {
            return new GoogleSignInClient();
        }
    }

    public class GoogleSignInResult : Java.Lang.Object
    {
        internal GoogleSignInResult(GoogleSignInAccount account) { SignInAccount = account; }

        public bool IsSuccess => SignInAccount != null;
        public GoogleSignInAccount SignInAccount { get; }
    }

    public interface IGoogleSignInApi
    {
        GoogleSignInResult GetSignInResultFromIntent(Intent data);
    }
}

namespace Android.Gms.Auth.Api
{
    using Android.Gms.Auth.Api.SignIn;

    public static class Auth
    {
        public static IGoogleSignInApi GoogleSignInApi { get; } = new SignInApi();

        class SignInApi : IGoogleSignInApi
        {
            public GoogleSignInResult GetSignInResultFromIntent(Intent data)
            {
                var account = GoogleSignInAccount.DeviceAccount;
                Android.Runtime.DeviceOutput.Record(Results, account, "google-sign-in", account == null ? "cancel" : "ok " + account.Email);
                return new GoogleSignInResult(account);
            }
        }

        public static readonly System.Collections.Generic.List<GoogleSignInAccount> Results = new System.Collections.Generic.List<GoogleSignInAccount>();
    }
}
