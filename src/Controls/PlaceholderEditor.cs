using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>An Editor with an underline colour (the platform renderer drew the line and the placeholder).</summary>
    public class PlaceholderEditor : Editor
    {
        /// <summary>
        /// Defaults to Color.Default. Only stored here; nothing in this class draws the line.
        /// </summary>
        public static readonly BindableProperty LineColorProperty = BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(PlaceholderEditor), Color.Default);

        public Color LineColor { get => (Color)GetValue(LineColorProperty); set => SetValue(LineColorProperty, value); }
    }
}
