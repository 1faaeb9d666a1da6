/*
 * Builds, on each call, a new two-column grid that shows a numbered subject field and a score
 * field side by side. Each column has a header row and an entry row below it. The headers take
 * their number from the bound Id and show a red asterisk only when IsRequired is true. The entries
 * write user input back to Subject and Score through two-way bindings. A platform-specific
 * negative top margin pulls each entry up toward its header.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationForScholarships5 : BaseView
    {
        /// <summary>
        /// All bindings use relative paths and set no source, so they resolve against whatever
        /// BindingContext the returned grid is given.
        /// </summary>
        private static View CreateSubjectScoreTemplate()
        {
            var grid = new Grid
            {
                ColumnSpacing = 12d
            };
            // Two star columns split the width equally, with subject on the left and score on the
            // right; the two Auto rows size to their headers and entries.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // For an item whose Id is 3, the title reads as the HighschoolSubject resource text,
            // then " 3 - A Level".
            var subjectTitle = new FormattedString();
            subjectTitle.Spans.Add(new Span { Text = ApplicationResource.HighschoolSubject });
            subjectTitle.Spans.Add(new Span { Text = " " });
            var subjectIdSpan = new Span();
            subjectIdSpan.SetBinding(Span.TextProperty, "Id");
            subjectTitle.Spans.Add(subjectIdSpan);
            subjectTitle.Spans.Add(new Span { Text = " - " });
            subjectTitle.Spans.Add(new Span { Text = "A Level" });

            var subjectLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Dynamic resources are looked up by key at runtime, so later changes to
            // "lblEntryBlackClr" in the resource dictionaries reach this label.
            subjectLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            subjectLabel.FormattedText = subjectTitle;

            var subjectRequiredLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start
            };
            // The asterisk is hidden whenever the bound IsRequired is false.
            subjectRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "IsRequired");
            subjectRequiredLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            subjectRequiredLabel.Text = "*";
            subjectRequiredLabel.TextColor = Color.Red;

            var subjectHeader = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal
            };
            subjectHeader.Children.Add(subjectLabel);
            subjectHeader.Children.Add(subjectRequiredLabel);
            // The two numbers are the column and the row, so this header sits in column 0, row 0.
            grid.Children.Add(subjectHeader, 0, 0);

            var subjectEntry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLength = 100
            };
            subjectEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            // With a TwoWay binding, each edit is pushed back to Subject, and input is capped at
            // 100 characters.
            subjectEntry.SetBinding(Entry.TextProperty, new Binding("Subject", BindingMode.TwoWay));
            subjectEntry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            subjectEntry.Margin = GetEntryMargin();
            grid.Children.Add(subjectEntry, 0, 1);

            // The score title has no " - A Level" suffix; for Id 3 it reads as the HighschoolScore
            // resource text, then " 3".
            var scoreTitle = new FormattedString();
            scoreTitle.Spans.Add(new Span { Text = ApplicationResource.HighschoolScore });
            scoreTitle.Spans.Add(new Span { Text = " " });
            var scoreIdSpan = new Span();
            scoreIdSpan.SetBinding(Span.TextProperty, "Id");
            scoreTitle.Spans.Add(scoreIdSpan);

            var scoreLabel = new Label();
            scoreLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            scoreLabel.FormattedText = scoreTitle;

            var scoreRequiredLabel = new Label();
            scoreRequiredLabel.SetBinding(VisualElement.IsVisibleProperty, "IsRequired");
            scoreRequiredLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            scoreRequiredLabel.Text = "*";
            scoreRequiredLabel.TextColor = Color.Red;

            var scoreHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            scoreHeader.Children.Add(scoreLabel);
            scoreHeader.Children.Add(scoreRequiredLabel);
            grid.Children.Add(scoreHeader, 1, 0);

            var scoreEntry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLength = 10
            };
            scoreEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            // Score is capped at 10 characters but still accepts any text.
            scoreEntry.SetBinding(Entry.TextProperty, new Binding("Score", BindingMode.TwoWay));
            scoreEntry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            scoreEntry.Margin = GetEntryMargin();
            // The score entry goes in column 1, row 1, under its header.
            grid.Children.Add(scoreEntry, 1, 1);

            return grid;
        }

        private static Thickness GetEntryMargin()
        {
            // iOS gets a top margin of -12 and Android gets -18. Any other platform gets
            // default(Thickness), which is zero on every side.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return new Thickness(0, -12, 0, 0);
                case Device.Android:
                    return new Thickness(0, -18, 0, 0);
                default:
                    return default(Thickness);
            }
        }
    }
}
