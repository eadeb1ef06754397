/*
 * Subclasses Xamarin.Forms Button, adding no state or behavior beyond it.
 */
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class BaseButton : Button
    {
        public BaseButton()
        {

        }
    }
}
