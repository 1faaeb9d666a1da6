/*
 * Builds, in code, the layout for one AS Level subject row. It is a two-column grid: the left
 * column holds a header and text entry for the subject, and the right column holds a header and
 * entry for the score. All bindings are by property name against the row's binding context, which
 * is expected to offer Id, Subject, Score and IsRequired. Styles are dynamic resources, so they
 * follow resource changes at runtime.
 */
namespace JaldeZo.Views
{
	using Xamarin.Forms;

	public partial class ApplicationForScholarships5
	{
		/// <summary>
		/// Each call builds and returns a new Grid, typed as object.
		/// </summary>
		private object LoadDataTemplate()
		{
			// The Id is bound into its own Span so it appears inside the formatted header. For
			// example, Id 2 gives the subject resource text, a space, then "2 - AS Level".
			var subjectIdSpan = new Span();
			subjectIdSpan.SetBinding(Span.TextProperty, "Id");

			var subjectTitle = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				FormattedText =
				new FormattedString
				{
					Spans = {
						new Span { Text = JaldeZo.Resources.ApplicationResource.HighschoolSubject },
						new Span { Text = " " },
						subjectIdSpan,
						new Span { Text = " - " },
						new Span { Text = "AS Level" },
					}
				},
			};
			subjectTitle.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

			var subjectRequired = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalOptions = LayoutOptions.Start,
				Text = "*",
				TextColor = Color.Red,
			};
			// The red asterisk is visible only while the bound IsRequired is true.
			subjectRequired.SetBinding(VisualElement.IsVisibleProperty, "IsRequired");
			subjectRequired.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

			var subjectHeader = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					subjectTitle,
					subjectRequired,
				}
			};
			// The header goes in row 0 and its entry in row 1 of the same column.
			Grid.SetRow(subjectHeader, 0);
			Grid.SetColumn(subjectHeader, 0);

			// The subject is capped at 100 characters. The negative top margin (-12 on iOS, -18 on
			// Android) pulls the entry up toward its header.
			var subjectEntry = new Controls.ImageEntry
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				MaxLength = 100,
				Margin = new OnPlatform<Thickness>
				{
					Platforms =
					{
						new On { Platform = new[] { Device.iOS }, Value = new Thickness(0, -12, 0, 0) },
						new On { Platform = new[] { Device.Android }, Value = new Thickness(0, -18, 0, 0) },
					}
				},
			};
			subjectEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
			// TwoWay writes typed text back into the bound Subject.
			subjectEntry.SetBinding(Entry.TextProperty, "Subject", BindingMode.TwoWay);
			subjectEntry.SetDynamicResource(Controls.ImageEntry.TintColorProperty, "themeWithRedColor");
			Grid.SetRow(subjectEntry, 1);
			Grid.SetColumn(subjectEntry, 0);

			// Repeats the Id binding for the score header, which has no AS Level suffix.
			var scoreIdSpan = new Span();
			scoreIdSpan.SetBinding(Span.TextProperty, "Id");

			var scoreTitle = new Label
			{
				FormattedText =
				new FormattedString
				{
					Spans = {
						new Span { Text = JaldeZo.Resources.ApplicationResource.HighschoolScore },
						new Span { Text = " " },
						scoreIdSpan
					}
				},
			};
			scoreTitle.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

			var scoreRequired = new Label
			{
				Text = "*",
				TextColor = Color.Red,
			};
			scoreRequired.SetBinding(VisualElement.IsVisibleProperty, "IsRequired");

			var scoreHeader = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					scoreTitle,
					scoreRequired,
				}
			};
			Grid.SetRow(scoreHeader, 0);
			Grid.SetColumn(scoreHeader, 1);

			// The score is held as text of up to 10 characters, with the same platform margins as
			// the subject entry.
			var scoreEntry = new Controls.ImageEntry
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				MaxLength = 10,
				Margin = new OnPlatform<Thickness>
				{
					Platforms =
					{
						new On { Platform = new[] { Device.iOS }, Value = new Thickness(0, -12, 0, 0) },
						new On { Platform = new[] { Device.Android }, Value = new Thickness(0, -18, 0, 0) },
					}
				},
			};
			scoreEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
			scoreEntry.SetBinding(Entry.TextProperty, "Score", BindingMode.TwoWay);
			scoreEntry.SetDynamicResource(Controls.ImageEntry.TintColorProperty, "themeWithRedColor");
			Grid.SetRow(scoreEntry, 1);
			Grid.SetColumn(scoreEntry, 1);

			// Two star columns split the width evenly with a 12-unit gap. Position comes from the
			// attached Row and Column values, not from Children order.
			return new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
				},

				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star },
				},
				ColumnSpacing = 12,

				Children =
				{
					subjectHeader,
					subjectEntry,
					scoreHeader,
					scoreEntry
				}
			};
		}
	}
}
