/*
 * A Label subtype adding no behavior of its own.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class SingleLineLabel : Label
    {
        public SingleLineLabel() { }
    }
}
