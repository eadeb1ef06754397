/*
 * Editor subclass that adds nothing in shared code; its constructor is empty.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class EditorNoUnderline : Editor
    {
        public EditorNoUnderline()
        {
        }
    }
}
