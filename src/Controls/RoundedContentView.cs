/*
 * Declares bindable corner-radius and shadow settings on a ContentView. This code only stores the
 * values for whatever reads them; no drawing happens here.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>
    /// A content view with rounded corners and an optional shadow (drawn by the platform).
    /// </summary>
    public class RoundedContentView : ContentView
    {
        /// <summary>
        /// All four properties default to zero or false, so an unset view has no radius and no
        /// shadow values.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(RoundedContentView), 0f);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(RoundedContentView), false);
        public static readonly BindableProperty ShadowElevationProperty = BindableProperty.Create(nameof(ShadowElevation), typeof(float), typeof(RoundedContentView), 0f);
        public static readonly BindableProperty ShadowTranslationZProperty = BindableProperty.Create(nameof(ShadowTranslationZ), typeof(float), typeof(RoundedContentView), 0f);

        /// <summary>
        /// The wrappers read and write through the bindable store, so XAML, styles and bindings all
        /// set the same values.
        /// </summary>
        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        public float ShadowElevation
        {
            get { return (float)GetValue(ShadowElevationProperty); }
            set { SetValue(ShadowElevationProperty, value); }
        }

        public float ShadowTranslationZ
        {
            get { return (float)GetValue(ShadowTranslationZProperty); }
            set { SetValue(ShadowTranslationZProperty, value); }
        }
    }
}
