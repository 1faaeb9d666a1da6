/*
 * Builds the view for one header tab: a vertical StackLayout holding a centered white label bound
 * to the item's Name, with a 4-unit bar beneath it. While the item's IsSelected matches the
 * triggers, the label turns dark gray, bold and size 14, and the bar is shown. Tapping a tab sends
 * its data item to ChangeSelectedHeaderCommand on the BindingContext of the element named "Root",
 * which FindReference looks up through the name scopes in parentValues.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.Views.MyApplication {
	public partial class MyApplicationPage : global::Xamarin.Forms.ContentPage {
		private sealed partial class HeaderTabTemplate {
			internal object LoadDataTemplate()
			{
				DataTrigger selectedLabelTrigger;
				StackLayout headerItem;
				DataTrigger selectedLineTrigger;
				BoxView selectionLine;
				headerItem = new StackLayout();
				var tapGesture = new TapGestureRecognizer();
				// FindReference runs once here, while the template is built, so the "Root" lookup
				// depends on what parentValues holds at that moment.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChangeSelectedHeaderCommand", source: FindReference("Root")));
				// Binding to headerItem's own BindingContext passes this tab's data item as the
				// parameter, so the command knows which header was tapped.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: headerItem));
				headerItem.GestureRecognizers.Add(tapGesture);
				var label = new global::Xamarin.Forms.Label {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.NoWrap,
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetDynamicResource(Label.FontSizeProperty, "FontSize12");
				label.SetBinding(Label.TextProperty, "Name");
				// When IsSelected stops matching, the trigger's setters are undone and the label
				// goes back to the white, FontSize12 values set above.
				selectedLabelTrigger = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.Label)) {
					Binding = new Binding("IsSelected"),
					Value = "true"
				};
				selectedLabelTrigger.Setters.Add(new Setter {
					Property = Label.TextColorProperty,
					Value = new DynamicResource("darkGrayColor")
				});
				selectedLabelTrigger.Setters.Add(new Setter {
					Property = Label.FontSizeProperty,
					Value = new DynamicResource("FontSize14")
				});
				selectedLabelTrigger.Setters.Add(new Setter {
					Property = Label.FontAttributesProperty,
					Value = FontAttributes.Bold
				});
				label.Triggers.Add(selectedLabelTrigger);
				headerItem.Children.Add(label);
				// The bar starts hidden, and only the trigger below shows it, so it marks just the
				// matching item.
				selectionLine = new global::Xamarin.Forms.BoxView {
					HeightRequest = 4d,
					IsVisible = false,
					VerticalOptions = LayoutOptions.End
				};
				selectionLine.SetDynamicResource(VisualElement.BackgroundColorProperty, "themeDarkColor");
				selectedLineTrigger = new global::Xamarin.Forms.DataTrigger(typeof(global::Xamarin.Forms.BoxView)) {
					Binding = new Binding("IsSelected"),
					Value = "true"
				};
				selectedLineTrigger.Setters.Add(new Setter {
					Property = VisualElement.IsVisibleProperty,
					Value = true
				});
				selectionLine.Triggers.Add(selectedLineTrigger);
				headerItem.Children.Add(selectionLine);
				// Each instance gets its own name scope, so every tab can register "headerItem"
				// without clashing with the others.
				NameScope.SetNameScope(headerItem, new NameScope());
				NameScope.GetNameScope(headerItem).RegisterName("headerItem", headerItem);
				if (headerItem.StyleId == null)
					headerItem.StyleId = "headerItem";
				headerItem.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
				headerItem.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
				headerItem.SetValue(VisualElement.WidthRequestProperty, 120d);
				return headerItem;
			}

			/// <summary>
			/// Returns the first match in parentValues order and skips entries that are not
			/// bindable or have no name scope.
			/// </summary>
			private object FindReference(string name)
			{
				if (parentValues == null)
					return null;
				foreach (var value in parentValues)
				{
					if (value is BindableObject bindable)
					{
						var scope = NameScope.GetNameScope(bindable);
						var found = scope?.FindByName(name);
						if (found != null)
							return found;
					}
				}
				// Also reached when no scope holds the name.
				return null;
			}
		}
	}
}
