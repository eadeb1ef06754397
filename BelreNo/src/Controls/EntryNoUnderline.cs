/*
 * Entry subclass that sets black text, a 35-unit height request and a 250-character limit when
 * constructed, and adds a bindable PlaceholderFontFamily string.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class EntryNoUnderline : Entry
    {
        /// <summary>
        /// Defaults to null, and bindings are two-way unless they say otherwise.
        /// </summary>
        public readonly static BindableProperty PlaceholderFontFamilyProperty =
                             BindableProperty.Create(nameof(PlaceholderFontFamily), typeof(string), typeof(EntryNoUnderline), null, BindingMode.TwoWay);

        public string PlaceholderFontFamily
        {
            get { return (string)GetValue(PlaceholderFontFamilyProperty); }
            set { SetValue(PlaceholderFontFamilyProperty, value); }
        }

        public EntryNoUnderline()
        {
            TextColor = Color.Black;
            HeightRequest = 35;

            MaxLength = 250;
        }
    }
}
