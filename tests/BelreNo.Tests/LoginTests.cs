using Xunit;

namespace BelreNo.Tests
{
    // Job 4: log in by OTP from the start; the home page then shows the subscriber's balance and quotas. A number of
    // another network and a wrong code are refused.
    public class LoginTests
    {
        [Fact]
        public void OtpLoginOpensHomeWithTheBalance()
        {
            using (var app = new AppRun())
            {
                var home = app.Login("628120000001");
                Assert.Contains("150,000 VND", home);
            }
        }

        [Fact]
        public void NumberOfAnotherNetworkIsRefused()
        {
            using (var app = new AppRun())
            {
                var answer = app.RequestOtp("628129999999");
                Assert.Contains("is not a subscriber of our network", answer);
            }
        }

        [Fact]
        public void WrongOtpIsRefusedAndTheSentOneStillWorks()
        {
            using (var app = new AppRun())
            {
                app.RequestOtp("628120000001");
                app.Tap("OK");
                app.WaitFor("[entry] Enter the authentication code");
                var entry = app.NumberOf("[entry] Enter the authentication code");
                var otp = app.Otp("628120000001");
                var wrong = otp == "111111" ? "222222" : "111111";
                app.Type(entry, wrong);
                app.WaitFor(wrong);
                app.Tap("Login");
                Assert.Contains("The OTP code is wrong or has expired.", app.WaitFor("Wrong code"));
                app.Tap("OK");
                app.EnterOtp("628120000001", otp);
            }
        }
    }
}
