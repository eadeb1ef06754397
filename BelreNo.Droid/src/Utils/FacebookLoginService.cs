/*
 * Connects Facebook login to the shared BelreNo.Socials.FacebookLoginService. Init must store the
 * activity's callback manager before any instance is built, because the constructor registers a
 * FacebookCallback with LoginManager against that manager. Login logs out any earlier session,
 * stores the completion action and starts a web-view-only login with the base class's Permissions.
 * The SDK then answers through the callback. Success becomes a CommonUser carrying the token and
 * media "facebook", and errors or a cancel go to OnError.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using BelreNo.Socials;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(BelreNo.Droid.Utils.FacebookLoginService))]
namespace BelreNo.Droid.Utils
{
    public class FacebookLoginService : BelreNo.Socials.FacebookLoginService
    {
        /// <summary>
        /// Shared by every instance, and null until Init has run.
        /// </summary>
        static ICallbackManager CallbackManager;

        public static void Init(ICallbackManager manager)
        {
            CallbackManager = manager;
        }

        public FacebookLoginService()
        {
            try
            {
                var callback = new FacebookCallback<LoginResult>();
                callback.Success += (object sender, FacebookCallbackEventArgs<LoginResult> ev) =>
                {
                    var token = ev.Result.AccessToken.Token;
                    // An empty token is reported as a failure with a null user. A valid token
                    // comes with an empty error string.
                    if (!string.IsNullOrEmpty(token))
                    {
                        var user = new CommonUser() { AccessToken = token, Media = "facebook" };
                        _onLoginCompleted?.Invoke(user, string.Empty);
                    }

                    else
                    {
                        _onLoginCompleted?.Invoke(null, "Failed to login!");
                    }
                };
                callback.Error += (object sender, FacebookExceptionEventArgs ev) =>
                {
                    OnError(ev.Exception.Message);
                };
                callback.Cancel += (object sender, System.EventArgs ev) =>
                {
                    OnError("Cancel");
                };

                LoginManager.Instance.RegisterCallback(CallbackManager, callback);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("FacebookLoginService FacebookLoginService() ===> " + err.Message + "\n" + err.StackTrace, true);
            }

        }

        /// <summary>
        /// Login overwrites this on each call, so only the latest caller is notified.
        /// </summary>
        public Action<CommonUser, string> _onLoginCompleted;

        public override void Login(Action<CommonUser, string> onLoginCompleted)
        {
            try
            {
                // Logging out first clears the current session, so the user is always asked to
                // sign in.
                LoginManager.Instance.LogOut();
                _onLoginCompleted = onLoginCompleted;
                // Forms.Context must be the running Activity here. Otherwise the cast throws and
                // the failure is only logged.
                var activity = (Activity)Forms.Context;
                LoginManager.Instance.SetLoginBehavior(LoginBehavior.WebViewOnly);
                LoginManager.Instance.LogInWithReadPermissions(activity, Permissions);
            }
            catch (System.Exception err)
            {
                DebugHelper.WriteLine("FacebookLoginService Login() ===> " + err.Message + "\n" + err.StackTrace, true);
            }

        }
    }
    /// <summary>
    /// Adapts the Java IFacebookCallback to C# events. Each event is raised only when a handler is
    /// subscribed.
    /// </summary>
    public class FacebookCallback<TResult> :
        Java.Lang.Object,
        IFacebookCallback
        where TResult : Java.Lang.Object
    {
        public event EventHandler<FacebookCallbackEventArgs<TResult>> Success;
        public event EventHandler<FacebookExceptionEventArgs> Error;
        public event EventHandler Cancel;

        public void OnSuccess(Java.Lang.Object result)
        {
            if (Success != null)
            {
                // The Java result is converted to TResult with JavaCast before it is handed to
                // subscribers.
                var castedResult = result.JavaCast<TResult>();
                Success(this, new FacebookCallbackEventArgs<TResult>(castedResult));
            }
        }

        public void OnError(FacebookException error)
        {
            if (Error != null)
            {
                Error(this, new FacebookExceptionEventArgs(error));
            }
        }

        public void OnCancel()
        {
            if (Cancel != null)
            {
                Cancel(this, new System.EventArgs());
            }
        }
    }

    public class FacebookCallbackEventArgs<TResult> : System.EventArgs
        where TResult : Java.Lang.Object
    {

        public TResult Result { get; private set; }

        public FacebookCallbackEventArgs(TResult result)
        {
            Result = result;
        }
    }

    public class FacebookExceptionEventArgs : System.EventArgs
    {

        public FacebookException Exception { get; private set; }

        public FacebookExceptionEventArgs(FacebookException exception)
        {
            Exception = exception;
        }
    }
}
