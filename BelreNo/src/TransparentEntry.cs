/*
 * Entry without border or underline: a BaseEntry that starts borderless.
 */
using BelreNo.Controls;

namespace BelreNo
{
    public class TransparentEntry : BaseEntry
    {
        public TransparentEntry()
        {
            IsBorderless = true;
        }
    }
}
