/*
 * Shadow settings held as plain properties on a routing effect resolved by the id
 * "JaldeZo.DropShadowEffect", set per effect instance instead of through attached properties.
 */
using Xamarin.Forms;

namespace JaldeZo.Effects
{
    public class ViewShadowEffect : RoutingEffect
    {
        public float Radius { get; set; }

        public Color Color { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }

        public Color ShadowColor { get; set; }

        public float Opacity { get; set; }

        public ViewShadowEffect() : base("JaldeZo.DropShadowEffect") { }
    }
}
