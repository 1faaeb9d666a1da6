/*
 * Builds a header-name item template: a one-line gray label whose text and long-press command bind
 * to each item's HeaderName and TextToSpeechCommand.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class NewServiceCatalog : BaseView
    {
        private static DataTemplate CreateHeaderNameTemplate()
        {
            // The factory runs once per created item, so each item gets its own label and
            // bindings.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Padding = new Thickness(6),
                    FontFamily = "BahijPlain",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.NoWrap,
                    MaxLines = 1,
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Holding the label for 500 ms invokes the bound command with the item's header
                // name as parameter.
                label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                label.SetBinding(TouchEffect.LongPressCommandParameterProperty, "HeaderName");
                TouchEffect.SetLongPressDuration(label, 500);
                // Dynamic, so the size follows later changes to the FontSize20 resource.
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
                label.SetBinding(Label.TextProperty, "HeaderName");
                return label;
            });
        }
    }
}
