/*
 * An Entry with bindable settings for a side image, its alignment, a tint, a placeholder font and
 * an underline switch. The class only stores these values and draws nothing itself.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>An Entry with a small image (e.g. the required-field asterisk) on one side, tinted by TintColor.</summary>
    public class ImageEntry : Entry
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(ImageEntry), null);
        /// <summary>
        /// ImageAlignment is a free string that defaults to "Left"; nothing here limits it to known
        /// values.
        /// </summary>
        public static readonly BindableProperty ImageAlignmentProperty = BindableProperty.Create(nameof(ImageAlignment), typeof(string), typeof(ImageEntry), "Left");
        /// <summary>
        /// The default is Color.Default, meaning no tint has been chosen.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(ImageEntry), Color.Default);
        /// <summary>
        /// PlaceholderFontFamily is separate from the entry's own FontFamily and defaults to null.
        /// </summary>
        public static readonly BindableProperty PlaceholderFontFamilyProperty = BindableProperty.Create(nameof(PlaceholderFontFamily), typeof(string), typeof(ImageEntry), null);
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty HideUnderlineProperty = BindableProperty.Create(nameof(HideUnderline), typeof(bool), typeof(ImageEntry), false);

        public string Image { get => (string)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
        public string ImageAlignment { get => (string)GetValue(ImageAlignmentProperty); set => SetValue(ImageAlignmentProperty, value); }
        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
        public string PlaceholderFontFamily { get => (string)GetValue(PlaceholderFontFamilyProperty); set => SetValue(PlaceholderFontFamilyProperty, value); }
        public bool HideUnderline { get => (bool)GetValue(HideUnderlineProperty); set => SetValue(HideUnderlineProperty, value); }
    }
}
