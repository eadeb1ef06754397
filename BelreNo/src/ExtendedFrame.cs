/*
 * Frame whose shadow blur (ShadowRadius) and opacity (ShadowOpacity) are drawn by the platform.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class ExtendedFrame : Frame
    {
        public static readonly BindableProperty ShadowRadiusProperty = BindableProperty.Create(nameof(ShadowRadius), typeof(double), typeof(ExtendedFrame), 0d);

        public double ShadowRadius
        {
            get => (double)GetValue(ShadowRadiusProperty);
            set => SetValue(ShadowRadiusProperty, value);
        }

        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(ExtendedFrame), 0d);

        public double ShadowOpacity
        {
            get => (double)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }
    }
}
