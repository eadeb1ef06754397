/*
 * The app's one HTTP core, behind both generations of services: those of Services/API derive from
 * ApiService (Get, Post, PostHttp), the older ones in BelreNo from APIService, which sends through
 * Send below. A relative controller path goes below the API endpoint (SetClient's, else
 * AppConstant.API_ENDPOINT for this generation and Constant.API_ENDPOINT for the older one; both
 * follow the endpoint setting that DeveloperPage and the launcher write), and an absolute URL whose
 * path holds /api/v1/ is moved there with the part after /api/v1/. Bodies go out as JSON with the
 * callers' own names, with "Authorization: Bearer" and the token a login stored in the settings.
 * The answer's body is read into T as it comes, also for a non-success status (the server then
 * sends Status false and its Message); a network failure, a timeout, a cancellation or a body that
 * does not fit T gives null. enableCache keeps a successful answer in CacheProvider, cachePriority
 * answers from there first.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelreNo.Helpers;
using BelreNo.Utils;
using Newtonsoft.Json;

namespace BelreNo.Services.API
{
    public class ApiService
    {
        const string ApiPath = "/api/v1/";
        static HttpClient client = new HttpClient(new LoggingHandler(new HttpClientHandler())) { Timeout = Timeout.InfiniteTimeSpan };
        static string endpoint;

        public static void SetClient(string apiEndpoint)
        {
            client = new HttpClient(new LoggingHandler(new HttpClientHandler())) { Timeout = Timeout.InfiniteTimeSpan };
            endpoint = apiEndpoint;
        }

        /// <summary>
        /// useTokenFromCache is named by the callers; the session key travels in their requests, so
        /// it changes nothing here.
        /// </summary>
        public static Task<T> Get<T>(string router, bool enableCache = false, bool cachePriority = false, bool useTokenFromCache = false, string cacheFolder = "Default")
        {
            return Send<T>(HttpMethod.Get, Resolve(router, endpoint ?? AppConstant.API_ENDPOINT), null, AppConstant.API_TIMEOUT, CancellationToken.None, enableCache, cachePriority, cacheFolder);
        }

        public static Task<T> Post<T>(string router, object request, bool enableCache = false, bool cachePriority = false, bool useTokenFromCache = false, string cacheFolder = "Default")
        {
            return Send<T>(HttpMethod.Post, Resolve(router, endpoint ?? AppConstant.API_ENDPOINT), Json(request), AppConstant.API_TIMEOUT, CancellationToken.None, enableCache, cachePriority, cacheFolder);
        }

        public static Task<T> PostHttp<T>(string router, object request)
        {
            return Post<T>(router, request);
        }

        internal static Uri Resolve(string url, string apiEndpoint)
        {
            var api = url.IndexOf(ApiPath, StringComparison.Ordinal);
            if (api >= 0)
                url = url.Substring(api + ApiPath.Length).TrimStart('/');
            else if (Uri.TryCreate(url, UriKind.Absolute, out var absolute) && absolute.Scheme.StartsWith("http"))
                return absolute;
            return new Uri(apiEndpoint.TrimEnd('/') + "/" + url.TrimStart('/'));
        }

        internal static HttpContent Json(object data)
        {
            return data == null ? null : new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        internal static async Task<T> Send<T>(HttpMethod method, Uri uri, HttpContent content, TimeSpan timeout, CancellationToken cancellation,
            bool saveToCache = false, bool cacheFirst = false, string cacheFolder = "Default", Action unauthorized = null)
        {
            try
            {
                var cacheKey = method + " " + uri + (content is StringContent ? " " + await content.ReadAsStringAsync() : "");
                if (cacheFirst && CacheProvider.TryLoad(cacheKey, out T cached, cacheFolder) && cached != null)
                    return cached;

                using (var request = new HttpRequestMessage(method, uri) { Content = content })
                using (var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellation))
                {
                    request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    if (!string.IsNullOrEmpty(Settings.Authorization))
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Authorization);
                    // The second step of the network log-in (GET auto-login) carries the token of the first.
                    if (Settings.AutoLoginApiNumber == "2")
                        request.Headers.Add("AutoLoginToken", Settings.AutoLoginTokenValue);
                    timeoutSource.CancelAfter(timeout);

                    using (var response = await client.SendAsync(request, timeoutSource.Token))
                    {
                        var body = await response.Content.ReadAsStringAsync();
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                            unauthorized?.Invoke();
                        var result = typeof(T) == typeof(string) ? (T)(object)body : JsonConvert.DeserializeObject<T>(body);
                        if (saveToCache && response.IsSuccessStatusCode && result != null)
                            CacheProvider.Save(result, cacheKey, cacheFolder);
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ApiService Send() {method} {uri} ===> {ex.Message}", true);
                return default(T);
            }
        }
    }
}
