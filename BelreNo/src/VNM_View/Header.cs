/*
 * Header template of a history list, set when its check box is ticked.
 */
using Xamarin.Forms;

namespace BelreNo.VNM_View
{
    public class Header : DataTemplate
    {
    }
}
