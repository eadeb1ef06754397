/*
 * Editor subclass that carries a border flag and a background color, which defaults to
 * transparent.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseEditor : Editor
    {
        public bool ShowBorder { get; set; }

        public Color BgColor { get; set; } = Color.Transparent;
    }
}
