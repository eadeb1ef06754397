/*
 * Signs in with a Twitter account and reports the user, or an error message, to the callback.
 */
using System;
using BelreNo.Socials;

namespace BelreNo.SocialLogin
{
    public interface ITwitterLogin
    {
        void Login(Action<CommonUser, string> onLoginComplete);
    }
}
