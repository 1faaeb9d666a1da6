/*
 * Builds in code the visual tree for one service tile and returns it: a padded StackLayout holding
 * a SquareView that wraps a white rounded card with a drop shadow, inside which a grid places a
 * placeholder image above the service name. Tapping the tile or the name passes the tile's data
 * item to ServicesItemCommand on the enclosing MenuPageDetailLogged page. Long-pressing the name
 * sends ServiceName to TextToSpeechCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;
using JaldeZo.Interfaces;
using JaldeZo.Controls;
using JaldeZo.Effects;
namespace JaldeZo.Views;

public partial class MenuPageDetailLogged : ContentPage, IPageLifeCycle
{
	private sealed partial class ServiceItemTemplate
	{
		internal object LoadDataTemplate()
		{
			// The item's BindingContext is the data item, not the page, so bindings that must
			// reach page-level commands use this ancestor lookup as their source.
			var pageSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(MenuPageDetailLogged));

			var menuPageDetailLogged = new StackLayout();
			menuPageDetailLogged.Padding = new Thickness(6);
			menuPageDetailLogged.VerticalOptions = LayoutOptions.Center;

			var squareViewControl = new SquareView();
			squareViewControl.HorizontalOptions = LayoutOptions.Fill;
			squareViewControl.VerticalOptions = LayoutOptions.Fill;

			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ServicesItemCommand", source: pageSource));
			// The "." path passes the whole bound data item as the command parameter.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			squareViewControl.GestureRecognizers.Add(tapGestureRecognizer);

			var roundedContentView = new RoundedContentView();
			roundedContentView.Padding = new Thickness(0);
			roundedContentView.BackgroundColor = Color.White;
			roundedContentView.SetValue(RoundedContentView.CornerRadiusProperty, 10f);
			roundedContentView.FlowDirection = FlowDirection.MatchParent;
			roundedContentView.SetValue(RoundedContentView.HasShadowProperty, false);
			roundedContentView.SetValue(RoundedContentView.ShadowElevationProperty, 1f);
			roundedContentView.SetValue(RoundedContentView.ShadowTranslationZProperty, 2f);

			var shadowEffect = new ViewShadowEffect { DistanceX = 0f, DistanceY = 7f, Opacity = 0.2f, Radius = 6f, Color = Color.Black };
			roundedContentView.Effects.Add(shadowEffect);

			var templatedPagesView = new Grid();
			// Fixed margins frame a star-sized middle. The rows take 5 fixed units top and bottom,
			// and the rest is split 35:60, so a 105-unit-tall grid leaves 95, giving the image 35
			// and the name 60.
			templatedPagesView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
			templatedPagesView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
			templatedPagesView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
			templatedPagesView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
			templatedPagesView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Star) });
			templatedPagesView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
			templatedPagesView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

			var serviceImage = new Image();
			Grid.SetRow(serviceImage, 1);
			Grid.SetColumn(serviceImage, 1);
			// A dynamic resource retints the icon whenever the "themeColor" resource changes.
			serviceImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
			serviceImage.Source = ImageSource.FromFile("ic_serviceholder.png");
			templatedPagesView.Children.Add(serviceImage);

			var serviceNameLabel = new Label();
			Grid.SetRow(serviceNameLabel, 2);
			Grid.SetColumn(serviceNameLabel, 1);
			serviceNameLabel.SetBinding(TouchEffect.CommandProperty, new Binding("ServicesItemCommand", source: pageSource));
			serviceNameLabel.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
			// This binding has no source, so unlike the tap commands it resolves
			// TextToSpeechCommand on the item's own BindingContext.
			serviceNameLabel.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
			serviceNameLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("ServiceName"));
			// TouchEffect reads this duration in milliseconds, so a press must be held half a
			// second to count as a long press.
			serviceNameLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
			serviceNameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
			serviceNameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
			serviceNameLabel.HorizontalTextAlignment = TextAlignment.Center;
			// Long names wrap to at most three lines, and the third ends in an ellipsis.
			serviceNameLabel.LineBreakMode = LineBreakMode.TailTruncation;
			serviceNameLabel.MaxLines = 3;
			serviceNameLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelHeader");
			serviceNameLabel.SetBinding(Label.TextProperty, new Binding("ServiceName"));
			serviceNameLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
			serviceNameLabel.VerticalOptions = LayoutOptions.FillAndExpand;
			serviceNameLabel.VerticalTextAlignment = TextAlignment.Center;
			templatedPagesView.Children.Add(serviceNameLabel);

			// The views nest inner to outer: grid into card, card into square, square into the
			// outer layout.
			roundedContentView.Content = templatedPagesView;
			squareViewControl.Content = roundedContentView;
			menuPageDetailLogged.Children.Add(squareViewControl);
			return menuPageDetailLogged;
		}
	}
}
