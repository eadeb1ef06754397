/*
 * Gives every navigation page built on this class the app's dark primary colour for bar text.
 */
using FFImageLoading.Forms;
using Plugin.Settings;
using Xamarin.Forms;

namespace BelreNo
{
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage(Page root) : base(root)
        {
            this.BarTextColor = Constant.COLOR_DARK_PRIMARY;
        }
    }
}
