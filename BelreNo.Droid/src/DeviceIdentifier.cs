/*
 * Reads device and network identifiers from the Android telephony service, secure settings, DNS
 * and the package manager. Each getter wraps its lookup in try/catch and returns an empty string
 * on any exception, such as a missing permission or a null service. A getter can still return null
 * when the underlying API itself returns null. The activity is captured from Forms.Context when
 * the object is built, while the telephony and package managers are fetched again through it on
 * every access.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Widget;
using System;
using System.Linq;
using System.Net;
using System.Text;
using Xamarin.Forms;
using Activity = Android.App.Activity;
using Application = Android.App.Application;
using Exception = System.Exception;
using ICrypto = BelreNo.ICryptography;

[assembly: Dependency(typeof(BelreNo.Droid.DeviceIdentifier))]
namespace BelreNo.Droid
{
    public class DeviceIdentifier : IDeviceIdentifier
    {
        #region Private Fields
        /// <summary>
        /// Captured once. If Forms.Context is not an Activity, this is null and every getter that
        /// uses it falls into its catch and returns empty.
        /// </summary>
        Activity activity = Forms.Context as Activity;

        TelephonyManager telephonyManager => activity.ApplicationContext.GetSystemService(Context.TelephonyService) as TelephonyManager;
        PackageManager packageManager => activity.ApplicationContext.PackageManager;
        #endregion

        #region Methods

        /// <summary>
        /// Gets the name of the network operator.
        /// </summary>
        /// <returns></returns>
        public string GetNetworkOperatorName()
        {
            try
            {
                return telephonyManager.NetworkOperatorName;
            }catch(Exception ex)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the unique device I.M.E.I. (International Mobile Equipment Identity)
        /// </summary>
        /// <returns>Unique IMEI string</returns>
        public string GetIMEI()
        {
            try
            {
                // On SDK levels above P, the result is the word "Android" followed by the SDK enum
                // name and the release string in parentheses, not a hardware identifier.
                if (Build.VERSION.SdkInt > BuildVersionCodes.P)
                {
                    return $"Android { Build.VERSION.SdkInt }({Build.VERSION.Release})";
                }
                // DeviceId is read only on P and lower.
                return telephonyManager.DeviceId;
            }catch(Exception ex)
            {
                return string.Empty;
            }           
        }

        /// <summary>
        /// This value is only available in GSM networks.
        /// </summary>
        /// <returns></returns>
        public string GetMSISDN()
        {
            try
            {
                // Returns the telephony value as is; only exceptions are turned into an empty
                // string.
                return telephonyManager.Line1Number;
            }catch(Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This value is only available in GSM networks.
        /// </summary>
        /// <returns></returns>
        public string GetIMSI()
        {
            try
            {
                return telephonyManager.SubscriberId;
            }catch(Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the unique device I.D.
        /// </summary>
        /// <returns>Unique identifier string</returns>
        public string GetIndentifier()
        {
            try
            {
                // Uses Forms.Context directly rather than the cached activity.
                return Settings.Secure.GetString(Forms.Context.ContentResolver, Settings.Secure.AndroidId);
            }catch(Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the device's IP Address.
        /// </summary>
        /// <returns></returns>
        public string GetIpAddress()
        {
            try
            {
                // Resolves the device's own host name and takes the first IPv4 address. It returns
                // null, not an empty string, when there is no IPv4 address.
                var host = Dns.GetHostEntry(Dns.GetHostName());
                var address = host.AddressList.FirstOrDefault(c => c.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                return address?.ToString();
            }catch(Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            try
            {
                // Looks up the app's own package with flags 0 and returns its version name.
                var appName = activity.ApplicationContext.PackageName;
                var info = packageManager.GetPackageInfo(appName, 0);
                return info.VersionName;
            }catch(Exception ex)
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
