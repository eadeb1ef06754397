/*
 * Image that raises Clicked and runs Command like a button (it is a Forms ImageButton). IconColor
 * and ImageFillColor are tint colors and WithTheme / IsTintWithResourceColor say whether the theme
 * colors tint it; they are kept for the platform renderer and not drawn here.
 */
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class BaseImage : ImageButton
    {
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(BaseImage), Color.Default);

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public static readonly BindableProperty ImageFillColorProperty = BindableProperty.Create(nameof(ImageFillColor), typeof(Color), typeof(BaseImage), Color.Default);

        public Color ImageFillColor
        {
            get => (Color)GetValue(ImageFillColorProperty);
            set => SetValue(ImageFillColorProperty, value);
        }

        public static readonly BindableProperty WithThemeProperty = BindableProperty.Create(nameof(WithTheme), typeof(bool), typeof(BaseImage), true);

        public bool WithTheme
        {
            get => (bool)GetValue(WithThemeProperty);
            set => SetValue(WithThemeProperty, value);
        }

        public static readonly BindableProperty IsTintWithResourceColorProperty = BindableProperty.Create(nameof(IsTintWithResourceColor), typeof(bool), typeof(BaseImage), true);

        public bool IsTintWithResourceColor
        {
            get => (bool)GetValue(IsTintWithResourceColorProperty);
            set => SetValue(IsTintWithResourceColorProperty, value);
        }
    }
}
