/*
 * Tab of a TabViewLine.
 */
namespace BelreNo.Controls
{
    public class TabViewLineItem : TabViewItem
    {
    }
}
