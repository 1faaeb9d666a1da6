/*
 * Builds in code the list cell for one equivalency application: six read-only captioned fields
 * bound to the row item's properties, then Edit and Add Certificate buttons. Taps on the buttons
 * go through root to handlers on the enclosing page. CreateField builds each caption-and-entry
 * pair, and ForPlatform picks the iOS or Android spacing.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using JaldeZo.Controls;
using JaldeZo.Resources;

namespace JaldeZo.Views
{
    public partial class EquivalencyApplicationFollowUp : BaseView
    {
        private sealed partial class ApplicationItemTemplate
        {
            /// <summary>
            /// Each call builds new controls, so every row gets its own instances. Their bindings
            /// resolve against the row's BindingContext, and the ViewCell is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var fields = new StackLayout();
                fields.Children.Add(CreateField(ApplicationResource.Name, "Name"));
                fields.Children.Add(CreateField(ApplicationResource.ApplicationNumber, "ApplicationNumber"));
                fields.Children.Add(CreateField(ApplicationResource.CertificateNo, "CertificateNo"));
                fields.Children.Add(CreateField(ApplicationResource.CertificateHead, "CertificateHead"));
                fields.Children.Add(CreateField(ApplicationResource.StudyLevel, "StudyLevel"));
                fields.Children.Add(CreateField(ApplicationResource.Status, "Status"));

                var editButton = new GoldButton();
                editButton.Margin = new Thickness(0, 15);
                editButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.Edit);
                var editTap = new TapGestureRecognizer();
                // Both handlers live on root and are shared by every row, so the page's methods
                // must find the tapped application from the sender or its context rather than from
                // this template.
                editTap.Tapped += root.TapGestureRecognizer_Tapped_1;
                editButton.GestureRecognizers.Add(editTap);

                var addCertificateButton = new GoldButton();
                addCertificateButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.AddCertificate);
                var addCertificateTap = new TapGestureRecognizer();
                addCertificateTap.Tapped += root.TapGestureRecognizer_Tapped;
                addCertificateButton.GestureRecognizers.Add(addCertificateTap);

                var layout = new StackLayout();
                layout.Children.Add(fields);
                layout.Children.Add(editButton);
                layout.Children.Add(addCertificateButton);

                return new ViewCell { View = layout };
            }

            private static Grid CreateField(string caption, string path)
            {
                var label = new Label();
                // Holding the label for 500 ms runs the TextToSpeechCommand found on the row's
                // binding context, passing the visible caption as the parameter.
                label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                label.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
                label.SetValue(TouchEffect.LongPressDurationProperty, 500);
                label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                label.Text = caption;
                label.VerticalOptions = LayoutOptions.EndAndExpand;
                label.Margin = ForPlatform(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0));

                var entry = new ImageEntry();
                entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                entry.HorizontalTextAlignment = TextAlignment.Start;
                entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
                entry.IsReadOnly = true;
                entry.MaxLength = 250;
                entry.Placeholder = caption;
                entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                // The OneWay binding and IsReadOnly make the entry display-only, and path is
                // relative to the row item: "Status" shows that item's Status value.
                entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.OneWay));
                // The negative top margin pulls the entry up under its caption, by 12 units on iOS
                // and 18 on Android, while the label gets a 3-unit left inset only on Android.
                entry.Margin = ForPlatform(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0));

                var stack = new StackLayout();
                Grid.SetRow(stack, 0);
                stack.Orientation = StackOrientation.Vertical;
                stack.Children.Add(label);
                stack.Children.Add(entry);

                var grid = new Grid();
                grid.FlowDirection = FlowDirection.MatchParent;
                grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Rows are spaced 5 units above and below on iOS, with no spacing on Android.
                grid.Margin = ForPlatform(new Thickness(0, 5), new Thickness(0));
                grid.Children.Add(stack);
                return grid;
            }

            private static Thickness ForPlatform(Thickness iOS, Thickness android)
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        return iOS;
                    case Device.Android:
                        return android;
                    default:
                        // On any other platform this returns an all-zero thickness, so every
                        // platform-specific spacing above is dropped there.
                        return default(Thickness);
                }
            }
        }
    }
}
