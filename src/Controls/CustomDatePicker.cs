using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A DatePicker that shows Placeholder until a date is picked.</summary>
    public class CustomDatePicker : DatePicker
    {
        /// <summary>
        /// Defaults to null. The value is only stored here; nothing in this class draws it.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomDatePicker), null);

        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
    }
}
