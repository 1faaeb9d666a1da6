/*
 * A tappable frame with rounded corners and centred white title text bound to TitleText; a tap
 * anywhere on the view raises ButtonTapped.
 */
using System;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>The app's gold call-to-action button: a title on a rounded frame; tapping raises ButtonTapped.</summary>
    public class GoldButton : ContentView
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(GoldButton), string.Empty);

        public event EventHandler ButtonTapped;

        public GoldButton()
        {
            var title = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
            // Binds with source set to this control, so the label follows TitleText and not the
            // inherited BindingContext.
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
            Content = new Frame { Content = title, CornerRadius = 20, Padding = new Thickness(10), HasShadow = false };
            // The frame's colour comes from the themeColor dynamic resource, so it changes when
            // that resource changes.
            Content.SetDynamicResource(BackgroundColorProperty, "themeColor");
            var tap = new TapGestureRecognizer();
            // Forwards the tap's own event arguments, while the arrow buttons send
            // EventArgs.Empty.
            tap.Tapped += (s, e) => ButtonTapped?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }
    }
}
