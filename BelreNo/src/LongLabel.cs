/*
 * A Label subclass that only adds a settable MaxLine count, zero by default.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class LongLabel : Label
    {
        public int MaxLine { get; set; }

        public LongLabel()
        {

        }
    }
}
