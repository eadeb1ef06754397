using Xunit;

namespace BelreNo.Tests
{
    // Job 36: change the language from the settings page; the texts switch from English to Vietnamese and the server
    // is told.
    public class LanguageTests
    {
        [Fact]
        public void SettingsSwitchToVietnamese()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Menu("Settings");
                var settings = app.WaitFor("[picker] English");
                Assert.Contains("Privacy Policy", settings);
                app.Type(app.NumberOf("[picker]"), "Vietnamese");
                app.WaitFor("[button] Lưu");
                app.Tap("Lưu");
                app.WaitFor("Bạn có chắc chắn muốn thay đổi ngôn ngữ không?");
                app.Tap("Có");
                // The server's answer, made from the language it now holds for the number.
                app.WaitForOutput("Đã đổi ngôn ngữ sang tiếng Việt.", 60);
                Assert.Contains("Số dư còn lại", app.WaitFor("Số dư còn lại", 60));
            }
        }
    }
}
