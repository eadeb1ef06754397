/*
 * The client the call/SMS history page uploads the device's logs with: PostAsyncStringByJson sends
 * a JSON text through the app's HTTP core and gives the answer's text (null when the call fails);
 * Client is a plain HttpClient for the page's server-time check.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelreNo.Services.API;

namespace BelreNo.VNM_View
{
    public class ArkHttpClient : IDisposable
    {
        public static HttpClient Client { get; } = new HttpClient();

        public Task<string> PostAsyncStringByJson(string uri, string json)
        {
            return ApiService.Send<string>(HttpMethod.Post, ApiService.Resolve(uri, Constant.API_ENDPOINT),
                new StringContent(json ?? "", Encoding.UTF8, "application/json"), TimeSpan.FromSeconds(Constant.API_TIMEOUT), CancellationToken.None);
        }

        public void Dispose()
        {
        }
    }
}
