/*
 * A header filled by a frame in the theme colour, whose corner radius grows with the scroll offset
 * passed in.
 */
using System;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>
    /// The coloured page header; its bottom corners round as the page scrolls.
    /// </summary>
    public class GridHeaderView : ContentView
    {
        readonly Frame background;

        public GridHeaderView()
        {
            background = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            background.SetDynamicResource(BackgroundColorProperty, "themeColor");
            Content = background;
        }

        /// <summary>
        /// The offset is divided by 3 and clamped to 0 to 35: at 60 the radius is 20, from 105 up
        /// it stays 35, and negative offsets give 0.
        /// </summary>
        public void OnCornerChangeing(float scrollY)
        {
            background.CornerRadius = Math.Max(0, Math.Min(35, scrollY / 3));
        }
    }
}
