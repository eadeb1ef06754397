/*
 * The base of the older services (AccountService, ProductService, BillService... in BelreNo): static
 * calls in the forms they use, sent through the app's one HTTP core (Services.API.ApiService) below
 * Constant.API_ENDPOINT. useAuth keeps a successful answer in the cache and cachePriority answers
 * from the cache first. SetTimeOut holds for the calls after it; CancelAll drops the calls still
 * running, which then give null. A 401 answer while a user is logged in opens the expired-session
 * popup, whose OK logs out.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BelreNo.Services.API;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo
{
    public class APIService
    {
        static TimeSpan timeout = TimeSpan.FromSeconds(Constant.API_TIMEOUT);
        static CancellationTokenSource running = new CancellationTokenSource();

        public static string CallPlan => App.Identity?.CallPlan;

        public static void CancelAll()
        {
            running.Cancel();
            running = new CancellationTokenSource();
        }

        public static void SetTimeOut(int seconds)
        {
            timeout = TimeSpan.FromSeconds(seconds);
        }

        public static Task<T> POST<T>(string url, object data = null, bool useAuth = false, bool cachePriority = false)
        {
            return Send<T>(HttpMethod.Post, url, ApiService.Json(data), useAuth, cachePriority);
        }

        public static Task<T> GET<T>(string url, bool useAuth = false, bool cachePriority = false)
        {
            return Send<T>(HttpMethod.Get, url, null, useAuth, cachePriority);
        }

        public static Task<T> POST_HTTP<T>(string url, object data)
        {
            return POST<T>(url, data);
        }

        public static Task<T> POST_IMAGE<T>(string url, string fileName, MediaFile file)
        {
            return Send<T>(HttpMethod.Post, url, Image(file.GetStream(), fileName), false, false);
        }

        public static Task<T> POST_IMAGE<T>(string url, string fileName)
        {
            return Send<T>(HttpMethod.Post, url, Image(File.OpenRead(fileName), fileName), false, false);
        }

        public static Task<string> GET_Stringtype<T>(string url, bool useAuth)
        {
            return Send<string>(HttpMethod.Get, url, null, useAuth, false);
        }

        static HttpContent Image(Stream stream, string fileName)
        {
            return new MultipartFormDataContent { { new StreamContent(stream), "file", Path.GetFileName(fileName) } };
        }

        static Task<T> Send<T>(HttpMethod method, string url, HttpContent content, bool useAuth, bool cachePriority)
        {
            return ApiService.Send<T>(method, ApiService.Resolve(url, Constant.API_ENDPOINT), content, timeout, running.Token,
                useAuth, cachePriority, unauthorized: SessionExpired);
        }

        static void SessionExpired()
        {
            if (App.Identity?.IsAuthenticated != true)
                return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!PopupNavigation.PopupStack.Any(c => c is TokenExpiredPopup))
                    await Application.Current.MainPage.showExpiredDialog();
            });
        }
    }
}
