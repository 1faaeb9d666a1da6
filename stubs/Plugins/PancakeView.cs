// Stand-in for Xamarin.Forms.PancakeView: a ContentView with its corner radius and shadow stored.
using Xamarin.Forms;

namespace Xamarin.Forms.PancakeView
{
    public class DropShadow : BindableObject
    {
        public float BlurRadius { get; set; } = 10;
        public float Opacity { get; set; } = 0.4f;
        public Point Offset { get; set; } = new Point(0, 0);
        public Color Color { get; set; } = Color.Black;
    }

    public class PancakeView : ContentView
    {
        /// <summary>
        /// Stored only and never drawn, unlike PancakeView, which rounds the corners and renders
        /// the shadow.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView), null);

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public DropShadow Shadow
        {
            get => (DropShadow)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }
    }
}
