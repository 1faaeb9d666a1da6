/*
 * Builds the row template for a list of subject results: each item becomes a vertical stack of two
 * labels, bound to the item's Subject and Result. Long-pressing either label sends that label's
 * own bound value to the item's TextToSpeechCommand.
 */
using JaldeZo.Controls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class EMSATScheduleExam : BaseView
    {
        private static DataTemplate CreateSubjectResultTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 5
                };
                layout.Children.Add(CreateItemLabel("Subject"));
                layout.Children.Add(CreateItemLabel("Result"));
                // The stack is wrapped in a ViewCell because this template is expected to produce
                // cells.
                return new ViewCell { View = layout };
            });
        }

        private static Label CreateItemLabel(string path)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = Device.RuntimePlatform == Device.Android
                    ? new Thickness(3, 0, 0, 0)
                    : new Thickness(0, 0, 0, 0)
            };
            label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            // The parameter uses the same path as the text, so a long press on the Subject label
            // passes the subject string.
            label.SetBinding(TouchEffect.LongPressCommandParameterProperty, path);
            // A touch counts as a long press after 500 milliseconds.
            label.SetValue(TouchEffect.LongPressDurationProperty, 500);
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
