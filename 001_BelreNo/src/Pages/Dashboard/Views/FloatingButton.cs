/*
 * Round image button floating over the dashboard.
 */
using Xamarin.Forms;

namespace BelreNo.Pages.Dashboard.Views
{
    public class FloatingButton : ImageButton
    {
    }
}
