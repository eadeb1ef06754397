/*
 * Area shown instead of a result list when there is nothing to show; its content comes from the
 * page's BindingContext and layout.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class EmptyStateView : ContentView
    {
    }
}
