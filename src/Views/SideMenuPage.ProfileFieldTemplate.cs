/*
 * Builds the row template for a list on the side menu page, where each row shows a bound title and
 * value, one above the other, followed by a thin separator line. Each row's labels bind to the
 * item behind that row: StrTitle, StrValue and TextToSpeechCommand. A long press on either label
 * runs that command with the label's text. Fonts, sizes, styles and the value's color come from
 * dynamic resources, so they follow later changes to the resource dictionaries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Effects;
using DLToolkit.Forms.Controls;
using Prism.Unity;

namespace JaldeZo.Views
{
    public partial class SideMenuPage : ContentPage
    {
        #region DataTemplates
        public DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs for every cell the list creates, so each row gets its own
            // controls, and the bindings resolve against that row's item.
            var dataTemplate = new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();

                StackLayout stackLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                };

                Label label = new Label()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };
                // Holding for 500 ms runs the item's TextToSpeechCommand with the title text as
                // its parameter.
                label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                label.SetBinding(TouchEffect.LongPressCommandParameterProperty, "StrTitle");
                label.SetValue(TouchEffect.LongPressDurationProperty, 500);
                label.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                label.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                label.SetDynamicResource(VisualElement.StyleProperty, "servicelistMenuPage");
                label.SetBinding(Label.TextProperty, "StrTitle");
                stackLayout.Children.Add(label);

                Label label3 = new Label()
                {
                    Margin = new Thickness(10, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                };
                label3.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                // Same long-press wiring as the title, but the command receives the value text.
                label3.SetBinding(TouchEffect.LongPressCommandParameterProperty, "StrValue");
                label3.SetValue(TouchEffect.LongPressDurationProperty, 500);
                label3.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                label3.SetDynamicResource(Label.FontSizeProperty, "FontSize16");
                label3.SetDynamicResource(VisualElement.StyleProperty, "lblEntryDash");
                label3.SetBinding(Label.TextProperty, "StrValue");
                // This color is set directly on the label, so it wins over any text color the
                // lblEntryDash style sets.
                label3.SetDynamicResource(Label.TextColorProperty, "commonTextColor");
                stackLayout.Children.Add(label3);

                // A one-unit-high light gray line closes each row as a separator.
                BoxView line = new BoxView()
                {
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.Center,
                    Color = Color.LightGray,
                };

                stackLayout.Children.Add(line);
                viewCell.View = stackLayout;

                return viewCell;
            });
            return dataTemplate;
        }
        #endregion
    }
}
