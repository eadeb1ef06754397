using System;
using System.Threading;
using Xunit;

namespace BelreNo.Tests
{
    // Jobs 10 (greeting, balance, quotas, points), 11 (product feed and banners), 12 (promotional balances),
    // 13 ("just for you" campaign packages) and 17 (product search) on the home page of a prepaid subscriber.
    public class HomeTests
    {
        [Fact]
        public void HomeShowsBalanceQuotasAndPointsAndTheQuotaIconOpensThePackages()
        {
            using (var app = new AppRun())
            {
                var home = app.Login("628120000001");
                Assert.Contains("Hi, | 628120000001 | (Nguyen Van An)", home);
                Assert.Contains("150,000 VND", home);
                Assert.Contains("1,200", home);
                Open(app, "ic_globe_yellow", "Quota details");
                app.WaitFor("Data 3GB - 30 days | 1.2GB");
            }
        }

        [Fact]
        public void FeedCardAndBannerOpenTheirProducts()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                Open(app, "Data 1GB - 7 days | Buy | 1GB of high-speed internet for 7 days.", "== ProductDetailPage");
                app.Send("back");
                Open(app, "See all", "== ProductBannerPage");
                var detail = Open(app, "Buy | Data 3GB - 30 days", "== ProductDetailPage");
                Assert.Contains("shareable with up to 3 numbers", detail);
            }
        }

        [Fact]
        public void PromotionalBalanceListsEachBalance()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                var promotions = Open(app, "Promotional balance | 20,000 VND", "Top-up bonus");
                Assert.Contains("20,000 VND", promotions);
            }
        }

        [Fact]
        public void CampaignListsPackagesAndOpensOne()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                Open(app, "campaign_092.png", "== CampaignView");
                var detail = Open(app, "Call 100 minutes | Buy", "100 minutes of calls to all networks.");
                Assert.Contains("== ProductDetailPage", detail);
            }
        }

        [Fact]
        public void SearchShowsProductsAndSaysWhenThereIsNone()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                Open(app, "ic_search_navigation", "[search] Search:");
                app.Type(app.NumberOf("[search] Search:"), "data");
                var results = Open(app, "Search: data", "== ProductSearchPage", "Data 10GB - 30 days");
                Assert.Contains("Data 1GB - 7 days", results);
                app.Type(app.NumberOf("[search] Search:"), "zzzz");
                Open(app, "Search: zzzz", "Product not found.");
            }
        }

        // Taps the line holding the text until the screen shows all the expected texts (again after a popup took
        // the tap), closing on the way the popups that home opens by itself after a login: the shake tutorial
        // and the welcome-gift question.
        internal static string Open(AppRun app, string tap, params string[] expected)
        {
            var until = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                var screen = app.WaitFor("");
                if (Array.TrueForAll(expected, screen.Contains))
                    return screen;
                if (DateTime.UtcNow > until)
                    throw new TimeoutException(string.Join(", ", expected) + " did not appear; the screen shows:\n" + screen);
                if (screen.Contains("ic_close_popup"))
                    app.Tap("ic_close_popup");
                else if (screen.StartsWith("== DialogPage") && screen.Contains("Cancel"))
                    app.Tap("Cancel");
                else if (screen.Contains(tap))
                    app.Tap(tap);
                // Waits (a while) for the screen to change, so a slow page is not tapped twice.
                var changed = DateTime.UtcNow.AddSeconds(10);
                while (app.WaitFor("") == screen && DateTime.UtcNow < changed)
                    Thread.Sleep(300);
            }
        }
    }
}
