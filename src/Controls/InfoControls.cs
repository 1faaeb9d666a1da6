/*
 * Small controls for information pages: empty subclasses of Image, WebView and CollectionView, a
 * Label fixed to HTML text, a white button with a title and a description that raises
 * ButtonTapped, and an accordion section whose tappable header shows or hides its body. The
 * composite controls bind their child labels to their own bindable properties with the source set
 * to the control. Values therefore come from the control's properties, not from the inherited
 * BindingContext, so a page sets or binds those properties on the control itself.
 */
using System;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>An image (the back buttons of the information pages).</summary>
    public class CustomImage : Image
    {
    }

    /// <summary>A label whose text is HTML (about us, policies).</summary>
    public class HTMLLabel : Label
    {
        public HTMLLabel()
        {
            // Set once in the constructor; Text is then rendered as HTML, and a later TextType
            // assignment replaces this setting.
            TextType = TextType.Html;
        }
    }

    /// <summary>A web view that takes the height of its content (service card sections).</summary>
    public class ResizeableWebView : WebView
    {
    }

    /// <summary>A collection view (the catalogue's grouped service grid).</summary>
    public class CustomCollectionView : CollectionView
    {
    }

    /// <summary>A white button with a title, an optional description and an arrow; tapping it raises ButtonTapped.</summary>
    public class WhiteButtonwitharrow : ContentView
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(WhiteButtonwitharrow), null);
        public static readonly BindableProperty DescriptionTextProperty = BindableProperty.Create(nameof(DescriptionText), typeof(string), typeof(WhiteButtonwitharrow), null);

        public event EventHandler ButtonTapped;

        public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
        public string DescriptionText { get => (string)GetValue(DescriptionTextProperty); set => SetValue(DescriptionTextProperty, value); }

        /// <summary>
        /// The tap recognizer is added to the ContentView itself, not to the inner layout, so taps
        /// on the padding also raise ButtonTapped.
        /// </summary>
        public WhiteButtonwitharrow()
        {
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionText), source: this));
            var tap = new TapGestureRecognizer();
            // Sends EventArgs.Empty, not the tap's own arguments.
            tap.Tapped += (s, e) => ButtonTapped?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
            Content = new StackLayout { BackgroundColor = Color.White, Padding = 10, Children = { title, description } };
        }
    }

    /// <summary>One question and answer: the header shows HeaderText, tapping it shows or hides BodyText.</summary>
    public class AccordionSectionView : StackLayout
    {
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(AccordionSectionView), null);
        public static readonly BindableProperty BodyTextProperty = BindableProperty.Create(nameof(BodyText), typeof(string), typeof(AccordionSectionView), null);
        /// <summary>
        /// The default binding mode is two-way, so a bound view-model value is updated when the
        /// header toggles it.
        /// </summary>
        public static readonly BindableProperty IsBodyVisibleProperty = BindableProperty.Create(nameof(IsBodyVisible), typeof(bool), typeof(AccordionSectionView), false, BindingMode.TwoWay);
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(AccordionSectionView), Color.Black);
        public static readonly BindableProperty BodyTextColorProperty = BindableProperty.Create(nameof(BodyTextColor), typeof(Color), typeof(AccordionSectionView), Color.Black);
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(AccordionSectionView), Color.Default);
        public static readonly BindableProperty HeaderOpenedBackgroundColorProperty = BindableProperty.Create(nameof(HeaderOpenedBackgroundColor), typeof(Color), typeof(AccordionSectionView), Color.Default);

        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public string BodyText { get => (string)GetValue(BodyTextProperty); set => SetValue(BodyTextProperty, value); }
        public bool IsBodyVisible { get => (bool)GetValue(IsBodyVisibleProperty); set => SetValue(IsBodyVisibleProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public Color BodyTextColor { get => (Color)GetValue(BodyTextColorProperty); set => SetValue(BodyTextColorProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color HeaderOpenedBackgroundColor { get => (Color)GetValue(HeaderOpenedBackgroundColorProperty); set => SetValue(HeaderOpenedBackgroundColorProperty, value); }

        public AccordionSectionView()
        {
            // Zero spacing keeps the body flush under its header.
            Spacing = 0;
            var header = new Label();
            // Header text, text colour and background each bind to this view's properties, so
            // changing them later updates the label.
            header.SetBinding(Label.TextProperty, new Binding(nameof(HeaderText), source: this));
            header.SetBinding(Label.TextColorProperty, new Binding(nameof(HeaderTextColor), source: this));
            header.SetBinding(BackgroundColorProperty, new Binding(nameof(HeaderBackgroundColor), source: this));
            var tap = new TapGestureRecognizer();
            // Each tap flips the flag. Since it starts false, the first tap opens the body and the
            // second closes it.
            tap.Tapped += (s, e) => IsBodyVisible = !IsBodyVisible;
            header.GestureRecognizers.Add(tap);
            var body = new Label();
            body.SetBinding(Label.TextProperty, new Binding(nameof(BodyText), source: this));
            body.SetBinding(Label.TextColorProperty, new Binding(nameof(BodyTextColor), source: this));
            // Visibility follows IsBodyVisible directly, so setting it in code or through a
            // binding also opens or closes the section.
            body.SetBinding(IsVisibleProperty, new Binding(nameof(IsBodyVisible), source: this));
            Children.Add(header);
            Children.Add(body);
        }
    }
}
