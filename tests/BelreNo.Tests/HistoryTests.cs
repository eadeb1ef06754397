using Xunit;

namespace BelreNo.Tests
{
    // Jobs 14 (purchase and top-up history) and 15 (call and SMS usage history), from the SIM info of the account page.
    public class HistoryTests
    {
        [Fact]
        public void PurchaseAndTopUpHistoryListTheServersTransactions()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                HomeTests.Open(app, "628120000001", "Last transactions");
                HomeTests.Open(app, "Last transactions", "You have no transactions yet.");
                var history = HomeTests.Open(app, "Transaction history >", "Data 3GB - 30 days | Unsubscribe");
                Assert.Contains("Today's transactions", history);
                HomeTests.Open(app, "Top-up history", "Voucher top-up | 100,000 VND");
            }
        }

        [Fact]
        public void CallAndSmsHistoryListNumbersAndTimes()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                HomeTests.Open(app, "628120000001", "Call and SMS history");
                var calls = HomeTests.Open(app, "Call and SMS history", "== Page_CallandSMShistory", "628120000002");
                Assert.Matches(@"1 \| 628120000002 \| \d\d/\d\d/\d{4} \d\d:\d\d \| 3:00", calls);
                HomeTests.Open(app, "SMS history", "628120000004");
            }
        }
    }
}
