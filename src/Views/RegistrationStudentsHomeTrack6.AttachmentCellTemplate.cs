/*
 * Builds one attachment row for a list: a bordered, half-transparent frame with the file name and
 * required-document text stacked on the left and a delete icon on the right. Each label runs the
 * bound TextToSpeechCommand with its own text after a 500 ms long press. Tapping the icon runs
 * DeleteCommand, taken from the binding context of an element named ListLayout that is looked up
 * in parentValues, and passes the row's fileName.
 */
using System.Linq;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class RegistrationStudentsHomeTrack6 : BaseView
    {
        private sealed partial class AttachmentCellTemplate
        {
            /// <summary>
            /// Searched for ListLayout each time the template is built. If it is null or holds no
            /// such element, the delete command binding gets a null source.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds a new ViewCell on each call, so every row gets its own controls and bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var frame = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    CornerRadius = 6f,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.5,
                    BorderColor = Color.FromRgb(189, 188, 188)
                };
                // iOS gets a 20-unit top margin and Android 10, with 10 below on both. Other
                // platforms keep the frame's default margin.
                if (Device.RuntimePlatform == Device.iOS)
                    frame.Margin = new Thickness(0, 20, 0, 10);
                else if (Device.RuntimePlatform == Device.Android)
                    frame.Margin = new Thickness(0, 10, 0, 10);

                var rowLayout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var textLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical
                };

                var fileNameLabel = new Label();
                // The command and its parameter are bound from the row's binding context, so the
                // long press sends this row's fileName.
                fileNameLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                fileNameLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "fileName");
                fileNameLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                fileNameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                fileNameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                fileNameLabel.MaxLines = 1;
                // Set as a dynamic resource, so a runtime change to lblEntry5 restyles the label.
                fileNameLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                fileNameLabel.SetBinding(Label.TextProperty, "fileName");
                fileNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                textLayout.Children.Add(fileNameLabel);

                // Set up the same way as the file-name label, but its text and long-press
                // parameter come from requiredDocuments.
                var documentLabel = new Label();
                documentLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                documentLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "requiredDocuments");
                documentLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                documentLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                documentLabel.LineBreakMode = LineBreakMode.TailTruncation;
                documentLabel.MaxLines = 1;
                documentLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                documentLabel.SetBinding(Label.TextProperty, "requiredDocuments");
                documentLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                textLayout.Children.Add(documentLabel);

                rowLayout.Children.Add(textLayout);

                var deleteImage = new Image
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Source = ImageSource.FromFile("ic_delete")
                };
                // The icon tint follows the themeColor resource.
                deleteImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

                // Only Element entries are searched, in order, and the first non-null ListLayout
                // match wins. For example, [page] where the page defines ListLayout yields that
                // view.
                var listLayout = (parentValues ?? new object[0])
                    .OfType<Element>()
                    .Select(element => element.FindByName<object>("ListLayout"))
                    .FirstOrDefault(found => found != null);

                var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // DeleteCommand is read from ListLayout's BindingContext, while the parameter on
                // the next line still comes from the row's own context.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteCommand", source: listLayout));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "fileName");
                deleteImage.GestureRecognizers.Add(deleteTap);

                rowLayout.Children.Add(deleteImage);

                frame.Content = rowLayout;
                cell.View = frame;
                return cell;
            }
        }
    }
}
