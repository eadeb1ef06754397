/*
 * Signs in with a Google account and reports the user, or an error message, to the callback.
 */
using System;
using BelreNo.Socials;

namespace BelreNo
{
    public interface IGoogleSignin
    {
        void Login(Action<CommonUser, string> onLoginComplete);
    }
}
