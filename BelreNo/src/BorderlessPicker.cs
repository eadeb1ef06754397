using Xamarin.Forms;

namespace BelreNo
{
    public class BorderlessPicker : Picker
    {
        public BorderlessPicker()
        {
        }
    }
}
