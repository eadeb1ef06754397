/*
 * Declares a tabbed page whose constructor adds no tabs.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class MainCallPage : TabbedPage
    {
        public MainCallPage()
        {
        }
    }
}
