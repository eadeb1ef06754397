using Xunit;

namespace BelreNo.Tests
{
    // Job 16: browse the catalogue by category tab and subcategory; "MORE" on a section opens its products, and the
    // home button goes back to the home tab.
    public class CategoryTests
    {
        [Fact]
        public void CategoryTabAndSubcategoryListTheirProducts()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                app.WaitFor("[button] Cancel", 90);
                app.Tap("Cancel");
                app.WaitFor("ic_close_popup", 90);
                app.Tap("ic_close_popup");
                app.WaitFor("[tab] Music");
                app.Tap("Music");
                var tab = app.WaitFor("Ringback tones");
                Assert.Contains("== MusicPage", tab);
                Assert.DoesNotContain("Best sellers", tab);
                app.Tap("MORE");
                app.WaitFor("== ProductCategoryPage");
                var page = app.WaitFor("Music streaming 7 days");
                Assert.Contains("== ProductCategoryPage", page);
                Assert.DoesNotContain("Ringback tone", page);
                app.Tap("ic_home_navigation");
                app.WaitFor("== HomePage");
            }
        }
    }
}
