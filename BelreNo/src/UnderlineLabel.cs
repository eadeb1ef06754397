/*
 * Declares a Label subclass whose empty constructor adds nothing to Label.
 */
using BelreNo;
using Xamarin.Forms;

namespace BelreNo
{
    public class UnderlineLabel : Label
    {
        public UnderlineLabel()
        {
        }
    }
}
