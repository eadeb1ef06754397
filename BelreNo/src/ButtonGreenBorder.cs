/*
 * Subclasses the Forms Button, adding a plain settable Padding thickness value.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class ButtonGreenBorder : Button
    {
        public Thickness Padding { get; set; }
    }
}
