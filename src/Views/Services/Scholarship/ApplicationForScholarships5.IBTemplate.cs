/*
 * Builds a view tree for one high school subject row marked "IB Diploma": a grid with two
 * equal-width columns and two auto-height rows, headings on top and text entries below. The left
 * column pairs a subject heading with an entry two-way bound to Subject, and the right column
 * pairs a score heading with an entry two-way bound to Score. Both headings show the item's Id and
 * a red asterisk that appears only while IsRequired is true. Styles and tint come from dynamic
 * resources, so they follow resource changes at runtime.
 */
using Xamarin.Forms;
using JaldeZo.Controls;
using JaldeZo.Resources;

namespace JaldeZo.Views
{
    public partial class ApplicationForScholarships5 : BaseView
    {
        private sealed partial class HighschoolSubjectTemplate
        {
            /// <summary>
            /// Creates a new grid on every call. No binding here sets a source, so each binding
            /// resolves against whatever BindingContext the returned grid is later given.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 12d,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // A negative top margin pulls each entry up toward its heading: 12 units on iOS
                // and 18 on Android. Any other platform gets a zero Thickness. Both entries share
                // this value.
                Thickness entryMargin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(0, -12, 0, 0)
                    : Device.RuntimePlatform == Device.Android
                        ? new Thickness(0, -18, 0, 0)
                        : default(Thickness);

                var subjectHeader = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(subjectHeader, 0);
                Grid.SetColumn(subjectHeader, 0);

                // Only this span carries a binding, so it is kept in a variable. With Id 3 the
                // heading reads the HighschoolSubject text, then "3 - IB Diploma".
                var subjectIdSpan = new Span();
                subjectIdSpan.SetBinding(Span.TextProperty, new Binding("Id"));

                // Each Star column gets half the width, so a long heading is cut at the end rather
                // than wrapped.
                var subjectTitle = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                subjectTitle.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                subjectTitle.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = ApplicationResource.HighschoolSubject },
                        new Span { Text = " " },
                        subjectIdSpan,
                        new Span { Text = " - " },
                        new Span { Text = "IB Diploma" }
                    }
                };
                subjectHeader.Children.Add(subjectTitle);

                var subjectRequired = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start
                };
                // The asterisk hides and shows as IsRequired changes. TextColor is set locally, so
                // the red wins over any color in the style.
                subjectRequired.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequired"));
                subjectRequired.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                subjectRequired.Text = "*";
                subjectRequired.TextColor = Color.Red;
                subjectHeader.Children.Add(subjectRequired);
                grid.Children.Add(subjectHeader);

                // The subject text is capped at 100 characters. The score entry further down
                // allows only 10.
                var subjectEntry = new ImageEntry
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    MaxLength = 100
                };
                Grid.SetRow(subjectEntry, 1);
                Grid.SetColumn(subjectEntry, 0);
                subjectEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                // TwoWay sends each edit back to the item's Subject property, so values typed here
                // reach the bound data.
                subjectEntry.SetBinding(Entry.TextProperty, new Binding("Subject", BindingMode.TwoWay));
                subjectEntry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
                subjectEntry.Margin = entryMargin;
                grid.Children.Add(subjectEntry);

                var scoreHeader = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(scoreHeader, 0);
                Grid.SetColumn(scoreHeader, 1);

                var scoreTitleSpan = new Span { Text = ApplicationResource.HighschoolScore };
                // The style is set on this span as well as on its label, so the label-level
                // resource is not the only one applied.
                scoreTitleSpan.SetDynamicResource(Span.StyleProperty, "lblEntryBlackClr");

                var scoreIdSpan = new Span();
                scoreIdSpan.SetDynamicResource(Span.StyleProperty, "lblEntryBlackClr");
                // This Id binding is separate from the one in the subject heading, so both
                // headings always show the same number.
                scoreIdSpan.SetBinding(Span.TextProperty, new Binding("Id"));

                var scoreTitle = new Label();
                scoreTitle.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                scoreTitle.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        scoreTitleSpan,
                        new Span { Text = " " },
                        scoreIdSpan
                    }
                };
                scoreHeader.Children.Add(scoreTitle);

                var scoreRequired = new Label();
                scoreRequired.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequired"));
                scoreRequired.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                scoreRequired.Text = "*";
                scoreRequired.TextColor = Color.Red;
                scoreHeader.Children.Add(scoreRequired);
                grid.Children.Add(scoreHeader);

                var scoreEntry = new ImageEntry
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    MaxLength = 10
                };
                Grid.SetRow(scoreEntry, 1);
                Grid.SetColumn(scoreEntry, 1);
                scoreEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                // Score is bound as entered text, so any parsing or range check happens wherever
                // Score is set.
                scoreEntry.SetBinding(Entry.TextProperty, new Binding("Score", BindingMode.TwoWay));
                scoreEntry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
                scoreEntry.Margin = entryMargin;
                grid.Children.Add(scoreEntry);

                // The grid goes back with no BindingContext of its own and gets its data from
                // whatever later assigns one.
                return grid;
            }
        }
    }
}
