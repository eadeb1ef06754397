/*
 * Gives platform sign-in code a shared base: a subclass implements Login and, as results arrive,
 * calls the protected On helpers, which raise the matching event for every subscriber. The token
 * with e-mail, the token alone and errors each travel on their own event.
 */
using System;
using System.Collections.Generic;

namespace BelreNo.Socials
{
    public abstract class FacebookLoginService
    {
        /// <summary>
        /// One list shared by all subclasses, naming the profile and e-mail scopes.
        /// </summary>
        protected static readonly string[] Permissions = { "public_profile", "email" };

        public abstract void Login(Action<CommonUser, string> OnLoginComplete);

        public event EventHandler<FacebookAccessTokenEventArgs> ReceivedAccessTokenAndEmail;
        public event EventHandler<FacebookErrorEventArgs> Error;
        public event EventHandler<string> ReceivedAccessToken; 

        protected void OnReceivedAccessTokenAndEmail(string token, string email,IEnumerable<string> permissions)
            => ReceivedAccessTokenAndEmail?.Invoke(this, new FacebookAccessTokenEventArgs(token,email,permissions));
        protected void OnReceivedAccessToken(string token) => ReceivedAccessToken?.Invoke(this, token);

        protected void OnError(string message) => Error?.Invoke(this, new FacebookErrorEventArgs(message));
    }

    public class FacebookErrorEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public FacebookErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}
