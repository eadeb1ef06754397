/*
 * Signs in with a Google account; onSuccess gets the token and the token secret, onError is called
 * when the sign-in fails or is cancelled.
 */
using System;

namespace BelreNo.Utils.Interfaces
{
    public interface IGoogleAuth
    {
        void Login(Action<string, string> onSuccess, Action onError);
    }
}
