/*
 * Extends the standard Picker with an Image path held in a bindable property, plus ShowBorder and
 * HorizontalTextAlignment settings. This class only stores these values and draws none of them
 * itself.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BasePicker : Picker
    {
 
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(BasePicker), null, BindingMode.OneWay);
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(BasePicker), null, BindingMode.OneWay);

        /// <summary>
        /// This is a plain property rather than a bindable one, so it is meant to be set directly
        /// in code or markup.
        /// </summary>
        public bool ShowBorder { get; set; }
 
        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public Color BgColor { get; set; } = Color.Transparent;
 
    }
}
