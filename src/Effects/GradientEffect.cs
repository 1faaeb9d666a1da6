/*
 * Routing effect resolved by the id "JaldeZo.GradientEffect", with two attached properties that a
 * platform effect reads through the static getters: a colour array and an orientation that
 * defaults to TopBottom.
 */
using JaldeZo.Enums;
using Xamarin.Forms;

namespace JaldeZo.Effects
{
    public class GradientEffect : RoutingEffect
    {
        /// <summary>
        /// The default is an empty array, so GetColors returns an empty array rather than null
        /// until colours are set.
        /// </summary>
        public static BindableProperty ColorsProperty = BindableProperty.CreateAttached("Colors", typeof(Color[]), typeof(GradientEffect), new Color[0], propertyChanged: OnPropertyChanged);

        public static BindableProperty OrientationProperty = BindableProperty.CreateAttached("Orientation", typeof(Orientation), typeof(GradientEffect), Orientation.TopBottom);

        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        public static Color[] GetColors(BindableObject view)
        {
            return (Color[])view.GetValue(ColorsProperty);
        }

        public static Orientation GetOrientation(BindableObject view)
        {
            return (Orientation)view.GetValue(OrientationProperty);
        }

        public GradientEffect() : base("JaldeZo.GradientEffect") { }
    }
}
