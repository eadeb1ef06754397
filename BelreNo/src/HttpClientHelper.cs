/*
 * Fetches the body of a server URL as text, through the app's HTTP core.
 */
using System.Threading.Tasks;

namespace BelreNo
{
    public static class HttpClientHelper
    {
        public static Task<string> getDataFromServer(string url)
        {
            return APIService.GET_Stringtype<string>(url, false);
        }
    }
}
