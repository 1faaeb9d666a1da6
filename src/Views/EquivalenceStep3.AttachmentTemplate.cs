/*
 * Builds the item template for a list of attachments, where each row is a ViewCell showing one
 * file name and a delete icon inside a rounded, bordered frame. The label and the icon bind to the
 * row item's fileName. A long press on the label runs the item's TextToSpeechCommand. A tap on the
 * icon runs DeleteCommand from ListLayout's BindingContext.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class EquivalenceStep3 : BaseView
    {
        private DataTemplate CreateAttachmentTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own set
            // of views.
            return new DataTemplate(() =>
            {
                var fileLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // After a 500 ms press, the command runs with fileName as its parameter. Both are
                // resolved on the row item, not on the page.
                fileLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                fileLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "fileName");
                fileLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                fileLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                fileLabel.SetBinding(Label.TextProperty, "fileName");

                var textStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical
                };
                textStack.Children.Add(fileLabel);

                var deleteTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The row's own context is the item, so the delete command is taken from
                // ListLayout's BindingContext instead.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: ListLayout));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "fileName");

                var deleteImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Source = "ic_delete"
                };
                // Setting the tint as a dynamic resource lets a later change to themeColor
                // recolour icons already shown.
                deleteImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
                deleteImage.GestureRecognizers.Add(deleteTap);

                var rowStack = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                rowStack.Children.Add(textStack);
                rowStack.Children.Add(deleteImage);

                // default(Thickness) is zero on every side, so platforms other than iOS and
                // Android get no margin.
                Thickness frameMargin = default(Thickness);
                if (Device.RuntimePlatform == Device.iOS)
                    frameMargin = new Thickness(0, 20, 0, 10);
                else if (Device.RuntimePlatform == Device.Android)
                    frameMargin = new Thickness(0, 10, 0, 10);

                var frame = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 6f,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.5,
                    BorderColor = Color.FromRgb(189, 188, 188),
                    Margin = frameMargin,
                    Content = rowStack
                };

                return new ViewCell { View = frame };
            });
        }
    }
}
