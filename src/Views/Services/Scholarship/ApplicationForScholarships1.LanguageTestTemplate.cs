/*
 * Builds the per-item template for the scholarship form's list of language tests, with a
 * language-type picker, a score entry and a test-date picker stacked for each test. Each control
 * binds two-way to the list item's Type, Score and Date, while the picker's choices come from the
 * page's view model. Captions end with a number produced by a converter that receives the item and
 * languagesLayout. PlatformThickness supplies iOS or Android margins, and FindStaticResource looks
 * a resource up on the page first and then on the application.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Controls.Popup;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class ApplicationForScholarships1 : BaseView
    {
        private DataTemplate CreateLanguageTestItemTemplate()
        {
            // The factory lambda runs once for each displayed item, so every control below is
            // built fresh and no view instance is shared between rows.
            return new DataTemplate(() =>
            {
                // The converter is looked up each time an item is built, first in the page's
                // resources and then in the application's, and the same instance is reused for the
                // title and both caption spans.
                var languageTestToIndexConverter = (IValueConverter)FindStaticResource("languageTestToIndexConverter");

                var languageTypePicker = new PickerPopupControl();
                // The source is the page itself, so the path reaches the view model through the
                // page's BindingContext instead of the list item, which is the row's binding
                // context.
                languageTypePicker.SetBinding(PickerPopupControl.ItemsSourceProperty,
                    new Binding("BindingContext.LanguageTypeList", source: this));
                languageTypePicker.SetBinding(PickerPopupControl.SelectedItemProperty,
                    new Binding("Type", BindingMode.TwoWay));
                // The title is formatted as "{0} {1}", with the LanguageType text first and then
                // the converter's output for this item. If the converter returns "2", the title
                // reads as the LanguageType text, a space, then 2.
                languageTypePicker.SetBinding(PickerPopupControl.TitleProperty, new MultiBinding
                {
                    StringFormat = "{0} {1}",
                    Bindings =
                    {
                        new Binding(".", source: ApplicationResource.LanguageType),
                        new Binding(".", converter: languageTestToIndexConverter, converterParameter: languagesLayout)
                    }
                });

                // score of the language test
                var scoreLabel = new Label
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                            new Span { Text = ApplicationResource.LanguageScore },
                            new Span { Text = " " },
                            CreateIndexSpan(languageTestToIndexConverter)
                        }
                    },
                    Margin = PlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
                };
                // The path has no source, so TextToSpeechCommand is resolved on the list item. A
                // 500 ms long press sends the caption text as the parameter.
                scoreLabel.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                scoreLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.LanguageScore);
                scoreLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                scoreLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

                // The numeric keyboard and MaxLength of 3 limit typed input to three characters,
                // so "100" fits but "1000" does not. The negative top margin pulls the entry up
                // under its caption, by 12 on iOS and 18 on Android.
                var scoreEntry = new ImageEntry
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Keyboard = Keyboard.Numeric,
                    MaxLength = 3,
                    ReturnType = ReturnType.Next,
                    Margin = PlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
                };
                scoreEntry.SetValue(ImageEntry.ImageProperty, "asterix");
                scoreEntry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
                scoreEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                // Score is bound two-way as the entry's text, so the item receives the string the
                // user typed.
                scoreEntry.SetBinding(Entry.TextProperty, new Binding("Score", BindingMode.TwoWay));
                scoreEntry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");

                // The grid has a single auto-height row holding a vertical stack, with the caption
                // above the entry.
                var scoreGrid = new Grid
                {
                    FlowDirection = FlowDirection.MatchParent,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    Margin = PlatformThickness(new Thickness(0, 5), new Thickness(0)),
                    Children =
                    {
                        new StackLayout()
                        {
                            Orientation = StackOrientation.Vertical,
                            Children =
                            {
                                new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { scoreLabel }
                                },
                                scoreEntry
                            }
                        }
                    }
                };
                scoreGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");

                // date of the language test
                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                            new Span { Text = ApplicationResource.LanguageScoreDate },
                            new Span { Text = " " },
                            CreateIndexSpan(languageTestToIndexConverter)
                        }
                    },
                    Margin = PlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
                };
                dateLabel.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                dateLabel.SetValue(TouchEffect.LongPressCommandParameterProperty, ApplicationResource.LanguageScoreDate);
                dateLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                dateLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");

                // Dates are shown as a two-digit day, a two-digit month and a four-digit year,
                // separated by slashes.
                var datePicker = new CustomDatePicker
                {
                    Format = "dd/MM/yyyy",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Date is bound two-way, so a date picked here is written back to the item.
                datePicker.SetBinding(DatePicker.DateProperty, new Binding("Date", BindingMode.TwoWay));

                var requiredImage = new Image
                {
                    Source = "asterix"
                };
                // The tint uses a dynamic resource, so a theme change recolours the required-field
                // marker without rebuilding the row.
                requiredImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeWithRedColor");

                // The date grid gets its own iOS vertical margin of 5 and an Android vertical
                // margin of 7, unlike the score grid, which has no Android margin.
                var dateGrid = new Grid
                {
                    FlowDirection = FlowDirection.MatchParent,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    Margin = PlatformThickness(new Thickness(0, 5), new Thickness(0, 7)),
                    Children =
                    {
                        new StackLayout()
                        {
                            Orientation = StackOrientation.Vertical,
                            Children =
                            {
                                new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { dateLabel }
                                },
                                new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { datePicker, requiredImage }
                                }
                            }
                        }
                    }
                };
                dateGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");

                // The row stacks the picker, the score block and the date block from top to
                // bottom.
                return new StackLayout()
                {
                    Children =
                    {
                        languageTypePicker,
                        scoreGrid,
                        dateGrid
                    }
                };
            });
        }

        /// <summary>
        /// A new span is created on each call because the score and date captions each need their
        /// own instance. The "." path passes the whole item to the converter, with languagesLayout
        /// as the parameter.
        /// </summary>
        private Span CreateIndexSpan(IValueConverter languageTestToIndexConverter)
        {
            var span = new Span();
            span.SetBinding(Span.TextProperty,
                new Binding(".", converter: languageTestToIndexConverter, converterParameter: languagesLayout));
            return span;
        }

        /// <summary>
        /// The runtime platform string picks the iOS or the Android argument, and any other
        /// platform gets the default thickness of zero on all sides.
        /// </summary>
        private static Thickness PlatformThickness(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                default:
                    return default(Thickness);
            }
        }

        /// <summary>
        /// The page's own resources win over the application's when both hold the key, and null is
        /// returned when neither has it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
