using System.Threading;
using Xunit;

namespace BelreNo.Tests
{
    // Jobs 48 (recommended products and their redemption) and 49 (tutorials and coach marks).
    public class RecommendTests
    {
        // Logs in and, for the seconds after home opens, closes the shake coach mark and declines the welcome gift;
        // returns home and whether the coach mark showed.
        static (string home, bool coachMark) Home(AppRun app, string msisdn)
        {
            app.Login(msisdn);
            var coachMark = false;
            for (var i = 0; i < 15; i++)
            {
                Thread.Sleep(1000);
                var screen = app.WaitFor("==");
                if (screen.StartsWith("== ShakeImagePopUp"))
                {
                    coachMark = true;
                    app.Tap("ic_close_popup");
                }
                else if (screen.StartsWith("== DialogPage"))
                    app.Tap("Cancel");
            }
            return (app.WaitFor("== HomePage"), coachMark);
        }

        [Fact]
        public void RecommendedProductIsRedeemedAndLeavesTheRecommendations()
        {
            using (var app = new AppRun())
            {
                var home = Home(app, "628120000001").home;
                Assert.Contains("Recommended for you | MORE | Music streaming 30 days | Buy | Buy | Game pass 30 days", home);
                app.Tap(app.NumberOf("[tap] Music streaming 30 days | Buy") + 1 + "");
                app.WaitFor("Choose a payment method");
                app.Tap("SelreNor balance");
                app.WaitFor("You will purchase");
                app.Tap(app.NumberOf("[button] Buy").ToString());
                app.WaitFor("Thank you for buying Music streaming 30 days.");
                app.Tap("ic_exit");
                app.WaitFor("Choose a payment method");
                app.Tap("ic_home_navigation");
                home = app.WaitFor("125,000 VND");
                Assert.Contains("Recommended for you | MORE | Game pass 30 days", home);
            }
        }

        // Home shows the shake coach mark 8 s after the welcome-gift question is answered (not while it is open).
        [Fact]
        public void ShakeCoachMarkFollowsTheWelcomeGiftAndCloses()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                app.WaitFor("== DialogPage");
                Thread.Sleep(10000);
                Assert.StartsWith("== DialogPage", app.WaitFor("=="));
                app.Tap("Cancel");
                Assert.Contains("shake_en", app.WaitFor("== ShakeImagePopUp"));
                app.Tap("ic_close_popup");
                app.WaitFor("== HomePage");
            }
        }
    }
}
