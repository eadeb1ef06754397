using System.Text.RegularExpressions;
using Xunit;

namespace BelreNo.Tests
{
    // Jobs 39 (the device registers for push, the unread badge), 40 (a push message shows a notification; opening it
    // opens its link in the app) and 41 (the notification inbox from the side menu: list, mark read, open a link).
    public class NotificationTests
    {
        [Fact]
        public void LoginRegistersTheDeviceAndShowsTheUnreadCount()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                Assert.Contains("of 628120000001 registered", app.WaitForServer("[push] device fcm-"));
                app.Tap("ic_menu_navigation");
                app.WaitFor("Notifications | 1");
            }
        }

        [Fact]
        public void PushShowsNotificationThatOpensItsLink()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Send("push {\"title\":\"Data sale\",\"body\":\"10GB for less today\",\"link\":\"http://portal.example/product?id=D3\"}");
                var first = app.WaitForOutput("Data sale: 10GB for less today");
                Assert.Matches(@"\[device\] notification #\d+ Data sale: 10GB for less today", first);
                app.Send("notification");
                Assert.Contains("Data 10GB - 30 days", app.WaitFor("== ProductDetailPage"));
                // A second push gets a notification of its own: the first one and its link stay.
                app.Send("push {\"title\":\"Bill ready\",\"body\":\"Your bill is ready\",\"link\":\"http://portal.example/product?id=D3\"}");
                var second = app.WaitForOutput("Bill ready: Your bill is ready");
                Assert.NotEqual(Regex.Match(first, @"#(\d+) ").Value, Regex.Match(second, @"#(\d+) ").Value);
            }
        }

        [Fact]
        public void InboxListsMarksReadAndOpensTheLink()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Menu("Notifications");
                var inbox = app.WaitFor("[tap] Data running low");
                Assert.Contains("Welcome to the self-care app.", inbox);
                app.Tap(app.NumberOf("[tap] Data running low").ToString());
                app.WaitForOutput("[device] browser https://links.operator.example/product?id=D3");
                app.WaitForServer("notification/read-update -> 200");
            }
        }
    }
}
