/*
 * A Picker subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class FrontlinerBorderlessPicker : Picker
    {
       
    }
}
