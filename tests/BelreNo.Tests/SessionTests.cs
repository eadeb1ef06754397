using System.Threading;
using Xunit;

namespace BelreNo.Tests
{
    // Jobs 1, 2, 3, 7 with 45, and 8: the start, the version check and permission round, a network change, the
    // welcome gift after the first login, and the logout from the side menu.
    public class SessionTests
    {
        [Fact]
        public void LaunchLandsOnLoginAndAfterARestartOnHome()
        {
            using (var app = new AppRun())
            {
                app.WaitForOutput("== SplashAnimationScreen ==");
                Assert.Contains("== LoginRevamp", app.WaitFor("[entry] Enter your Zenveza number", 60));
                app.Login("628120000001");
                app.WaitFor("Welcome to Welratra!");
                app.Tap("Cancel");
                app.WaitFor("== ShakeImagePopUp");
                app.Restart().WaitForOutput("== HomePage", 60);
                Assert.DoesNotContain("LoginRevamp", app.Output);
                Assert.Contains("628120000001", app.WaitFor("150,000 VND", 60));
            }
        }

        [Fact]
        public void UpToDateVersionAndGrantedPermissionsStartTheShakeDetector()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Send("shake");
                app.WaitForOutput("[device] vibrate");
                Assert.Contains("== WelcomeRewardPage", app.WaitFor("== WelcomeRewardPage"));
            }
        }

        [Fact]
        public void NetworkChangeKeepsTheLoginByCode()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                foreach (var state in new[] { "off", "on", "off", "on" })
                    app.Send("network " + state);
                // Time for a re-login, had one started, to answer and change the pages.
                Thread.Sleep(5000);
                Assert.Contains("628120000001", app.WaitFor("150,000 VND"));
            }
        }

        [Fact]
        public void WelcomeScreenFollowsTheLoginOnTheCodePageOfARelaunchedApp()
        {
            using (var app = new AppRun())
            {
                app.RequestOtp("628120000001");
                app.Tap("OK");
                app.WaitFor("[entry] Enter the authentication code");
                app.Send("back").WaitForOutput("[device] finish MainActivity");
                app.Send("launch").WaitFor("== OTPLoginPage", 60);
                var otp = app.Otp("628120000001");
                app.Type(app.NumberOf("[label] Authentication code") + 1, otp);
                app.WaitFor(otp);
                app.Tap("NEXT");
                app.WaitFor("== AfterLoginPage");
                app.WaitFor("Welcome to Welratra! Claim your welcome gift", 60);
            }
        }

        [Fact]
        public void WelcomeGiftBoughtAfterTheFirstLoginAddsItsData()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                app.WaitFor("Welcome to Welratra! Claim your welcome gift: Data 1GB - 7 days?");
                app.Tap("Buy");
                app.WaitFor("Thank you for buying Data 1GB - 7 days.");
                app.Tap("ic_exit");
                app.WaitFor("== ShakeImagePopUp");
                app.Tap("ic_close_popup");
                Assert.Contains("[label] 2.2\n", app.WaitFor("[label] 2.2"));
            }
        }

        [Fact]
        public void LogoutFromTheSideMenuOpensLoginAlsoAfterARestart()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Menu("Logout");
                // The logout keeps the API endpoint setting: the next login, without a restart, reaches the server.
                app.Login("628120000001");
                app.WaitFor("ic_close_popup", 60);
                app.Tap("ic_close_popup");
                app.Menu("Logout");
                app.WaitFor("[entry] Enter your Zenveza number", 60);
                Assert.Contains("== LoginRevamp", app.Restart().WaitFor("[entry] Enter your Zenveza number", 60));
            }
        }
    }
}
