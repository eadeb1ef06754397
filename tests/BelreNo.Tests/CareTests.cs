using Xunit;

namespace BelreNo.Tests
{
    // Jobs 44 (shake for a promo), 51 (live chat with customer care and its survey), 52 (leave a message),
    // 53 (contact us and the store list), 54 (invite friends), 55 (the V2U web channel), 64 (analytics recorded).
    public class CareTests
    {
        const string Msisdn = "628120000001";

        [Fact]
        public void ShakeOffersPromoAndRedeemsIt()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Send("shake");
                app.WaitForOutput("[device] vibrate");
                app.WaitFor("== WelcomeRewardPage");
                app.Tap("Buy");
                Assert.Contains("Thank you for buying", app.WaitFor("Thank you for buying"));
            }
        }

        [Fact]
        public void ChatAnswersFromTheAccountAndTakesTheSurvey()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Send("open https://service.example:8443/3carechat");
                app.WaitFor("[picker]");
                app.Type(app.NumberOf("[picker]") - 1, "An");
                app.Tap("Submit");
                app.WaitFor("Hello An, this is agent");
                app.Type(app.NumberOf("[editor]"), "what is my balance");
                app.Tap("ic_arrow_right_notail");
                app.WaitFor("Your main balance is 150,000 VND");
                app.Tap("ic_back_navigation");
                app.WaitFor("end this chat");
                app.Tap("Yes");
                app.WaitFor("Was your problem solved?");
                app.Tap("Yes");
                app.Tap("Very good");
                app.Tap("Submit");
                app.WaitFor("Thank you for your feedback.");
            }
        }

        [Fact]
        public void LeftMessageBecomesATicket()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Send("open https://service.example:8443/leave-message");
                app.WaitFor("[picker] Complaint");
                app.Type(app.NumberOf("[picker] Complaint") - 1, "An");
                app.Type(app.NumberOf("[editor]") - 1, "No signal");
                app.Type(app.NumberOf("[editor]"), "No signal at home since Monday");
                // Offline, the message is said not to be sent, and it can be sent once online.
                app.Send("network off");
                app.Tap("Submit");
                app.WaitFor("Your message could not be sent");
                app.Tap("OK");
                app.Send("network on");
                app.WaitFor("== LeaveMessagePage");
                app.Tap("Submit");
                app.WaitFor("We have received your message");
                Assert.Contains("An (628120000001, ): No signal: No signal at home since Monday", app.WaitForServer("[care] ticket"));
            }
        }

        [Fact]
        public void ContactUsOpensTheStoreList()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Menu("Contact DalriZo");
                app.WaitFor("Call us");
                app.Tap("Call us");
                app.WaitFor("[web] http://127.0.0.1:");
                Assert.Contains("/web/stores", app.WaitFor("== StoreListWebView"));
            }
        }

        [Fact]
        public void InviteSendsAnSmsToTheFriend()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Menu("Invite friends");
                app.WaitFor("[entry]");
                app.Type(app.NumberOf("[entry]"), "628129990001");
                app.Tap("Send");
                app.WaitFor("1 invitation(s) sent.");
                Assert.Contains("(628120000001) invites you", app.WaitForServer("[sms] to 628129990001"));
            }
        }

        [Fact]
        public void V2UOpensTheSubscribersPage()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Menu("V2U");
                Assert.Contains("/web/v2u?msisdn=628120000001", app.WaitFor("== V2UWebView"));
            }
        }

        [Fact]
        public void AnalyticsRecordsPagesAndMenuEvents()
        {
            using (var app = new AppRun())
            {
                app.Home(Msisdn);
                app.Menu("Settings");
                app.WaitForOutput("[device] analytics UA-STAGING-TRACKING-ID event User/Side Menu/Settings");
                app.WaitForOutput("[device] analytics UA-STAGING-TRACKING-ID view Setting");
            }
        }
    }
}
