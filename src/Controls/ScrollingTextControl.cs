using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A page title that scrolls when it is too long: here a one-line label showing Title.</summary>
    public class ScrollingTextControl : ContentView
    {
        /// <summary>
        /// Each change copies the new Title into the label, and setting null clears it. The label
        /// stays empty until Title is first set.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ScrollingTextControl), null,
            propertyChanged: (b, o, n) => ((ScrollingTextControl)b)._label.Text = (string)n);

        readonly Label _label = new Label();

        public ScrollingTextControl()
        {
            Content = _label;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }
}
