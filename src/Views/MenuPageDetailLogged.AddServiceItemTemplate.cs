/*
 * Builds the list item template for an "add" tile: a square, rounded white card with a drop
 * shadow, holding a plus sign over a localized Add label. CreateAddServiceItemTemplate wraps
 * CreateAddServiceItemView as the template's factory. Tapping the tile runs the page's
 * ServicesItemCommand with the bound item as parameter.
 */
using JaldeZo.Controls;
using JaldeZo.Effects;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class MenuPageDetailLogged : ContentPage, IPageLifeCycle
    {
        private DataTemplate CreateAddServiceItemTemplate()
        {
            // Passing the method itself lets the template call it for each item it realizes, so
            // every item gets its own view tree and gesture recognizer.
            return new DataTemplate(CreateAddServiceItemView);
        }

        private View CreateAddServiceItemView()
        {
            var tapGesture = new TapGestureRecognizer();
            // The command is bound to the page through source: this, because the tile's binding
            // context is the list item. The "." binding on the next line passes that item as the
            // command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ServicesItemCommand", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var plusLabel = new Label
            {
                FontSize = 40,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "+",
                TextColor = Color.LightGray,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var addLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicationResource.Add,
                TextColor = Color.LightGray,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Font size is bound to FontSize16 on the item's binding context rather than set as a
            // fixed value like the plus sign's 40.
            addLabel.SetBinding(Label.FontSizeProperty, new Binding("FontSize16"));

            // Negative spacing pulls the "+" and the Add text closer together.
            var labelStack = new StackLayout
            {
                Spacing = -5,
                VerticalOptions = LayoutOptions.Center
            };
            // Row 1 with span 2 covers both star rows, and column 1 is the 96* column, so the
            // labels sit inside the fixed 2- and 5-unit edge cells.
            Grid.SetRow(labelStack, 1);
            Grid.SetRowSpan(labelStack, 2);
            Grid.SetColumn(labelStack, 1);
            labelStack.Children.Add(plusLabel);
            labelStack.Children.Add(addLabel);

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            // After the two fixed 5-unit rows, the remaining height is split 35:60 between these
            // star rows.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            grid.Children.Add(labelStack);

            var roundedView = new RoundedContentView
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                FlowDirection = FlowDirection.MatchParent
            };
            roundedView.SetValue(RoundedContentView.CornerRadiusProperty, 10f);
            // Built-in shadow is turned off; the visible shadow comes from ViewShadowEffect,
            // offset 7 downward at 20% black opacity.
            roundedView.SetValue(RoundedContentView.HasShadowProperty, false);
            roundedView.SetValue(RoundedContentView.ShadowElevationProperty, 1f);
            roundedView.SetValue(RoundedContentView.ShadowTranslationZProperty, 2f);
            roundedView.Effects.Add(new ViewShadowEffect
            {
                DistanceX = 0f,
                DistanceY = 7f,
                Opacity = 0.2f,
                Radius = 6f,
                Color = Color.Black
            });
            roundedView.Content = grid;

            var squareView = new SquareView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            // The gesture sits on the square view, so the whole tile responds to taps, not just
            // the labels.
            squareView.GestureRecognizers.Add(tapGesture);
            squareView.Content = roundedView;

            var container = new StackLayout
            {
                Padding = new Thickness(6),
                VerticalOptions = LayoutOptions.Center
            };
            container.Children.Add(squareView);
            return container;
        }
    }
}
