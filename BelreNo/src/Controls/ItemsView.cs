/*
 * The list of views a TabView02 shows as its tabs, written in XAML as the children of one element.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class ItemsView : List<View>
    {
    }
}
