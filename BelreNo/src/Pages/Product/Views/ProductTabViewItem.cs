/*
 * Tab of a ProductTabView.
 */
using BelreNo.Controls;

namespace BelreNo.Pages.Product.Views
{
    public class ProductTabViewItem : TabViewItem
    {
    }
}
