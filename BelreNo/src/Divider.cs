/*
 * Thin separator line.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class Divider : BoxView
    {
        public Divider()
        {
            HeightRequest = 1;
        }
    }
}
