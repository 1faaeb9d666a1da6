/*
 * Builds the visual tree for one entry of a vertical service list in code: a padded StackLayout
 * holding a rounded, shadowed card whose grid shows a bound image, the bound service name and a
 * fixed arrow. LoadDataTemplate uses FindByName to look up the enclosing list layout in the
 * parentValues scopes. Tap and long-press commands are bound through that layout's BindingContext,
 * while each item supplies its own data as the command parameters.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using JaldeZo.Controls;
using JaldeZo.Resources;

namespace JaldeZo.Views {
	public partial class NewServiceCatalog : BaseView {
		private sealed partial class VerticalItemTemplate {
			internal object LoadDataTemplate() {
				// Looked up once per item and used as the binding source for both commands below.
				object serviceLayout = FindByName("VerticalServiceLayout");

				var verticalItem = new StackLayout();
				var nameScope = new NameScope();
				// Each generated item gets its own name scope, so registering "verticalItem" for
				// every row does not clash with other rows or the page.
				NameScope.SetNameScope(verticalItem, nameScope);
				((INameScope)nameScope).RegisterName("verticalItem", verticalItem);
				if (verticalItem.StyleId == null)
					verticalItem.StyleId = "verticalItem";
				verticalItem.Padding = new Thickness(10);
				// The command lives on the list layout's BindingContext, not on the item's data,
				// so the path starts from serviceLayout.
				verticalItem.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OpenServiceCommand", source: serviceLayout));
				// Binding the item to itself with path BindingContext passes the row's data object
				// as the tap parameter.
				verticalItem.SetBinding(TouchEffect.CommandParameterProperty, new Binding("BindingContext", source: verticalItem));
				verticalItem.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.TextToSpeechCommand", source: serviceLayout));
				// No source is given, so ServiceName resolves against the item's own
				// BindingContext.
				verticalItem.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("ServiceName"));
				verticalItem.SetValue(TouchEffect.LongPressDurationProperty, 500);
				verticalItem.Orientation = StackOrientation.Vertical;

				var card = new RoundedContentView {
					Margin = new Thickness(5, 6),
					Padding = new Thickness(0),
					BackgroundColor = Color.White,
					FlowDirection = FlowDirection.MatchParent,
					HeightRequest = 70
				};
				card.SetValue(RoundedContentView.CornerRadiusProperty, 10f);
				card.SetValue(RoundedContentView.HasShadowProperty, true);
				card.Effects.Add(new global::JaldeZo.Effects.ViewShadowEffect {
					DistanceX = 0f,
					DistanceY = 10f,
					Opacity = 0.08f,
					Radius = 5f,
					Color = Color.Gray
				});

				var grid = new Grid();
				// Star widths sum to 106, so the image column (15) gets about 14% of the width and
				// the name column (65) about 61%. The 1-star and 5-star columns only add spacing.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

				var serviceImage = new Image();
				Grid.SetColumn(serviceImage, 1);
				serviceImage.SetDynamicResource(global::Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, "themeColor");
				serviceImage.HorizontalOptions = LayoutOptions.StartAndExpand;
				serviceImage.SetBinding(Image.SourceProperty, new Binding("LocalImage"));
				grid.Children.Add(serviceImage);

				var serviceLabel = new Label();
				Grid.SetColumn(serviceLabel, 3);
				serviceLabel.SetDynamicResource(Label.FontFamilyProperty, "MainFont");
				serviceLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
				serviceLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				serviceLabel.LineBreakMode = LineBreakMode.TailTruncation;
				// Long names are cut after three lines with a trailing ellipsis instead of growing
				// the card beyond its 70-unit height request.
				serviceLabel.MaxLines = 3;
				serviceLabel.SetBinding(Label.TextProperty, new Binding("ServiceName"));
				serviceLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
				serviceLabel.VerticalOptions = LayoutOptions.Center;
				grid.Children.Add(serviceLabel);

				var arrowImage = new Image();
				Grid.SetColumn(arrowImage, 4);
				arrowImage.SetDynamicResource(global::Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, "themeColor");
				arrowImage.HorizontalOptions = LayoutOptions.EndAndExpand;
				// A fixed resource, identical for every row, unlike the bound service image.
				arrowImage.Source = ApplicationResource.Arrow;
				arrowImage.VerticalOptions = LayoutOptions.Center;
				grid.Children.Add(arrowImage);

				card.Content = grid;
				verticalItem.Children.Add(card);
				return verticalItem;
			}

			private object FindByName(string name) {
				// With no parent values there is nothing to search, so callers get null instead of
				// an exception.
				if (parentValues == null)
					return null;
				// The first parent scope holding the name wins. Parents that are not bindable or
				// have no name scope are skipped.
				foreach (object parent in parentValues) {
					if (parent is BindableObject bindable) {
						INameScope scope = NameScope.GetNameScope(bindable);
						object found = scope?.FindByName(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}
		}
	}
}
