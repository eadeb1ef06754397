/*
 * Text entry carrying a ShowBorder flag, which defaults to true.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseEntry : Entry
    {
        public bool ShowBorder { get; set; } = true;
    }
}
