using System;
using Xunit;

namespace BelreNo.Tests
{
    // Jobs 32 (my account: SIM info, packages, profile), 33 (change the profile photo), 35 (SIM registration page),
    // 37 (terms and conditions), 38 (light app mode on a low device), 46 (the subscriber-information prompt).
    public class AccountTests
    {
        static string Account(AppRun app)
        {
            app.Home("628120000001");
            app.Menu("Welratra account");
            return app.WaitFor("Smart Prepaid", 60);
        }

        [Fact]
        public void AccountShowsSimPackagesAndProfile()
        {
            using (var app = new AppRun())
            {
                Assert.Contains("150,000 VND", Account(app));
                app.Tap("Package info");
                Assert.Contains("Data 3GB - 30 days", app.WaitFor("Active packages"));
                app.Tap("My profile");
                Assert.Contains("Nguyen Van An", app.WaitFor("[entry] Enter your name"));
            }
        }

        [Fact]
        public void PickedPhotoBecomesTheProfilePicture()
        {
            using (var app = new AppRun())
            {
                Account(app);
                app.Tap("ic_default_photo");
                app.WaitFor("== UploadPhotoPage");
                app.Tap("ic_default_photo");
                app.WaitFor("Gallery");
                app.Tap("Gallery");
                app.WaitFor("StreamImageSource");
                app.Tap("Save image");
                app.WaitFor("You have added your profile photo.");
                app.Tap("OK");
                // The page shows the picture that the server now serves for the number.
                app.WaitFor("profile-picture/628120000001.jpg");
            }
        }

        [Fact]
        public void SimRegistrationPageOpens()
        {
            using (var app = new AppRun())
            {
                Account(app);
                app.Tap("Register your SIM card");
                Assert.Contains("628120000001 is not registered yet.", app.WaitFor("web/registration?msisdn=628120000001"));
            }
        }

        [Fact]
        public void TermsOpenFromTheSideMenu()
        {
            using (var app = new AppRun())
            {
                app.Home("628120000001");
                app.Menu("Terms & Conditions");
                Assert.Contains("[web] Terms and conditions", app.WaitFor("== WebViewPage"));
            }
        }

        [Fact]
        public void LowDeviceOpensTheLightCategoryPage()
        {
            Environment.SetEnvironmentVariable("BELRENO_LOW_RAM", "1");
            try
            {
                using (var app = new AppRun())
                {
                    app.Home("628120000001");
                    app.Send("open https://bimaplus.example/sub_category?id=1&name=Movies");
                    Assert.Contains("Movies", app.WaitFor("== ProductCategoryLightPage", 60));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("BELRENO_LOW_RAM", null);
            }
        }

        [Fact]
        public void SubscriberInformationPromptOpensTheForm()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000003");
                app.WaitFor("ic_close_popup", 60);
                app.Tap("ic_close_popup");
                app.WaitFor("Cancel", 60);
                app.Tap("Cancel");
                app.WaitFor("Update your subscriber information");
                app.Tap("Update now");
                Assert.Contains("web/mic?msisdn=628120000003", app.WaitForOutput("[device] start-activity"));
            }
        }
    }
}
