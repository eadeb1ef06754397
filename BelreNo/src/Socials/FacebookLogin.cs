/*
 * Data types for social sign-in results. The event-args class takes its token, email and
 * permissions only through its constructor and exposes them read-only. The login and Google user
 * classes are freely settable holders.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace BelreNo.Socials
{
    #region facebook Event Args
    public class FacebookAccessTokenEventArgs : EventArgs
    {
        public string Token { get; private set; }
        public string Email { get; private set; }
        /// <summary>
        /// Holds the caller's reference, so any later change to that collection shows through here.
        /// </summary>
        public IEnumerable<string> Permissions { get; private set; }
        public FacebookAccessTokenEventArgs(string token, string email, IEnumerable<string> permissions)
        {
            Token = token;
            Email = email;
            Permissions = permissions;
        }
    }
    #endregion

    public class FacebookLogin
    {
        public string AccessToken { set; get; }

        public string Email { set; get; }

        public string Id { set; get; }

        public string Name { set; get; }
    }

    public class GoogleUser
    {
        public string AccessToken { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Unlike the other fields, the picture is held as a Uri rather than a string.
        /// </summary>
        public Uri Picture { get; set; }
    }
}
