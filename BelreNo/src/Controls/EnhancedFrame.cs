/*
 * Frame subclass with no added members; its constructor does nothing.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class EnhancedFrame : Frame
    {
        public EnhancedFrame()
        {
        }

    }
}
