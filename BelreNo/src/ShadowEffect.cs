/*
 * A drop shadow under a view, drawn by the platform effect "BelreNo.ShadowEffect": blur radius,
 * offset and colour.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base("BelreNo.ShadowEffect")
        {
        }

        public double Radius { get; set; }
        public double DistanceX { get; set; }
        public double DistanceY { get; set; }
        public Color Color { get; set; }
    }
}
