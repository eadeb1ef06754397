using Xunit;

namespace BelreNo.Tests
{
    // Jobs 39 (the device registers for push, the unread badge), 40 (a push message shows a notification; opening it
    // opens its link in the app) and 41 (the notification inbox from the side menu: list, mark read, open a link).
    public class NotificationTests
    {
        // Logs in and closes what home opens over itself: the welcome gift and the shake picture.
        static void Home(AppRun app)
        {
            app.Login("628120000001");
            app.WaitFor("Cancel", 60);
            app.Tap("Cancel");
            app.WaitFor("ic_close_popup", 60);
            app.Tap("ic_close_popup");
            app.WaitFor("ic_menu_navigation");
        }

        [Fact]
        public void LoginRegistersTheDeviceAndShowsTheUnreadCount()
        {
            using (var app = new AppRun())
            {
                Home(app);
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
                Home(app);
                app.Send("push {\"title\":\"Data sale\",\"body\":\"10GB for less today\",\"link\":\"http://portal.example/product?id=D3\"}");
                app.WaitForOutput("[device] notification #0 Data sale: 10GB for less today");
                app.Send("notification");
                Assert.Contains("Data 10GB - 30 days", app.WaitFor("== ProductDetailPage"));
            }
        }

        [Fact]
        public void InboxListsMarksReadAndOpensTheLink()
        {
            using (var app = new AppRun())
            {
                Home(app);
                app.Tap("ic_menu_navigation");
                app.WaitFor("Notifications");
                app.Tap("Notifications");
                var inbox = app.WaitFor("[tap] Data running low");
                Assert.Contains("Welcome to the self-care app.", inbox);
                app.Tap(app.NumberOf("[tap] Data running low").ToString());
                app.WaitForOutput("[device] browser https://links.operator.example/product?id=D3");
                app.WaitForServer("notification/read-update -> 200");
            }
        }
    }
}
