/*
 * Builds, in code, the list-cell template for transfer-hour items: LoadDataTemplate stacks three
 * read-only caption-and-value rows above a View button and wraps them in a ViewCell. Each row
 * comes from CreateEntryGrid, which binds its value to a property of the item in the cell's
 * binding context. The button's command is found through FindReference, which searches
 * parentValues, so parentValues must be set before LoadDataTemplate runs.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
	public partial class CertificateEquivalencyHigherEducation3 : BaseView
	{
		private sealed partial class TransferHourTemplate
		{
			internal object[] parentValues;
			internal object LoadDataTemplate()
			{
				var detailsLayout = new StackLayout();
				detailsLayout.Children.Add(CreateEntryGrid(ApplicationResource.UniversityCollegeSecondary, "University_College"));
				detailsLayout.Children.Add(CreateEntryGrid(ApplicationResource.ApplicationNumber, "applicationId"));
				detailsLayout.Children.Add(CreateEntryGrid(ApplicationResource.CertificateNo, "CertificateId"));

				var viewButton = new GoldButton();
				viewButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.View);
				var tapGestureRecognizer = new TapGestureRecognizer();
				// The command comes from the BindingContext of the element named
				// "TransferHourListLayout", not from the cell, while the parameter below binds
				// TransferHourId on the item, so a tap passes that item's id to the list-level
				// command.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.ViewSelectTransferHourItemCommand", source: FindReference("TransferHourListLayout")));
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TransferHourId");
				viewButton.GestureRecognizers.Add(tapGestureRecognizer);

				var itemLayout = new StackLayout();
				itemLayout.Children.Add(detailsLayout);
				itemLayout.Children.Add(viewButton);

				var rootLayout = new StackLayout();
				rootLayout.Children.Add(itemLayout);

				return new ViewCell
				{
					View = rootLayout
				};
			}

			private static Grid CreateEntryGrid(string caption, string textPath)
			{
				var grid = new Grid
				{
					FlowDirection = FlowDirection.MatchParent,
					Margin = PlatformThickness(new Thickness(0, 5), new Thickness(0))
				};
				grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var entryLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical
				};
				Grid.SetRow(entryLayout, 0);

				var captionLabel = new Label
				{
					Text = caption,
					VerticalOptions = LayoutOptions.EndAndExpand,
					Margin = PlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
				};
				// A 500 ms long press runs TextToSpeechCommand from the label's inherited binding
				// context, passing the caption text as the parameter.
				captionLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
				captionLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
				captionLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
				captionLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
				entryLayout.Children.Add(captionLabel);

				var valueEntry = new ImageEntry
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					IsReadOnly = true,
					MaxLength = 250,
					Placeholder = caption,
					Margin = PlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
				};
				valueEntry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
				valueEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
				// The binding is TwoWay, but IsReadOnly blocks user edits, so in practice the
				// entry only shows the bound value.
				valueEntry.SetBinding(Entry.TextProperty, textPath, BindingMode.TwoWay);
				entryLayout.Children.Add(valueEntry);

				grid.Children.Add(entryLayout);
				return grid;
			}

			/// <summary>
			/// The OnPlatform is converted implicitly to a Thickness, so the value for the running
			/// platform is chosen when this returns.
			/// </summary>
			private static Thickness PlatformThickness(Thickness iOS, Thickness android)
			{
				var onPlatform = new OnPlatform<Thickness>();
				onPlatform.Platforms.Add(new On { Platform = new[] { "iOS" }, Value = iOS });
				onPlatform.Platforms.Add(new On { Platform = new[] { "Android" }, Value = android });
				return onPlatform;
			}

			private object FindReference(string name)
			{
				// Returns the first non-null match, in parentValues order; values that are not
				// Elements are skipped, and null comes back when nothing matches.
				foreach (object parent in parentValues)
				{
					if (parent is Element element)
					{
						object found = element.FindByName<object>(name);
						if (found != null)
						{
							return found;
						}
					}
				}
				return null;
			}
		}
	}
}
