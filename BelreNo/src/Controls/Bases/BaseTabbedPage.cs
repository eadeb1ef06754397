/*
 * Tabbed page whose platform renderer raises TabReselected when the selected tab is tapped again.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class BaseTabbedPage : TabbedPage
    {
        public event EventHandler<object> TabReselected;
    }
}
