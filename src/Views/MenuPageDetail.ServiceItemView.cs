/*
 * Builds one tile for a grid of services, made as nested layers: an outer padded stack, a square
 * touch area, a rounded white card with a tinted drop shadow, and a grid holding a placeholder
 * icon above a caption. A tap sends the item to the ServicesItemCommand found on the page element
 * named Root. A long press sends the item's Content text to the TextToSpeechCommand of the item's
 * own binding context. The caption's text is also bound to that Content.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using JaldeZo.Controls;
using JaldeZo.Effects;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    /// <summary>
    /// The view provides for the menu detail.
    /// </summary>
    public partial class MenuPageDetail : ContentPage, IPageLifeCycle
    {
        private StackLayout CreateServiceItem()
        {
            // The tap bindings below use this element as their source, so the command path is
            // looked up on it rather than on the tile's inherited binding context.
            var root = FindByName("Root");

            var serviceItem = new StackLayout
            {
                StyleId = "ServiceItem",
                Padding = new Thickness(6),
                VerticalOptions = LayoutOptions.Center
            };

            var tile = new SquareView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            tile.SetBinding(TouchEffect.CommandProperty, new Binding("ServicesItemCommand", source: root));
            // The outer stack's BindingContext is passed here, which is the data item this tile
            // was created for.
            tile.SetBinding(TouchEffect.CommandParameterProperty, new Binding("BindingContext", source: serviceItem));
            tile.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
            tile.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("Content"));
            // TouchEffect reads this value in milliseconds, so a hold of half a second or longer
            // counts as a long press.
            tile.SetValue(TouchEffect.LongPressDurationProperty, 500);

            var card = new RoundedContentView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                FlowDirection = FlowDirection.MatchParent
            };
            card.SetValue(RoundedContentView.CornerRadiusProperty, 10f);
            card.SetValue(RoundedContentView.HasShadowProperty, false);
            card.SetValue(RoundedContentView.ShadowElevationProperty, 1f);
            card.SetValue(RoundedContentView.ShadowTranslationZProperty, 2f);
            // The shadow comes from this effect. It falls 7 units downward and is drawn at 20%
            // opacity.
            card.Effects.Add(new ViewShadowEffect
            {
                DistanceX = 0f,
                DistanceY = 7f,
                Opacity = 0.2f,
                Radius = 6f,
                Color = Color.FromHex("#BA9A3A")
            });

            var grid = new Grid();
            // The two 2-unit columns are fixed, so the single star column takes all the remaining
            // width. For example, a 100-wide card leaves 96 for the content.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            // After the two 5-unit edge rows, the remaining height is split 35:60. For example, a
            // height of 200 leaves 190, giving the icon 70 and the caption 120.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

            var icon = new Image();
            Grid.SetRow(icon, 1);
            Grid.SetColumn(icon, 1);
            // The tint comes from a dynamic resource, so the icon recolors when the theme's value
            // changes.
            icon.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            icon.Source = "ic_serviceholder.png";
            grid.Children.Add(icon);

            var caption = new Label();
            Grid.SetRow(caption, 2);
            Grid.SetColumn(caption, 1);
            caption.SetBinding(TouchEffect.CommandProperty, new Binding("ServicesItemCommand", source: root));
            // "." passes the caption's inherited binding context, which is normally the same item
            // the tile passes.
            caption.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
            caption.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
            caption.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("Content"));
            caption.SetValue(TouchEffect.LongPressDurationProperty, 500);
            caption.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
            caption.HorizontalOptions = LayoutOptions.CenterAndExpand;
            caption.HorizontalTextAlignment = TextAlignment.Center;
            caption.LineBreakMode = LineBreakMode.TailTruncation;
            // Text longer than three lines is cut off with an ellipsis at the end.
            caption.MaxLines = 3;
            caption.SetDynamicResource(VisualElement.StyleProperty, "LabelHeader");
            caption.SetBinding(Label.TextProperty, new Binding("Content"));
            caption.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
            caption.VerticalOptions = LayoutOptions.FillAndExpand;
            caption.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(caption);

            card.Content = grid;
            tile.Content = card;
            serviceItem.Children.Add(tile);
            return serviceItem;
        }
    }
}
