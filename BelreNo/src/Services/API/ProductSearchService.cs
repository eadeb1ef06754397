/*
 * Builds GET requests to the search API and turns their JSON bodies into typed ApiResponse objects
 * for suggestions, recommendations, autocomplete and filtered product searches. Each public method
 * follows the same path: it reads user settings from AppPreferences, appends them as query
 * parameters to a relative path, and sends the request through one shared static HttpClient. On a
 * success status it deserializes the body, then writes a log entry and returns; an autocomplete
 * cache hit returns before any request or log. Exceptions from the request and deserialization are
 * caught and logged, leaving the freshly constructed ApiResponse as the result. GetSecretKey
 * escapes the secret key once, and MaskSecretKey later removes that same escaped text from logged
 * URLs.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using BelreNo.Models.Product;
using BelreNo.Services.API.Response;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BelreNo.Services.API {
    /// <summary>
    /// Holds only static members, so every caller shares the same client, default headers and page
    /// size.
    /// </summary>
    public class ProductSearchService {
        /// <summary>
        /// Sent as the size query parameter by the suggestion, autocomplete and search requests, so
        /// each call asks for at most 20 entries.
        /// </summary>
        private const int Size = 20;

        /// <summary>
        /// Created once by the static constructor and reused by every request; request paths are
        /// relative and resolve against its BaseAddress.
        /// </summary>
        private static readonly HttpClient Client;

        /// <summary>
        /// Runs once before the first use of the class, so the headers set here go on every request
        /// without being set per call.
        /// </summary>
        static ProductSearchService() {
            Client = new HttpClient {
                BaseAddress = new Uri(AppConstant.SEARCH_API_ENDPOINT),
                Timeout = AppConstant.API_TIMEOUT
            };
            // Tells the server the client expects JSON, which is the only format the methods below
            // try to deserialize.
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // Reports the installed app version through Xamarin.Essentials, read once when the
            // client is built.
            Client.DefaultRequestHeaders.Add("app-version", VersionTracking.CurrentVersion);
            Client.DefaultRequestHeaders.Add("Authorization", "Basic {BASIC_AUTH_CREDENTIALS}");
        }

        /// <summary>
        /// Returns the stored secret key escaped for use in a query string, or an empty string when
        /// none is stored, so the URL then carries "secretKey=" with no value.
        /// </summary>
        private static async Task<string>
        GetSecretKey() {
            string key = await BelreNo.Utils.AppPreferences.GetSecretKey();
            // The escaped form returned here is the exact text placed in the URL, which is why
            // MaskSecretKey can find and replace it later.
            return StringHelper.IsEmpty(key) ? "" : Uri.EscapeDataString(key);
        }

        /// <summary>
        /// Escapes free text for a query value, for example "red shoes" becomes "red%20shoes"; null
        /// or empty input yields an empty string, so the parameter is still sent with no value.
        /// </summary>
        private static string
        GenerateEncodedString(string text) {
            if(!StringHelper.IsEmpty(text)) {
                return Uri.EscapeDataString(text);
            }

            return("");
        }

        /// <summary>
        /// Hides the secret key before a URL is logged by replacing every occurrence of it with
        /// "***".
        /// </summary>
        private static string
        MaskSecretKey(string url, string secretKey) {
            // Needed because string.Replace throws when asked to replace an empty string, and an
            // absent key comes back from GetSecretKey as empty.
            if(string.IsNullOrEmpty(secretKey)) {
                return url;
            }

            // For example "...secretKey=ab%2Bc&..." with key "ab%2Bc" becomes
            // "...secretKey=***&...".
            return url.Replace(secretKey, "***");
        }

        /// <summary>
        /// Fetches search suggestions for the current subscriber, language and page size.
        /// </summary>
        public static async Task<ApiResponse<SearchSuggestion>>
        SearchSuggestion(CancellationTokenSource cancellationTokenSource = null) {
            // A fresh source is never cancelled, so without a caller-supplied one the request ends
            // only on completion, failure or the client timeout.
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }

            string msisdn = AppPreferences.GetMsisdn();
            // Awaited outside the try block, so a failure while reading preferences reaches the
            // caller instead of being logged here.
            string secret_key = await GetSecretKey();
            string converted_subscriberType = GenerateEncodedString(AppPreferences.GetSubscriberType());
            string converted_callPlan = GenerateEncodedString(AppPreferences.GetCallPlan());
            string url = string.Format("consolidator/suggestion?msisdn={0}&secretKey={1}&subscriberType={2}&callPlan={3}&language={4}&size={5}",
                msisdn,
                secret_key,
                converted_subscriberType,
                converted_callPlan,
                (int)AppPreferences.GetLanguage(),
                 Size);
            // Stays the returned value whenever the status is not successful or an exception is
            // thrown, so callers get an empty response object rather than an exception.
            ApiResponse<SearchSuggestion> result = new ApiResponse<SearchSuggestion>();
            string content = null;
            try {
                // ResponseHeadersRead lets GetAsync return once headers arrive; the body is read
                // inside the using block while the response is still open, and disposing it
                // afterwards releases the connection.
                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    content = responseBody;
                    // Replaces the default result only after the whole body is read and parsed; a
                    // JSON error leaves the default in place and lands in the general catch.
                    result = JsonConvert.DeserializeObject<ApiResponse<SearchSuggestion>>(content);
                }
                }
            } catch(OperationCanceledException exe) {
                // Cancellation, including an HttpClient timeout surfacing as a task cancellation,
                // is logged and swallowed like any other error rather than rethrown.
                Logger.SendExecption(exe, "SearchSuggestion");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "SearchSuggestion");
            }
            // Content is still null when no successful body was read, and concatenating null adds
            // nothing, so the entry ends with "Response : " alone.
            var log = "Method : SearchSuggestion\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, MaskSecretKey(url, secret_key)) + "Response : " + content;
            Logger.Send(log);

            return result;
        }

        /// <summary>
        /// Fetches products the subscriber may be interested in, using the same query parameters as
        /// the suggestion request without a size.
        /// </summary>
        public static async Task<ApiResponse<List<ProductInfo>>>
        GetSuggestionInterestedProducts(CancellationTokenSource cancellationTokenSource = null) {
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }

            string msisdn = AppPreferences.GetMsisdn();
            string secret_key = await GetSecretKey();
            string converted_subscriberType = GenerateEncodedString(AppPreferences.GetSubscriberType());
            string converted_callPlan = GenerateEncodedString(AppPreferences.GetCallPlan());
            string url = string.Format("consolidator/suggestion-interested-product/reload?msisdn={0}&secretKey={1}&subscriberType={2}&callPlan={3}&language={4}&",
                msisdn,
                secret_key,
                converted_subscriberType,
                converted_callPlan,
                (int)AppPreferences.GetLanguage());
            // Returned unchanged when the request fails or the status is not successful.
            ApiResponse<List<ProductInfo>> result = new ApiResponse<List<ProductInfo>>();
            string content = null;
            try {
                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    content = responseBody;
                    result = JsonConvert.DeserializeObject<ApiResponse<List<ProductInfo>>>(content);
                }
                }
            } catch(OperationCanceledException exe) {
                Logger.SendExecption(exe, "SearchSuggestion");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "SearchSuggestion");
            }
            var log = "Method : SearchSuggestion\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, MaskSecretKey(url, secret_key)) + "Response : " + content;
            Logger.Send(log);

            return result;
        }

        /// <summary>
        /// Fetches other recommended products for the current subscriber, built and handled the
        /// same way as the interested-products request.
        /// </summary>
        public static async Task<ApiResponse<List<ProductInfo>>>
        GetProductRecommendation(CancellationTokenSource cancellationTokenSource = null) {
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }

            string msisdn = AppPreferences.GetMsisdn();
            string secret_key = await GetSecretKey();
            string converted_subscriberType = GenerateEncodedString(AppPreferences.GetSubscriberType());
            string converted_callPlan = GenerateEncodedString(AppPreferences.GetCallPlan());
            string url = string.Format("consolidator/search-results/other-recommendation?msisdn={0}&secretKey={1}&subscriberType={2}&callPlan={3}&language={4}&",
                msisdn,
                secret_key,
                converted_subscriberType,
                converted_callPlan,
                (int)AppPreferences.GetLanguage());
            ApiResponse<List<ProductInfo>> result = new ApiResponse<List<ProductInfo>>();
            string content = null;
            try {
                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    content = responseBody;
                    result = JsonConvert.DeserializeObject<ApiResponse<List<ProductInfo>>>(content);
                }
                }
            } catch(OperationCanceledException exe) {
                Logger.SendExecption(exe, "SearchSuggestion");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "SearchSuggestion");
            }
            // The logged URL passes through MaskSecretKey, so the escaped secret key never appears
            // in the entry.
            var log = "Method : SearchSuggestion\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, MaskSecretKey(url, secret_key)) + "Response : " + content;
            Logger.Send(log);

            return result;
        }

        /// <summary>
        /// Fetches autocomplete strings for a keyword; enableCache stores a successful response and
        /// cachePriority returns a stored one without calling the server.
        /// </summary>
        public static async Task<ApiResponse<List<string>>>
        FindAutoComplete(string keyword, CancellationTokenSource cancellationTokenSource = null, bool enableCache = false, bool cachePriority = false) {
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }

            // This URL carries no secret key, which is why it is logged below without masking; the
            // full URL also serves as the cache key, so keyword, msisdn, language and size
            // together identify an entry.
            string url = string.Format("consolidator/auto-complete?keyword={0}&msisdn={1}&language={2}&size={3}",
                GenerateEncodedString(keyword),
                BelreNo.Utils.AppPreferences.GetMsisdn(),
                (int)AppPreferences.GetLanguage(),
                Size);
            ApiResponse<List<string>> result = new ApiResponse<List<string>>();
            string content = null;
            // A cache hit returns straight away, so nothing is requested or logged for that call;
            // the cache is consulted only when cachePriority is true.
            if(cachePriority && CacheProvider.TryLoad(url, out result)) return result;
            try {
                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    content =  await response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ApiResponse<List<string>>>(content);
                    // Only a successfully fetched and parsed response is saved, under the same URL
                    // key that TryLoad reads.
                    if(enableCache)
                        CacheProvider.Save(result, url);
                }
                }
            } catch(OperationCanceledException exe) {
                Logger.SendExecption(exe, "FindAutoComplete");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "FindAutoComplete");
            }
            var log = "Method : FindAutoComplete\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, url) + "Response : " + content;
            Logger.Send(log);

            return result;
        }

        /// <summary>
        /// Runs a filtered home-page search and returns results grouped by subcategory, with
        /// optional sort, price range and tags added to the query.
        /// </summary>
        public static async Task<ApiResponse<SearchResponse<List<SearchSubcategory>>>>
        SearchHomeProducts(string keyword,
                                int page,
                                long? minPrice = null,
                                long? maxPrice = null,
                                string tags = null,
                                Utils.Enums.SortType sortType = Utils.Enums.SortType.None,
                                CancellationTokenSource cancellationTokenSource = null) {
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }


            // Escaped so spaces and symbols in the keyword do not break the query string; an empty
            // keyword is sent as "keyword=".
            var converted_keyword = GenerateEncodedString(keyword);
            var keywordField = string.Format("size={0}&", Size);
            string msisdn = AppPreferences.GetMsisdn();
            string secret_key = await GetSecretKey();
            // The base query always carries keyword, size, msisdn, secretKey, subscriberType,
            // callPlan and language in that order, and the optional filters below are appended
            // after it with a leading "&".
            var url = "consolidator/search-results/home/filtered" +
                "?keyword=" + converted_keyword + '&' +
                keywordField +
                "msisdn=" + msisdn + '&' +
                "secretKey=" + secret_key + '&' +
                "subscriberType=" + GenerateEncodedString(AppPreferences.GetSubscriberType()) + '&' +
                "callPlan=" + GenerateEncodedString(AppPreferences.GetCallPlan()) + '&' +
                string.Format("language={0}", (int)AppPreferences.GetLanguage());

            // At most one sort parameter is added; SortType.None and any value not listed leave
            // the URL unsorted.
            switch(sortType) {
                case Utils.Enums.SortType.AscName:
                    url += "&sortName=ASC";
                    break;
                case Utils.Enums.SortType.DescName:
                    url += "&sortName=DESC";
                    break;
                case Utils.Enums.SortType.AscPrice:
                    url += "&sortPrice=ASC";
                    break;
                case Utils.Enums.SortType.DescPrice:
                    url += "&sortPrice=DESC";
                    break;
                case Utils.Enums.SortType.Popular:
                    url += "&sortPopular=1";
                    break;
                case Utils.Enums.SortType.Newest:
                    url += "&sortNewest=1";
                    break;
            }

            // Only a positive bound is sent, so null, zero or negative means no limit; for example
            // minPrice 0 and maxPrice 500000 add only "&priceMax=500000".
            if(minPrice != null && minPrice > 0) {
                url += string.Format("&priceMin={0}", minPrice);
            }

            if(maxPrice != null && maxPrice > 0) {
                url += string.Format("&priceMax={0}", maxPrice);
            }

            // Tags are appended as given, without escaping, so the caller supplies text that is
            // already valid in a query string.
            if(!StringHelper.IsEmpty(tags)) {
                url = url + "&tags=" + tags;
            }

            // Returned as is if the search fails, is cancelled or gets a non-success status.
            ApiResponse<SearchResponse<List<SearchSubcategory>>> result = new ApiResponse<SearchResponse<List<SearchSubcategory>>>();
            string content = null;
            try {

                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    content = responseBody;
                    result = JsonConvert.DeserializeObject<ApiResponse<SearchResponse<List<SearchSubcategory>>>>(content);
                }
                }
            } catch(OperationCanceledException exe) {
                Logger.SendExecption(exe, "SearchHomeProducts");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "SearchHomeProducts");
            }
            var log = "Method : SearchHomeProducts\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, MaskSecretKey(url, secret_key)) + "Response : " + content;
            Logger.Send(log);

            return result;
        }

        /// <summary>
        /// Runs a filtered search within one subcategory and returns a page of products; unlike the
        /// home search, it also sends the page number.
        /// </summary>
        public static async Task<ApiResponse<SearchResponse<List<ProductInfo>>>>
        SearchProductsBySubcategoryId(long subcategoryId,
                                        string keyword,
                                        int page,
                                        long? minPrice = null,
                                        long? maxPrice = null,
                                        string tags = null,
                                        Utils.Enums.SortType sortType = Utils.Enums.SortType.None,
                                        CancellationTokenSource cancellationTokenSource = null) {
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }

            // Placed first in the query, so the URL starts "filtered?subMenuCategoryId=" followed
            // by the id.
            var converted_subcategoryId = string.Format("subMenuCategoryId={0}&", subcategoryId);
            var converted_keyword = GenerateEncodedString(keyword);
            var keywordField = string.Format("size={0}&", Size);
            var pageField = string.Format("page={0}&", page);
            string msisdn = AppPreferences.GetMsisdn();
            string secret_key = await GetSecretKey();
            // For example subcategoryId 12, keyword "tv" and page 2 give
            // "consolidator/search-results/filtered?subMenuCategoryId=12&keyword=tv&size=20&page=2&msisdn=..."
            // followed by the remaining subscriber parameters.
            var url = "consolidator/search-results/filtered" +
                "?" + converted_subcategoryId +
                "keyword=" + converted_keyword + '&' +
                keywordField +
                pageField +
                "msisdn=" + msisdn + '&' +
                "secretKey=" + secret_key + '&' +
                "subscriberType=" + GenerateEncodedString(AppPreferences.GetSubscriberType()) + '&' +
                "callPlan=" + GenerateEncodedString(AppPreferences.GetCallPlan()) + '&' +
                string.Format("language={0}", (int)AppPreferences.GetLanguage());

            switch(sortType) {
                case Utils.Enums.SortType.AscName:
                    url += "&sortName=ASC";
                    break;
                case Utils.Enums.SortType.DescName:
                    url += "&sortName=DESC";
                    break;
                case Utils.Enums.SortType.AscPrice:
                    url += "&sortPrice=ASC";
                    break;
                case Utils.Enums.SortType.DescPrice:
                    url += "&sortPrice=DESC";
                    break;
                case Utils.Enums.SortType.Popular:
                    url += "&sortPopular=1";
                    break;
                case Utils.Enums.SortType.Newest:
                    url += "&sortNewest=1";
                    break;
            }

            // Same rule as the other searches: only positive price bounds reach the server.
            if(minPrice != null && minPrice > 0) {
                url += string.Format("&priceMin={0}", minPrice);
            }

            if(maxPrice != null && maxPrice > 0) {
                url += string.Format("&priceMax={0}", maxPrice);
            }

            if(!StringHelper.IsEmpty(tags)) {
                url = url + "&tags=" + tags;
            }

            // Stays the result when the call fails, so callers see an empty response instead of an
            // exception.
            ApiResponse<SearchResponse<List<ProductInfo>>> result = new ApiResponse<SearchResponse<List<ProductInfo>>>();
            string content = null;
            try {

                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    content = responseBody;
                    result = JsonConvert.DeserializeObject<ApiResponse<SearchResponse<List<ProductInfo>>>>(content);
                }
                }
            } catch(OperationCanceledException exe) {
                Logger.SendExecption(exe, "SearchProductsBySubcategoryId");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "SearchProductsBySubcategoryId");
            }
            var log = "Method : SearchProductsBySubcategoryId\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, MaskSecretKey(url, secret_key)) + "Response : " + content;
            Logger.Send(log);

            return result;
        }

        /// <summary>
        /// Runs the same filtered search as the subcategory version but scopes it to a whole
        /// category, sharing the same endpoint and filters.
        /// </summary>
        public static async Task<ApiResponse<SearchResponse<List<ProductInfo>>>>
        SearchProductsByCategoryId(long categoryId,
                                        string keyword,
                                        int page,
                                        long? minPrice = null,
                                        long? maxPrice = null,
                                        string tags = null,
                                        Utils.Enums.SortType sortType = Utils.Enums.SortType.None,
                                        CancellationTokenSource cancellationTokenSource = null) {
            if(cancellationTokenSource == null) {
                cancellationTokenSource = new CancellationTokenSource();
            }

            // The only difference from the subcategory search is this parameter name,
            // menuCategoryId, which selects the wider scope on the shared endpoint.
            var converted_categoryId = string.Format("menuCategoryId={0}&", categoryId);
            var converted_keyword = GenerateEncodedString(keyword);
            var keywordField = string.Format("size={0}&", Size);
            var pageField = string.Format("page={0}&", page);
            string msisdn = AppPreferences.GetMsisdn();
            string secret_key = await GetSecretKey();
            var url = "consolidator/search-results/filtered" +
                "?" + converted_categoryId +
                "keyword=" + converted_keyword + '&' +
                keywordField +
                pageField +
                "msisdn=" + msisdn + '&' +
                "secretKey=" + secret_key + '&' +
                "subscriberType=" + GenerateEncodedString(AppPreferences.GetSubscriberType()) + '&' +
                "callPlan=" + GenerateEncodedString(AppPreferences.GetCallPlan()) + '&' +
                string.Format("language={0}", (int)AppPreferences.GetLanguage());

            // Uses the same sort mapping as the other search methods, so a new SortType value
            // needs a matching case in all three switches.
            switch(sortType) {
                case Utils.Enums.SortType.AscName:
                    url += "&sortName=ASC";
                    break;
                case Utils.Enums.SortType.DescName:
                    url += "&sortName=DESC";
                    break;
                case Utils.Enums.SortType.AscPrice:
                    url += "&sortPrice=ASC";
                    break;
                case Utils.Enums.SortType.DescPrice:
                    url += "&sortPrice=DESC";
                    break;
                case Utils.Enums.SortType.Popular:
                    url += "&sortPopular=1";
                    break;
                case Utils.Enums.SortType.Newest:
                    url += "&sortNewest=1";
                    break;
            }

            if(minPrice != null && minPrice > 0) {
                url += string.Format("&priceMin={0}", minPrice);
            }

            if(maxPrice != null && maxPrice > 0) {
                url += string.Format("&priceMax={0}", maxPrice);
            }

            // Appended without escaping, as in the other searches.
            if(!StringHelper.IsEmpty(tags)) {
                url = url + "&tags=" + tags;
            }

            ApiResponse<SearchResponse<List<ProductInfo>>> result = new ApiResponse<SearchResponse<List<ProductInfo>>>();
            string content = null;
            try {

                using(HttpResponseMessage response = await Client.GetAsync(url,
                                                                    HttpCompletionOption.ResponseHeadersRead,
                                                                    cancellationTokenSource.Token)) {

                if(response.IsSuccessStatusCode) {
                    var responseBody = await response.Content.ReadAsStringAsync();
                    content = responseBody;
                    result = JsonConvert.DeserializeObject<ApiResponse<SearchResponse<List<ProductInfo>>>>(content);
                }
                }
            } catch(OperationCanceledException exe) {
                Logger.SendExecption(exe, "SearchProductsByCategoryId");
            } catch(Exception exe) {
                Logger.SendExecption(exe, "SearchProductsByCategoryId");
            }
            // Logs the masked URL and the raw body for each attempt, including failed ones where
            // the body part is empty.
            var log = "Method : SearchProductsByCategoryId\n" + string.Format("Url : {0}{1}\n", Client.BaseAddress, MaskSecretKey(url, secret_key)) + "Response : " + content;
            Logger.Send(log);

            // Returns either the parsed server response or the default object built before the
            // request.
            return result;
        }
    }
}
