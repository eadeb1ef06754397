using Xunit;

namespace BelreNo.Tests
{
    // Jobs 24 (top up with a voucher code) and 25 (top up by card through NAPAS; the card payment stays unpaid).
    public class TopupTests
    {
        static void TopupPage(AppRun app, string method)
        {
            app.Login("628120000001");
            app.WaitFor("Cancel", 60);
            app.Tap("Cancel");
            app.WaitFor("ic_close_popup", 60);
            app.Tap("ic_close_popup");
            app.WaitFor("Top-up");
            app.Tap("Top-up");
            app.WaitFor(method);
            app.Tap(method);
        }

        static string Voucher(AppRun app, string code)
        {
            TopupPage(app, "From a scratch card");
            app.WaitFor("Enter the voucher code");
            app.Type(app.NumberOf("Enter the voucher code") + 1, code);
            app.WaitFor(code);
            app.Tap("Top up");
            return app.WaitFor("[button] OK");
        }

        [Fact]
        public void VoucherTopsUpTheBalance()
        {
            using (var app = new AppRun())
            {
                Assert.Contains("Your request is being processed.", Voucher(app, "111122223333"));
                app.Tap("OK");
                app.WaitFor("== TopupSelection_View");
                app.Tap("ic_home_navigation");
                app.WaitFor("200,000 VND");
            }
        }

        [Fact]
        public void UsedVoucherIsRefused()
        {
            using (var app = new AppRun())
                Assert.Contains("This voucher has already been used.", Voucher(app, "000011112222"));
        }

        [Fact]
        public void CardTopUpOpensNapasAndStaysUnpaid()
        {
            using (var app = new AppRun())
            {
                TopupPage(app, "From a debit or credit card");
                app.WaitFor("Enter the amount to pay");
                app.Type(app.NumberOf("[entry]"), "50000");
                app.WaitFor("50000");
                app.Tap("Next");
                Assert.Contains("top-up of 50,000 VND for 628120000001", app.WaitFor("the order stays unpaid"));
                app.WaitForServer("GET napas/trx/paymentstatus/NP", 40);
                Assert.Contains("== Page_NapasWebView", app.WaitFor("[web]"));
                // A top-up tile of the reload page pays the tile's amount.
                app.Send("open https://service.example:8443/reload");
                app.WaitFor("Top-up 100,000 VND");
                app.Tap("Top-up 100,000 VND");
                app.WaitFor("top-up of 100,000 VND for 628120000001");
            }
        }
    }
}
