using Xunit;

namespace BelreNo.Tests
{
    // Jobs 18 (product detail), 19 (buy with balance / through the payment gateway), 20 (rate and share a purchase),
    // 21 (send a package to another number), 22 (unsubscribe a package).
    public class PurchaseTests
    {
        const string Data1GB = "Data 1GB - 7 days | Buy | 1GB of high-speed internet for 7 days.";

        // Logs in and, for the seconds after home opens, closes the shake coach mark and declines the welcome gift.
        static string Home(AppRun app, string msisdn)
        {
            app.Login(msisdn);
            for (var i = 0; i < 15; i++)
            {
                System.Threading.Thread.Sleep(1000);
                var screen = app.WaitFor("==");
                if (screen.Contains("ic_close_popup"))
                    app.Tap("ic_close_popup");
                else if (screen.StartsWith("== DialogPage"))
                    app.Tap("Cancel");
            }
            return app.WaitFor("Recommended");
        }

        // From home: the product's detail page, Buy, and the payment method; returns the confirmation popup.
        static string Confirm(AppRun app, string method)
        {
            app.Tap(Data1GB);
            app.WaitFor("== ProductDetailPage");
            app.Tap("Buy");
            app.WaitFor("Choose a payment method");
            app.Tap(method);
            return app.WaitFor("You will purchase");
        }

        [Fact]
        public void ProductDetailShowsTheProductAndKeepsTheWishlist()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                app.Tap(Data1GB);
                var detail = app.WaitFor("ic_wishlist");
                Assert.Contains("1GB of high-speed internet for 7 days.", detail);
                Assert.Contains("[tap] Buy", detail);
                app.Tap("ic_wishlist");
                app.WaitFor("ic_wishlist_selected");
            }
        }

        [Fact]
        public void BuyingWithBalanceTakesThePriceAndAddsTheQuota()
        {
            using (var app = new AppRun())
            {
                Assert.Contains("1.2", Home(app, "628120000001"));
                Assert.Contains("Main balance", Confirm(app, "SelreNor balance"));
                app.Tap(app.NumberOf("[button] Buy").ToString());
                app.WaitFor("Rate this package");
                app.Tap(app.NumberOf("Rate this package") + 4 + "");
                app.Tap("OK");
                app.WaitFor("== TransactionSuccessPopup");
                app.Tap("ic_exit");
                app.WaitFor("Choose a payment method");
                app.Tap("ic_home_navigation");
                app.WaitFor("140,000 VND");
                app.WaitFor("[label] 2.2");
            }
        }

        [Fact]
        public void PriceAboveTheBalanceIsRefused()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000004");
                Confirm(app, "SelreNor balance");
                app.Tap(app.NumberOf("[button] Buy").ToString());
                Assert.Contains("Your balance is not sufficient for this purchase.", app.WaitFor("MessagePopup"));
            }
        }

        [Fact]
        public void PaymentGatewayLeavesThePurchaseUnpaid()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                app.Tap(Data1GB);
                app.WaitFor("== ProductDetailPage");
                app.Tap("Buy");
                app.WaitFor("Internet Banking");
                app.Tap("Internet Banking");
                app.WaitFor("Bank card");
                app.Tap("Bank card");
                app.WaitFor("You will purchase");
                app.Tap(app.NumberOf("[button] Buy").ToString());
                Assert.Contains("the order stays unpaid", app.WaitFor("== WebViewPage"));
                app.Tap("ic_home_navigation");
                app.WaitFor("150,000 VND");
            }
        }

        [Fact]
        public void PurchaseIsRatedAndShared()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                Confirm(app, "SelreNor balance");
                app.Tap(app.NumberOf("[button] Buy").ToString());
                app.WaitFor("Rate this package");
                app.Tap(app.NumberOf("Rate this package") + 4 + "");
                app.Tap("OK");
                app.WaitFor("== TransactionSuccessPopup");
                app.Tap("ic_share");
                Assert.Contains("Data 1GB - 7 days", app.WaitForOutput("[device] share"));
            }
        }

        [Fact]
        public void PackageIsSentToAnotherNumber()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                app.Tap("Combo 2GB + 50 minutes | Buy | 2GB of internet and 50 minutes of calls.");
                Assert.DoesNotContain("Buy this package for another", app.WaitFor("You may also like"));
                app.Send("back");
                app.WaitFor("Recommended");
                app.Tap(Data1GB);
                app.WaitFor("== ProductDetailPage");
                app.Tap("Buy this package for another");
                app.WaitFor("[entry]");
                // A number whose prefix holds the operator's digits only in its middle is refused.
                app.Type(app.NumberOf("[entry]"), "128900000005");
                app.WaitFor("128900000005");
                app.Tap("OK");
                app.WaitForOutput("[device] toast Please enter a Zenveza number.");
                app.Type(app.NumberOf("[entry]"), "628900000005");
                app.WaitFor("628900000005");
                app.Tap("OK");
                app.WaitFor("You will transfer");
                app.Tap(app.NumberOf("[button] Buy").ToString());
                app.WaitFor("== TransactionSuccessPopup");
                app.Tap("ic_exit");
                app.WaitFor("ic_home_navigation");
                app.Tap("ic_home_navigation");
                app.WaitFor("140,000 VND");
            }
        }

        [Fact]
        public void PackageIsUnsubscribed()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                HomeTests.Open(app, "628120000001", "Last transactions");
                HomeTests.Open(app, "Last transactions", "Transaction history >");
                HomeTests.Open(app, "Transaction history >", "Data 3GB - 30 days | Unsubscribe");
                app.Tap("Unsubscribe");
                app.WaitFor("Do you want to unsubscribe from this package?");
                app.Tap("Yes");
                app.WaitFor("The package has been unsubscribed successfully.");
                app.Tap("OK");
                HomeTests.Open(app, "ic_globe_yellow", "Active packages");
                app.Tap(app.NumberOf("[button] Stop").ToString());
                app.WaitFor("Do you want to unsubscribe from this package?");
                app.Tap("Yes");
                app.WaitFor("Call 100 minutes will not renew after");
            }
        }
    }
}
