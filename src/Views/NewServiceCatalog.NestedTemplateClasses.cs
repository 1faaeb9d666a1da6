/*
 * Builds the label shown for each catalog header, where a long press passes the header's own text
 * to a command bound from the item; a second template class holds only its context fields.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class NewServiceCatalog : BaseView
    {
        private sealed class HeaderNameTemplate
        {
            internal object[] parentValues;
            internal NewServiceCatalog root;

            /// <summary>
            /// Creates a new label on each call, so every header gets its own instance; its
            /// bindings resolve against whatever binding context the list assigns to it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Label val = new Label();
                val.Padding = new Thickness(6.0);
                val.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                val.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("HeaderName"));
                // The press must be held 500 milliseconds before the command fires.
                val.SetValue(TouchEffect.LongPressDurationProperty, 500);
                val.FontFamily = "BahijPlain";
                val.SetDynamicResource(Label.FontSizeProperty, "FontSize20");
                val.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Together with one line at most, this keeps each header a single row high.
                val.LineBreakMode = LineBreakMode.NoWrap;
                val.MaxLines = 1;
                val.SetBinding(Label.TextProperty, new Binding("HeaderName"));
                val.TextColor = Color.Gray;
                val.VerticalOptions = LayoutOptions.CenterAndExpand;
                return val;
            }
        }

        private sealed partial class VerticalItemTemplate
        {
            internal object[] parentValues;
            internal NewServiceCatalog root;
        }
	}
}
