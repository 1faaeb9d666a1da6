/*
 * Builds in code the visual tree for one O Level subject row: a Grid of two equal columns and two
 * rows, with captions on top and text entries below. The left caption joins a localized subject
 * text, the bound Id and a fixed "O Level" suffix. The right caption joins a localized score text
 * and the Id. Each caption is followed by a red asterisk that is shown only when the bound
 * IsRequired is true. The entries write user input back to Subject and Score on the binding
 * context, and styles and tint come from dynamic resources, so they follow later changes to the
 * resource dictionaries.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class ApplicationForScholarships5 : BaseView
    {
        /// <summary>
        /// Static and without shared state, so each call returns a new Grid with its own controls
        /// and bindings. The Func&lt;object&gt; shape matches what a Xamarin.Forms DataTemplate
        /// constructor accepts.
        /// </summary>
        private static object LoadHighschoolSubjectTemplate()
        {
            // Two star columns split the width left after spacing evenly; a 312-wide grid with
            // ColumnSpacing 12 gives each column 150. The Auto rows size to the caption row and
            // the entry row.
            Grid target = new Xamarin.Forms.Grid();
            target.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            target.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            target.ColumnSpacing = 12d;
            target.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            target.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // A horizontal stack keeps the asterisk right after the caption text, and Start stops
            // the stack stretching across the column.
            StackLayout stackLayout = new Xamarin.Forms.StackLayout();
            stackLayout.SetValue(Xamarin.Forms.Grid.RowProperty, (object)0);
            stackLayout.SetValue(Xamarin.Forms.Grid.ColumnProperty, (object)0);
            stackLayout.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            stackLayout.Orientation = Xamarin.Forms.StackOrientation.Horizontal;

            Label label = new Xamarin.Forms.Label();
            label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            label.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            // TailTruncation cuts a long caption with an ellipsis instead of wrapping it, so row 0
            // stays one line high.
            label.LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation;
            label.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "lblEntryBlackClr");

            // Only the third span is bound. With a subject caption of "Subject" and Id 2 the label
            // reads "Subject 2 - O Level".
            FormattedString formattedString = new Xamarin.Forms.FormattedString();
            Span span = new Xamarin.Forms.Span();
            span.SetValue(Xamarin.Forms.Span.TextProperty, ApplicationResource.HighschoolSubject);
            formattedString.Spans.Add(span);

            Span span2 = new Xamarin.Forms.Span();
            span2.SetValue(Xamarin.Forms.Span.TextProperty, (object)" ");
            formattedString.Spans.Add(span2);

            Span span3 = new Xamarin.Forms.Span();
            // Span bindings resolve against the inherited binding context, the item given to the
            // Grid. The path is a string, so renaming Id on the model breaks this silently.
            span3.SetBinding(Xamarin.Forms.Span.TextProperty, "Id");
            formattedString.Spans.Add(span3);

            Span span4 = new Xamarin.Forms.Span();
            span4.SetValue(Xamarin.Forms.Span.TextProperty, (object)" - ");
            formattedString.Spans.Add(span4);

            Span span5 = new Xamarin.Forms.Span();
            span5.SetValue(Xamarin.Forms.Span.TextProperty, (object)"O Level");
            formattedString.Spans.Add(span5);

            label.SetValue(Xamarin.Forms.Label.FormattedTextProperty, formattedString);
            stackLayout.Children.Add(label);

            Label label2 = new Xamarin.Forms.Label();
            label2.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            label2.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            // The asterisk appears only when IsRequired is true on the bound item.
            label2.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsRequired");
            label2.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "lblEntryBlackClr");

            label2.SetValue(Xamarin.Forms.Label.TextProperty, (object)"*");
            // A locally set TextColor overrides any colour from the dynamic style, so the asterisk
            // stays red whatever the style sets.
            label2.SetValue(Xamarin.Forms.Label.TextColorProperty, (object)Xamarin.Forms.Color.Red);
            stackLayout.Children.Add(label2);
            target.Children.Add(stackLayout);

            ImageEntry imageEntry = new JaldeZo.Controls.ImageEntry();
            imageEntry.SetValue(Xamarin.Forms.Grid.RowProperty, (object)1);
            imageEntry.SetValue(Xamarin.Forms.Grid.ColumnProperty, (object)0);
            imageEntry.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            imageEntry.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
            // Limits the subject entry to 100 characters. The score entry below allows 10.
            imageEntry.MaxLength = 100;
            imageEntry.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "ImageEntryStyle");

            // TwoWay pushes each edit back into Subject on the bound item, and changes to Subject
            // update the entry.
            imageEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, "Subject", Xamarin.Forms.BindingMode.TwoWay);
            imageEntry.SetDynamicResource(JaldeZo.Controls.ImageEntry.TintColorProperty, "themeWithRedColor");

            // A negative top margin pulls the entry up toward its caption: 12 units on iOS and 18
            // on Android. No platform has a Default set, so any other platform gets a zero
            // Thickness.
            var l = new Xamarin.Forms.OnPlatform<Xamarin.Forms.Thickness>();
            l.Platforms.Add(new On()
            {
                Platform = new List<string>(1) {
                    "iOS"
                },
                Value = new Thickness(0, -12, 0, 0)
            });

            l.Platforms.Add(new On()
            {
                Platform = new List<string>(1) {
                    "Android"
                },
                Value = new Thickness(0, -18, 0, 0)
            });
            // The cast picks the value for the running platform once, so the margin is fixed when
            // the row is built.
            imageEntry.SetValue(Xamarin.Forms.View.MarginProperty, (object)(Xamarin.Forms.Thickness)l);
            target.Children.Add(imageEntry);

            // The right-hand caption repeats the left pattern but sets no font size or truncation,
            // so its size and wrapping come only from the style.
            StackLayout stackLayout2 = new Xamarin.Forms.StackLayout();
            stackLayout2.SetValue(Xamarin.Forms.Grid.RowProperty, (object)0);
            stackLayout2.SetValue(Xamarin.Forms.Grid.ColumnProperty, (object)1);
            stackLayout2.Orientation = Xamarin.Forms.StackOrientation.Horizontal;

            Label label3 = new Xamarin.Forms.Label();
            label3.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "lblEntryBlackClr");

            FormattedString formattedString2 = new Xamarin.Forms.FormattedString();
            Span span6 = new Xamarin.Forms.Span();
            span6.SetValue(Xamarin.Forms.Span.TextProperty, ApplicationResource.HighschoolScore);
            formattedString2.Spans.Add(span6);

            Span span7 = new Xamarin.Forms.Span();
            span7.SetValue(Xamarin.Forms.Span.TextProperty, (object)" ");
            formattedString2.Spans.Add(span7);

            Span span8 = new Xamarin.Forms.Span();
            // The same Id binding, without the "O Level" suffix, so both captions in one row carry
            // the same number.
            span8.SetBinding(Xamarin.Forms.Span.TextProperty, "Id");
            formattedString2.Spans.Add(span8);
            label3.SetValue(Xamarin.Forms.Label.FormattedTextProperty, (object)formattedString2);
            stackLayout2.Children.Add(label3);

            Label label4 = new Xamarin.Forms.Label();
            label4.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsRequired");
            label4.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "lblEntryBlackClr");

            label4.SetValue(Xamarin.Forms.Label.TextProperty, (object)"*");
            label4.SetValue(Xamarin.Forms.Label.TextColorProperty, (object)Xamarin.Forms.Color.Red);
            stackLayout2.Children.Add(label4);
            target.Children.Add(stackLayout2);

            ImageEntry imageEntry2 = new JaldeZo.Controls.ImageEntry();
            imageEntry2.SetValue(Xamarin.Forms.Grid.RowProperty, (object)1);
            imageEntry2.SetValue(Xamarin.Forms.Grid.ColumnProperty, (object)1);
            imageEntry2.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            imageEntry2.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
            imageEntry2.MaxLength = 10;
            imageEntry2.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "ImageEntryStyle");

            // TwoWay writes the typed score text back into Score on the bound item.
            imageEntry2.SetBinding(Xamarin.Forms.Entry.TextProperty, "Score", Xamarin.Forms.BindingMode.TwoWay);
            imageEntry2.SetDynamicResource(JaldeZo.Controls.ImageEntry.TintColorProperty, "themeWithRedColor");

            // These margins mirror the left entry's values; changing only one side leaves the two
            // entries at different heights.
            var l2 = new Xamarin.Forms.OnPlatform<Xamarin.Forms.Thickness>();
            l2.Platforms.Add(new On()
            {
                Platform = new List<string>(1) {
                    "iOS"
                },
                Value = new Thickness(0, -12, 0, 0)
            });
            l2.Platforms.Add(new On()
            {
                Platform = new List<string>(1) {
                    "Android"
                },
                Value = new Thickness(0, -18, 0, 0)
            });
            imageEntry2.SetValue(Xamarin.Forms.View.MarginProperty, (object)(Xamarin.Forms.Thickness)l2);
            target.Children.Add(imageEntry2);

            // Returns the Grid typed as object to fit the method's signature.
            return (object)target;
        }
    }
}
