/*
 * Declares a BoxView subclass whose empty constructor adds nothing to the base view.
 */
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo
{
    public class ChatEntryView : BoxView
    {
        public ChatEntryView()
        {

        }
    }
}
