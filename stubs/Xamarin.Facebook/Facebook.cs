// Stands in for the Xamarin Facebook SDK bindings (Xamarin.Facebook, .Login, .AppLinks, .Share.*). Sign-in is a plain
// stand-in: LoginManager answers with the account the device stand-in is set to (LoginManager.DeviceAccessToken) or,
// when none is set, with a cancel. Shares are kept in ShareDialog.Shared and printed.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Xamarin.Facebook
{
    public interface ICallbackManager : IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create()
        {
            return new CallbackManager();
        }

        // Results reach the callbacks straight from LoginManager here, so no activity result is for it.
        class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data)
            {
                return false;
            }
        }
    }

    public static class FacebookSdk
    {
        public static string ApplicationId { get; set; }
        public static string ApplicationName { get; set; }
    }

    public class FacebookException : Exception
    {
        public FacebookException(string message) : base(message) { }
    }

    public interface IFacebookCallback : IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public class AccessToken : Java.Lang.Object
    {
        public AccessToken(string token) { Token = token; }
        public string Token { get; }
    }

    public class GraphResponse : Java.Lang.Object { }

    public class GraphRequest : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            void OnCompleted(GraphResponse response);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public sealed class LoginBehavior : Java.Lang.Object
    {
        public static readonly LoginBehavior WebViewOnly = new LoginBehavior();
    }

    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken) { AccessToken = accessToken; }
        public AccessToken AccessToken { get; }
    }

    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();

        // The Facebook account signed in on the device stand-in (its access token), or null: the user cancels.
        public static string DeviceAccessToken { get; set; }

        public static readonly List<string> Logins = new List<string>();

        IFacebookCallback callback;

        // The app's one callback manager gets the login results: the callback registered last answers.
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            this.callback = callback;
        }

        // No session is kept between logins on the stand-in.
        public void LogOut() { }

        public void SetLoginBehavior(LoginBehavior loginBehavior) { }

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            var token = DeviceAccessToken;
            Android.Runtime.DeviceOutput.Record(Logins, token, "facebook-login", token == null ? "cancel" : "ok " + string.Join(",", permissions));
            if (token == null)
                callback?.OnCancel();
            else
                callback?.OnSuccess(new LoginResult(new AccessToken(token)));
        }
    }
}

namespace Xamarin.Facebook.AppLinks
{
    public class AppLinkData : Java.Lang.Object
    {
        public AppLinkData(Android.Net.Uri targetUri) { TargetUri = targetUri; }

        public Android.Net.Uri TargetUri { get; }

        public interface ICompletionHandler : IJavaObject
        {
            void OnDeferredAppLinkDataFetched(AppLinkData appLinkData);
        }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent : Java.Lang.Object
    {
        public Android.Net.Uri ContentUrl { get; protected set; }
    }

    public sealed class ShareLinkContent : ShareContent
    {
        public sealed class Builder : Java.Lang.Object
        {
            Android.Net.Uri contentUrl;

            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                this.contentUrl = contentUrl;
                return this;
            }

            public ShareLinkContent Build()
            {
                return new ShareLinkContent { ContentUrl = contentUrl };
            }
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    using Xamarin.Facebook.Share.Model;

    public class ShareDialog : Java.Lang.Object
    {
        public static readonly List<ShareContent> Shared = new List<ShareContent>();

        public ShareDialog(Activity activity) { }

        public void Show(ShareContent content, Mode mode)
        {
            Android.Runtime.DeviceOutput.Record(Shared, content, "facebook-share", content.ContentUrl?.ToString());
        }

        public sealed class Mode : Java.Lang.Object
        {
            public static readonly Mode Automatic = new Mode();
            public static readonly Mode Web = new Mode();
        }
    }
}
