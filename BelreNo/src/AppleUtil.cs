/*
 * Random values for the Apple sign-in request: the state ties the answer to the request, the
 * nonce ties the returned token to it. Each is 32 random bytes written in URL-safe base64.
 */
using System;
using System.Security.Cryptography;

namespace BelreNo
{
    public static class AppleUtil
    {
        public static string GenerateState()
        {
            return RandomText();
        }

        public static string GenerateNonce()
        {
            return RandomText();
        }

        static string RandomText()
        {
            var bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
