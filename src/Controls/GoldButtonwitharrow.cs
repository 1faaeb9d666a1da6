/*
 * Defines a frame that shows a white title and description bound to the control's own properties,
 * with a tap on the view raising ButtonTapped. Its layout holds only the two labels stacked in a
 * rounded, themed frame. The same code also declares an empty Frame subclass.
 */
using System;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>The gold call-to-action button with a title, a description and an arrow; tapping it raises ButtonTapped.</summary>
    public class GoldButtonwitharrow : ContentView
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(GoldButtonwitharrow), null);
        public static readonly BindableProperty DescriptionTextProperty = BindableProperty.Create(nameof(DescriptionText), typeof(string), typeof(GoldButtonwitharrow), null);

        public event EventHandler ButtonTapped;

        public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
        public string DescriptionText { get => (string)GetValue(DescriptionTextProperty); set => SetValue(DescriptionTextProperty, value); }

        public GoldButtonwitharrow()
        {
            var title = new Label { TextColor = Color.White };
            // Binding with source set to this control ties each label to TitleText or
            // DescriptionText, not to the BindingContext, so callers set or bind those properties
            // directly.
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
            var description = new Label { TextColor = Color.White };
            description.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionText), source: this));
            Content = new Frame { CornerRadius = 10, HasShadow = false, Content = new StackLayout { Children = { title, description } } };
            // The background comes from the themeColor dynamic resource and follows changes to it.
            Content.SetDynamicResource(BackgroundColorProperty, "themeColor");
            var tap = new TapGestureRecognizer();
            // Sends EventArgs.Empty rather than the tap's own arguments.
            tap.Tapped += (s, e) => ButtonTapped?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }
    }

    /// <summary>A frame (the rounded biometric sign-in button).</summary>
    public class CustomFrame : Frame
    {
    }
}
