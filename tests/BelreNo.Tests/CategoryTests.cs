using Xunit;

namespace BelreNo.Tests
{
    // Job 16: browse the catalogue by subcategory; "MORE" on a home section opens its page with the section's products.
    public class CategoryTests
    {
        [Fact]
        public void MoreOnAHomeSectionListsItsProducts()
        {
            using (var app = new AppRun())
            {
                app.Login("628120000001");
                app.WaitFor("[button] Cancel", 90);
                app.Tap("Cancel");
                app.WaitFor("ic_close_popup", 90);
                app.Tap("ic_close_popup");
                app.WaitFor("[tap] MORE");
                app.Tap(app.NumberOf("[tap] MORE").ToString());
                var page = app.WaitFor("Combo 2GB + 50 minutes");
                Assert.Contains("== ProductCategoryPage", page);
                Assert.Contains("Call 100 minutes", page);
                Assert.DoesNotContain("Movie pass", page);
            }
        }
    }
}
