using Xunit;

namespace BelreNo.Tests
{
    // Job 1: log in by OTP from the start; the home page then shows the subscriber's balance and quotas.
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
    }
}
