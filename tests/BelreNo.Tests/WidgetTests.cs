using Xunit;

namespace BelreNo.Tests
{
    // Job 43: the home-screen widget shows the logged-in number, its balance and its credit limit.
    public class WidgetTests
    {
        [Fact]
        public void WidgetShowsNumberAndBalance()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                app.Send("widget");
                app.WaitForOutput("[widget] textBalance: 150,000 VND");
                Assert.Contains("[widget] textMsisdn: 628120000001", app.Output);
            }
        }
    }
}
