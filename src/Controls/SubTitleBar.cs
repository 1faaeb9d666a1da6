/*
 * Shows a sub-title inside a shadowless Frame whose border colour and padding follow the control's
 * own properties. Each inner binding uses the control itself as its source, so the values track
 * these properties rather than the inherited BindingContext.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A bordered bar under a page's title that shows a sub-title.</summary>
    public class SubTitleBar : ContentView
    {
        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(SubTitleBar), null);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SubTitleBar), Color.Default);
        /// <summary>
        /// ImagePadding is applied as the frame's Padding around the sub-title label.
        /// </summary>
        public static readonly BindableProperty ImagePaddingProperty = BindableProperty.Create(nameof(ImagePadding), typeof(Thickness), typeof(SubTitleBar), default(Thickness));

        public string SubTitle { get => (string)GetValue(SubTitleProperty); set => SetValue(SubTitleProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Thickness ImagePadding { get => (Thickness)GetValue(ImagePaddingProperty); set => SetValue(ImagePaddingProperty, value); }

        public SubTitleBar()
        {
            var title = new Label();
            // With source set to this, the label follows SubTitle even when the control's
            // BindingContext is a view model.
            title.SetBinding(Label.TextProperty, new Binding(nameof(SubTitle), source: this));
            var frame = new Frame { HasShadow = false, Content = title };
            frame.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            frame.SetBinding(PaddingProperty, new Binding(nameof(ImagePadding), source: this));
            Content = frame;
        }
    }
}
