/*
 * Forces TLS 1.2 for ServicePointManager connections and installs a process-wide certificate
 * check. For the one host compared by name, the platform's normal chain validation result is used.
 * Every other host is accepted only when the server certificate's public key string equals
 * PUBLIC_KEY, whatever chain errors were reported.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace BelreNo.Utils
{
    public static class ServicePointConfiguration
    {
        private static string PUBLIC_KEY = "5tgwC3jCdJzT2fMKn5zx9G6SIUgN7BI7DUsI6osUQ3A22=";

        public static void Initialize()
        {
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = OnValidateCertificate;
        }

        private static bool OnValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if ((sender as HttpWebRequest).Host.Equals("api.twitter.com"))
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            }

            // With no certificate, publicKeyString is null and the comparison returns false.
            var publicKeyString = certificate?.GetPublicKeyString();
            return PUBLIC_KEY == publicKeyString;
        }
    }
}
