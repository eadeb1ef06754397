/*
 * Rounds the corners of a view: setting CornerRadius or Color on a view adds the platform effect
 * "BelreNo.RoundCornersEffect", which reads both values from the view.
 */
using System.Linq;
using Xamarin.Forms;

namespace BelreNo.Effects
{
    public static class RoundCornersEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(double), typeof(RoundCornersEffect), 0d, propertyChanged: OnChanged);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(RoundCornersEffect), Color.Default, propertyChanged: OnChanged);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);
        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);
        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);
        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);

        static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is View view && !view.Effects.OfType<RoundCornersRoutingEffect>().Any())
                view.Effects.Add(new RoundCornersRoutingEffect());
        }

        class RoundCornersRoutingEffect : RoutingEffect
        {
            public RoundCornersRoutingEffect() : base("BelreNo.RoundCornersEffect")
            {
            }
        }
    }
}
