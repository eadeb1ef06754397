/*
 * Signs in with an Apple ID and reports the user, or an error message, to the callback.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Socials;

namespace BelreNo
{
    public interface IAppleLogin
    {
        Task Login(Action<CommonUser, string> onLoginComplete);
    }
}
