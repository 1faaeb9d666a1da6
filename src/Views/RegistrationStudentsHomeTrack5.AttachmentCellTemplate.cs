/*
 * Builds, in code, the row template for a list of attached files: each row is a framed card
 * showing the item's fileName and requiredDocuments, with delete and download icons at the right.
 * CreateAttachmentCell gives the template the page as its only parent value, and LoadDataTemplate
 * uses FindListLayout to search that page's name scope for the element named ListLayout. The
 * icons' tap commands bind through that element's BindingContext, while the text and command
 * parameters bind to the row's own item, so a tap passes the item's fileName to a command held
 * outside the item.
 */
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.Views
{
    public partial class RegistrationStudentsHomeTrack5 : BaseView
    {
        /// <summary>
        /// Each call makes a fresh template object and returns a new ViewCell, so every row gets
        /// its own visual tree; the page is passed so that name lookups start from its scope.
        /// </summary>
        private object CreateAttachmentCell() => new AttachmentCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class AttachmentCellTemplate
        {
            /// <summary>
            /// Objects whose name scopes FindListLayout searches, in order; here it holds just the
            /// page.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a new ViewCell whose tree is card, then a horizontal row, then the text
            /// column and the action icons; each child is configured before it is added, and the
            /// finished row becomes the card content last.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();
                var card = new Frame();
                var row = new StackLayout();
                var textColumn = new StackLayout();
                var fileNameLabel = new Label();
                var documentsLabel = new Label();
                var actions = new StackLayout();
                var deleteImage = new Image();
                var deleteTap = new TapGestureRecognizer();
                var downloadImage = new Image();
                var downloadTap = new TapGestureRecognizer();

                card.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
                card.SetValue(Frame.CornerRadiusProperty, 6f);
                card.SetValue(Frame.HasShadowProperty, false);
                card.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                // Opacity applies to the card and everything inside it, so the labels and icons
                // also draw at half strength.
                card.SetValue(VisualElement.OpacityProperty, 0.5);
                // Components are fractions from 0 to 1 with alpha 1.0, which gives an opaque grey
                // outline.
                card.SetValue(Frame.OutlineColorProperty, new Color(0.7411764860153198, 0.7372549176216125, 0.7372549176216125, 1.0));
                var margin = new OnPlatform<Thickness>();
                margin.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new Thickness(0, 20, 0, 10) });
                margin.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = new Thickness(0, 10, 0, 10) });
                // The implicit conversion picks the Thickness listed for the platform the app runs
                // on: iOS gets 20 above and 10 below, Android gets 10 and 10, and neither gets
                // side margins.
                card.SetValue(View.MarginProperty, (Thickness)margin);

                row.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                row.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                row.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);

                textColumn.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                textColumn.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);

                // A 500 ms long press runs the item's TextToSpeechCommand with the file name as
                // its parameter; the second label uses the same pattern but passes
                // requiredDocuments.
                fileNameLabel.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                fileNameLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("fileName"));
                fileNameLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                fileNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                // With one line and tail truncation, a long name is cut short with an ellipsis
                // instead of making the row taller.
                fileNameLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                fileNameLabel.SetValue(Label.MaxLinesProperty, 1);
                // Because this is a dynamic resource, the style is resolved at runtime and updates
                // if the lblEntry5 entry changes.
                fileNameLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                fileNameLabel.SetBinding(Label.TextProperty, new Binding("fileName"));
                fileNameLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                textColumn.Children.Add(fileNameLabel);

                documentsLabel.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
                documentsLabel.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("requiredDocuments"));
                documentsLabel.SetValue(TouchEffect.LongPressDurationProperty, 500);
                documentsLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                documentsLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                documentsLabel.SetValue(Label.MaxLinesProperty, 1);
                documentsLabel.SetDynamicResource(VisualElement.StyleProperty, "lblEntry5");
                documentsLabel.SetBinding(Label.TextProperty, new Binding("requiredDocuments"));
                documentsLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                textColumn.Children.Add(documentsLabel);
                row.Children.Add(textColumn);

                actions.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                actions.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                actions.SetValue(StackLayout.SpacingProperty, 0.0);

                // Resolved once per cell, before the icon bindings below, because both tap
                // commands use it as their binding source.
                var listLayout = FindListLayout();

                deleteImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                deleteImage.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("ic_delete"));
                deleteImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "themeColor");
                // Binding through the list element's BindingContext reaches a DeleteFile command
                // on the page-level context rather than on the row item, while the parameter still
                // comes from the row's fileName.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteFile", source: listLayout));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("fileName"));
                deleteTap.SetValue(TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
                deleteImage.GestureRecognizers.Add(deleteTap);
                actions.Children.Add(deleteImage);

                // Only the download icon gets a fixed 32 by 32 size request; the delete icon keeps
                // its image's own size.
                downloadImage.SetValue(VisualElement.HeightRequestProperty, 32.0);
                downloadImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                downloadImage.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("dwonloadicon"));
                downloadImage.SetValue(VisualElement.WidthRequestProperty, 32.0);
                // This uses the same routing as delete: DwonloadFile is looked up on the
                // ListLayout element's BindingContext and receives this row's fileName.
                downloadTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DwonloadFile", source: listLayout));
                downloadTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("fileName"));
                downloadTap.SetValue(TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
                downloadImage.GestureRecognizers.Add(downloadTap);
                actions.Children.Add(downloadImage);

                row.Children.Add(actions);
                card.SetValue(ContentView.ContentProperty, row);
                viewCell.View = card;
                return viewCell;
            }

            /// <summary>
            /// Returns the first element named ListLayout found in the name scope of any
            /// BindableObject in parentValues, or null when none has a scope or none holds that
            /// name; entries that are not bindable are skipped.
            /// </summary>
            private object FindListLayout()
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName("ListLayout");
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
