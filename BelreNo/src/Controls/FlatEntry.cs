/*
 * An Entry subclass that adds nothing beyond the base Entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    public class FlatEntry : Entry
    {
        public FlatEntry()
        {
        }

    }
}
