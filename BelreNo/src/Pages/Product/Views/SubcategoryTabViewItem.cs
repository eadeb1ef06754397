/*
 * Tab of a SubcategoryTabView.
 */
using BelreNo.Controls;

namespace BelreNo.Pages.Product.Views
{
    public class SubcategoryTabViewItem : TabViewItem
    {
    }
}
