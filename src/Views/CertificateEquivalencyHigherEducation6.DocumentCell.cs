/*
 * Builds, in code, one list row for an attached document: a translucent rounded frame holding two
 * single-line labels, bound to the row item's fileName and requiredDocuments, beside a delete
 * icon. A 500 ms long press on either label runs the item's TextToSpeechCommand with that label's
 * bound text. Tapping the icon runs the DeleteFile command taken from the element named
 * ListLayout, passing the row's fileName. The frame's vertical margin depends on the runtime
 * platform.
 */
using JaldeZo.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class CertificateEquivalencyHigherEducation6 : BaseView
    {
        /// <summary>
        /// Each call creates new controls and bindings, so no view is shared between rows.
        /// </summary>
        private ViewCell CreateDocumentCell()
        {
            var fileNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            // The long-press command and its parameter bind to the same item, so the label's own
            // text is what gets passed.
            fileNameLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            fileNameLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "fileName");
            // TouchEffect reads this duration in milliseconds, so the press must be held half a
            // second.
            fileNameLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            fileNameLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
            fileNameLabel.SetBinding(Label.TextProperty, "fileName");

            var requiredDocumentsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            requiredDocumentsLabel.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
            requiredDocumentsLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, "requiredDocuments");
            requiredDocumentsLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
            requiredDocumentsLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
            requiredDocumentsLabel.SetBinding(Label.TextProperty, "requiredDocuments");

            // Start keeps the text column at its own width, so the icon's EndAndExpand takes the
            // remaining space and sits at the right edge.
            var textStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical
            };
            textStack.Children.Add(fileNameLabel);
            textStack.Children.Add(requiredDocumentsLabel);

            var deleteImage = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_delete"
            };
            deleteImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");

            var deleteTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The row's BindingContext is the item, so the delete command is read from
            // ListLayout's context instead, while the parameter below still comes from the item.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.DeleteFile", source: this.FindByName<VisualElement>("ListLayout")));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "fileName");
            deleteImage.GestureRecognizers.Add(deleteTap);

            var rowStack = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            rowStack.Children.Add(textStack);
            rowStack.Children.Add(deleteImage);

            var frame = new Frame
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 6f,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.5,
                BorderColor = new Color(0.7411764860153198, 0.7372549176216125, 0.7372549176216125, 1d),
                Margin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(0, 20, 0, 10)
                    : Device.RuntimePlatform == Device.Android
                        ? new Thickness(0, 10, 0, 10)
                        : new Thickness(0),
                Content = rowStack
            };

            return new ViewCell
            {
                View = frame
            };
        }
    }
}
