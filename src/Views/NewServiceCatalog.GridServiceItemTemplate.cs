/*
 * Builds in code the view for one service tile in the catalog grid: a padded vertical stack
 * holding a rounded white card with a soft drop shadow, and inside it a fixed-size grid with a
 * theme-tinted icon above a centred, truncated service name. Taps and long presses are handled by
 * TouchEffect. Commands come from GridServiceLayout's BindingContext, while parameters come from
 * the tile's own BindingContext. Each call returns a new view tree, so it can act as a per-item
 * template.
 */
using JaldeZo.Controls;
using JaldeZo.Effects;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class NewServiceCatalog : BaseView
    {
        private View LoadServiceItemTemplate()
        {
            var gridItem = new StackLayout
            {
                StyleId = "gridItem",
                Padding = new Thickness(6),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical
            };
            // Giving GridServiceLayout as the source resolves the command against that layout's
            // context rather than the item's; without it, OpenServiceCommand would be looked up on
            // the item.
            gridItem.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenServiceCommand", source: GridServiceLayout));
            // The path BindingContext with the tile itself as source passes the whole bound item
            // as the tap parameter.
            gridItem.SetBinding(TouchEffect.CommandParameterProperty, new Binding("BindingContext", source: gridItem));
            gridItem.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.TextToSpeechCommand", source: GridServiceLayout));
            // With no source set, ServiceName is read from the tile's own BindingContext.
            gridItem.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("ServiceName"));
            // The finger must stay down 500 ms before the long-press command runs instead of the
            // tap.
            gridItem.SetValue(TouchEffect.LongPressDurationProperty, 500);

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
            card.Effects.Add(new ViewShadowEffect
            {
                DistanceX = 0f,
                DistanceY = 7f,
                Opacity = 0.2f,
                Radius = 6f,
                Color = Color.LightGray
            });

            var grid = new Grid
            {
                HeightRequest = 125,
                WidthRequest = 100
            };
            // The two 2-unit side columns leave the star column the rest; at WidthRequest 100 that
            // is 96 units for the content.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            // The 5-unit top and bottom rows leave 115 of the 125 height; the star rows split it
            // 35:70, so about 38.3 go to the icon and 76.7 to the name.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

            var serviceImage = new Image();
            Grid.SetRow(serviceImage, 1);
            Grid.SetColumn(serviceImage, 1);
            // The tint comes from a dynamic resource, so a change to "themeColor" recolours the
            // icon at runtime.
            serviceImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
            serviceImage.SetBinding(Image.SourceProperty, "LocalImage");
            grid.Children.Add(serviceImage);

            var serviceNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 4,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(serviceNameLabel, 2);
            Grid.SetColumn(serviceNameLabel, 1);
            // With no source, this long-press command is resolved on the item's BindingContext,
            // not on GridServiceLayout's as for the tile.
            serviceNameLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            serviceNameLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "ServiceName");
            serviceNameLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            serviceNameLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFont");
            serviceNameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
            serviceNameLabel.SetDynamicResource(VisualElement.StyleProperty, "themeDarkGrayToBlackColor");
            serviceNameLabel.SetBinding(Label.TextProperty, "ServiceName");
            grid.Children.Add(serviceNameLabel);

            // The grid becomes the card's only content, and the card is the stack's only child.
            card.Content = grid;
            gridItem.Children.Add(card);
            return gridItem;
        }
    }
}
