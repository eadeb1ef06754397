using Xunit;

namespace BelreNo.Tests
{
    // Job 42: a link opened on the phone (`open URL`) goes through App.ExecuteDeepLink to the page of its route key;
    // a key the app does not know is a short link that the server resolves.
    public class DeepLinkTests
    {
        const string Link = "https://service.example:8443/";

        [Fact]
        public void EachRouteKeyOpensItsPage()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                foreach (var route in new[]
                {
                    "category?id=1|== MoviePage", "category?id=2&utm_source=sms|== MusicPage",
                    "settings|== SettingPage", "reload|== ReloadPage", "selvirio|== SelviRioPage", "3carechat|== SydaRexPage",
                    "leave-message|== LeaveMessagePage", "sub_category?id=103&name=Saving|SMS 100",
                    "profile|== NewProfilePage", "notification|== NotificationPage", "email/verifyemail?token=t1|== NewProfilePage",
                })
                {
                    var parts = route.Split('|');
                    app.Send("open " + Link + parts[0]);
                    app.WaitFor(parts[1]);
                }
            }
        }

        [Fact]
        public void ProductLinkOpensTheProductOfTheServer()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Send("open " + Link + "product?id=D3");
                Assert.Contains("Data 10GB - 30 days", app.WaitFor("== ProductDetailPage"));
            }
        }

        [Fact]
        public void ShortLinkIsResolvedByTheServer()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Send("open " + Link + "data3gb");
                app.WaitFor("== ProductDetailPage");
                Assert.Contains("Data 3GB - 30 days", app.WaitFor("Data 3GB - 30 days"));
            }
        }
    }
}
