/*
 * Tab view whose tabs are TabViewLineItem tabs (a line under the active one).
 */
namespace BelreNo.Controls
{
    public class TabViewLine : TabView
    {
    }
}
