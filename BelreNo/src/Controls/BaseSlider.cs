/*
 * Slider whose filled track color (LineColor) and small thumb (UseSmallThumb) are applied by the
 * Android slider renderer.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseSlider : Slider
    {
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(BaseSlider), Color.Default);

        public Color LineColor
        {
            get => (Color)GetValue(LineColorProperty);
            set => SetValue(LineColorProperty, value);
        }

        public static readonly BindableProperty UseSmallThumbProperty = BindableProperty.Create(nameof(UseSmallThumb), typeof(bool), typeof(BaseSlider), false);

        public bool UseSmallThumb
        {
            get => (bool)GetValue(UseSmallThumbProperty);
            set => SetValue(UseSmallThumbProperty, value);
        }
    }
}
