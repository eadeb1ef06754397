/*
 * Creates pages by name through reflection and keeps one instance per key for the life of the
 * process. Get checks the cache first. On a miss it resolves the type BelreNo.<key> and builds it
 * with its parameterless constructor, optionally wrapping it in BaseNavigationPage. Remove and
 * RemoveAll drop entries so the next Get builds a fresh instance.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo
{
    public static class PageService
    {
        /// <summary>
        /// Each value is a class name in the BelreNo namespace and serves as both the cache key and
        /// the type name for Get.
        /// </summary>
        public static class Key
        {
            public const string PROFILE = "ProfilePage";
            public const string NOTIFICATION = "NotificationPage";
            public const string SETTING = "SettingPage";
            public const string CONTACT = "ContactPage";
            public const string WelratraAccount = "WelratraAccountPage";
            public const string HOME = "HomePage";
            public const string MUSIKKU = "MusikkuPage";
            public const string STORELIST = "StoreListWebView";
            public const string TRIPRODUCT = "ZenvezaProductPage";
            public const string GAMEPRODUCT = "GamePage";
            public const string MUSICPRODUCT = "MusicPage";
            public const string MOVIEPRODUCT = "MoviePage";
            public const string NCOPRODUCT = "NCOPage";
            public const string SelviRioProduct = "SelviRioProductPage";

        }

        static Dictionary<string, Page> CachedPages = new Dictionary<string, Page>();

        static void Add(string key, Page page)
        {
            CachedPages.Add(key, page);
        }

        public static Page Get(string key, bool withNavigation = false)
        {
            Page page;
            if (!CachedPages.TryGetValue(key, out page))
            {
                try
                {
                    // For example, key HomePage resolves BelreNo.HomePage; for an unknown name the
                    // creation throws, the error is logged and null is returned without caching.
                    var type = Type.GetType("BelreNo." + key);
                    // The cache stores the wrapper under the plain key, so a later call for that
                    // key without the flag still returns the wrapper.
                    if (withNavigation)
                    {
                        var actualPage = Activator.CreateInstance(type) as Page;
                        page = new BaseNavigationPage(actualPage) { Icon = actualPage.Icon };
                    }
                    else
                    {
                        page = Activator.CreateInstance(type) as Page;
                    }
                    CachedPages.Add(key, page);
                }
                catch (Exception e)
                {
                    DebugHelper.WriteLineError(e, false);
                }
            }
            return page;
        }

        public static TPage Get<TPage>(string key, bool withNavigation = false) where TPage : Page
        {
            return Get(key, withNavigation) as TPage;
        }

        public static void RemoveAll()
        {
            CachedPages.Clear();
        }
        public static void Remove(string key)
        {
            CachedPages.Remove(key);
        }
    }
}
