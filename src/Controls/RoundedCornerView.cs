/*
 * Adds a bindable fill colour, corner radius and corner choice to a Frame. The enum selects either
 * all corners or only the bottom pair; the values are stored here for the platform to use.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>The corners a RoundedCornerView rounds.</summary>
    public enum RoundedCornerSide
    {
        /// <summary>
        /// Default for CornerSide.
        /// </summary>
        All,
        Bottom
    }

    /// <summary>
    /// A frame filled with FillColor whose corners (all, or the bottom ones) are rounded by RoundedCornerRadius (drawn by the platform).
    /// </summary>
    public class RoundedCornerView : Frame
    {
        public static readonly BindableProperty RoundedCornerRadiusProperty = BindableProperty.Create(nameof(RoundedCornerRadius), typeof(double), typeof(RoundedCornerView), 0d);
        /// <summary>
        /// The fill defaults to white and is separate from the Frame's own BackgroundColor.
        /// </summary>
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(RoundedCornerView), Color.White);
        /// <summary>
        /// All corners are rounded unless the bottom-only option is set.
        /// </summary>
        public static readonly BindableProperty CornerSideProperty = BindableProperty.Create(nameof(CornerSide), typeof(RoundedCornerSide), typeof(RoundedCornerView), RoundedCornerSide.All);

        public double RoundedCornerRadius
        {
            get { return (double)GetValue(RoundedCornerRadiusProperty); }
            set { SetValue(RoundedCornerRadiusProperty, value); }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        public RoundedCornerSide CornerSide
        {
            get { return (RoundedCornerSide)GetValue(CornerSideProperty); }
            set { SetValue(CornerSideProperty, value); }
        }
    }
}
