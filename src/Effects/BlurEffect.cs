/*
 * Routing effect resolved by the id "JaldeZo.BlurEffect"; the attached Radius property defaults to
 * 0 and is read through GetRadius.
 */
using Xamarin.Forms;

namespace JaldeZo.Effects
{
    public class BlurEffect : RoutingEffect
	{
		public static float GetRadius(BindableObject view)
		{
			return (float)view.GetValue(RadiusProperty);
		}

		public static BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(float), typeof(BlurEffect), 0.0f);

		public BlurEffect() : base("JaldeZo.BlurEffect") { }
	}
}
