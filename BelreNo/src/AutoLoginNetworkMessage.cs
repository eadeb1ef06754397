/*
 * Holds one string constant, AUTO_LOGIN_TO_NETWORK, for use as a shared message identifier.
 */
using Newtonsoft.Json.Linq;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using Xamarin.Forms;

namespace BelreNo
{
    public class AutoLoginNetworkMessage
    {
        public const string AUTO_LOGIN_TO_NETWORK = "AutoLoginToNetwork";
    }

}
