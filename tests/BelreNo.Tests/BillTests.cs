using Xunit;

namespace BelreNo.Tests
{
    // Jobs 27 (share data quota), 28 (pay a postpaid bill by card), 29 (bill summary, invoice, e-bill by e-mail),
    // 30 (hybrid bills and their payment page) and 47 (the loyalty page with points). Payments stay unpaid.
    public class BillTests
    {
        // Logs in and closes what home opens over itself: the welcome gift and the shake picture, or the
        // subscriber-information popup.
        static void Home(AppRun app, string msisdn, string popup = "ic_close_popup")
        {
            app.Login(msisdn);
            if (popup == "ic_close_popup")
            {
                app.WaitFor("Cancel", 60);
                app.Tap("Cancel");
            }
            app.WaitFor(popup, 60);
            if (popup == "ic_close_popup") app.Tap(popup);
            else
                for (var calm = 0; calm < 2; System.Threading.Thread.Sleep(3000))
                {
                    var screen = app.WaitFor("== ");
                    calm = screen.StartsWith("== HomePage") ? calm + 1 : 0;
                    if (screen.Contains("[button] Cancel")) app.Tap("Cancel");
                    else if (calm == 0) app.Send("back");
                }
            app.WaitFor("ic_menu_navigation");
        }

        static string Open(AppRun app, string text, string next)
        {
            app.WaitFor(text);
            app.Tap(text);
            return app.WaitFor(next);
        }

        static void Account(AppRun app)
        {
            Open(app, "ic_menu_navigation", "Welratra account");
            Open(app, "Welratra account", "== NewProfilePage");
        }

        [Fact]
        public void QuotaIsSharedAndRemovedAndAnotherNetworkRefused()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                Account(app);
                Open(app, "Package info", "Share");
                Open(app, "Share", "[button] Set");
                app.WaitForServer("share-quota/get-childs");
                app.WaitFor("== ShareQuotaPage");
                app.Type(app.NumberOf("[entry]"), "628120000004");
                app.WaitFor("628120000004");
                Open(app, "Set", "Yes");
                app.Tap("Yes");
                app.WaitForOutput("[device] toast You shared 512MB with 628120000004.");
                app.WaitFor("== ShareQuotaPage");
                app.Type(app.NumberOf("[entry] ") + 4, "628129999999");
                app.WaitFor("628129999999");
                Open(app, "Set", "Yes");
                app.Tap("Yes");
                app.WaitForOutput("[device] toast 628129999999 is not a number of our network.");
                app.WaitFor("== ShareQuotaPage");
                app.Tap((app.NumberOf("[entry] 628120000004") - 1).ToString());
                Open(app, "Delete", "Do you want to clear this row?");
                app.Tap("Yes");
                app.WaitForOutput("[device] toast Deleted");
            }
        }

        [Fact]
        public void PostpaidBillPaidByCardStaysUnpaid()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000002");
                Open(app, "Pay", "From a debit or credit card");
                Assert.Contains("210,000 VND", Open(app, "From a debit or credit card", "Outstanding bill"));
                Assert.Contains("bill payment of 210,000 VND for 628120000002", Open(app, "Next", "the order stays unpaid"));
                app.WaitForServer("GET napas/trx/paymentstatus/NP", 40);
            }
        }

        [Fact]
        public void InvoiceIsShownAndSentByMail()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000002");
                Account(app);
                Open(app, "Bill information", "[item]");
                app.Tap(app.NumberOf("[item]").ToString());
                Assert.Contains("210,000 VND", app.WaitFor("INV-2002-3"));
                Open(app, "Send", "== SendmailWithPdfPopup");
                app.Type(app.NumberOf("[entry]"), "binh@example.com");
                app.WaitFor("binh@example.com");
                app.Tap(app.NumberOf("[button] Send").ToString());
                app.WaitForOutput("[device] toast The email has been sent successfully.");
                app.WaitForServer("[mail] to binh@example.com: your invoice INV-2002-3");
            }
        }

        [Fact]
        public void HybridBillOpensThePaymentPageUnpaid()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000003", "Update now");
                Account(app);
                Open(app, "Bill information", "[item]");
                app.Tap(app.NumberOf("[item]").ToString());
                app.WaitFor("== HybridBillListPage");
                app.Tap(app.NumberOf("[item]").ToString());
                Assert.Contains("[label] 50,000", Open(app, "Pay", "[button] Submit"));
                // Back from the confirmation, the picker keeps the method picked and lists each method once.
                app.Type(app.NumberOf("[picker]"), "Visa / Mastercard");
                Open(app, "Submit", "[button] Buy");
                app.Send("back");
                Assert.Contains("Visa / Mastercard", app.WaitFor("[button] Submit"));
                app.Type(app.NumberOf("[picker]"), "none");
                Assert.Contains("holds no \"none\": ATM / domestic bank card, Visa / Mastercard\n", app.WaitForOutput("holds no") + "\n");
                Open(app, "Submit", "[button] Buy");
                Assert.Contains("hybrid bill for 628120000003, 50,000 VND", Open(app, "Buy", "the order stays unpaid"));
            }
        }

        [Fact]
        public void LoyaltyPageShowsPointsAndExchange()
        {
            using (var app = new AppRun())
            {
                Home(app, "628120000001");
                app.WaitFor("1,200");
                app.Send("open https://service.example:8443/selvirio");
                Assert.Contains("1,200", app.WaitFor("Total points"));
                Assert.Contains("1,200 points", Open(app, "Exchange", "Nguyen Van An"));
            }
        }
    }
}
