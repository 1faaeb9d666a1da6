/*
 * Builds in code the list cell for one previous certificate: two read-only captioned fields bound
 * to the item's establishment and application number, followed by a View button. The local field
 * helper is called once for each field, and each field's text comes from the cell's binding
 * context. The button's tap command is not taken from the item. It is bound through the first
 * parent value whose name scope holds an element named TransferHourListLayout, so the command
 * comes from that element's binding context. parentValues must be assigned before LoadDataTemplate
 * runs, because the search iterates it directly.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.Views
{
    public partial class CertificateEquivalencyHigherEducation4 : BaseView
    {
        private sealed partial class PreviousCertificateTemplate
        {
            /// <summary>
            /// Objects searched in order for a name scope; only the first one that yields
            /// TransferHourListLayout is used.
            /// </summary>
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                // On a platform other than iOS or Android this returns a zero thickness.
                Thickness OnPlatformThickness(Thickness iOS, Thickness android)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                        return iOS;
                    if (Device.RuntimePlatform == Device.Android)
                        return android;
                    return default(Thickness);
                }

                // The caption serves three purposes: the label text, the entry placeholder and the
                // text-to-speech parameter.
                Grid CreateReadOnlyField(string caption, string textPath)
                {
                    var grid = new Grid
                    {
                        FlowDirection = FlowDirection.MatchParent,
                        Margin = OnPlatformThickness(new Thickness(0, 5), new Thickness(0))
                    };
                    grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    var row = new StackLayout { Orientation = StackOrientation.Vertical };
                    Grid.SetRow(row, 0);

                    var label = new Label
                    {
                        Text = caption,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        Margin = OnPlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
                    };
                    // A 500 ms long press on the label runs TextToSpeechCommand from the binding
                    // context, passing the caption as the parameter.
                    label.SetBinding(TouchEffect.LongPressCommandProperty, "TextToSpeechCommand");
                    label.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
                    label.SetValue(TouchEffect.LongPressDurationProperty, 500);
                    label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
                    row.Children.Add(label);

                    // The negative top margin, 12 on iOS and 18 on Android, pulls the entry up
                    // beneath its label.
                    var entry = new ImageEntry
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start,
                        IsReadOnly = true,
                        MaxLength = 250,
                        Placeholder = caption,
                        Margin = OnPlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
                    };
                    entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
                    entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
                    // The textPath value is resolved against the cell's binding context, for
                    // example EducationalEstablishment on the certificate item.
                    entry.SetBinding(Entry.TextProperty, textPath, BindingMode.TwoWay);
                    row.Children.Add(entry);

                    grid.Children.Add(row);
                    return grid;
                }

                var viewCell = new ViewCell();
                // Gives the cell its own name scope, so names created inside each cell stay
                // separate from the page's names.
                NameScope.SetNameScope(viewCell, new NameScope());

                var cellLayout = new StackLayout();
                var scrollStackLayout = new StackLayout();

                var fieldsLayout = new StackLayout();
                fieldsLayout.Children.Add(CreateReadOnlyField(ApplicationResource.EducationalEstablishment, "EducationalEstablishment"));
                fieldsLayout.Children.Add(CreateReadOnlyField(ApplicationResource.ApplicationNumber, "applicationId"));
                scrollStackLayout.Children.Add(fieldsLayout);

                // If no parent value yields the named element, this stays null and becomes the
                // binding source as is.
                object transferHourListLayout = null;
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable)?.FindByName("TransferHourListLayout") is object found)
                    {
                        transferHourListLayout = found;
                        break;
                    }
                }

                var viewButton = new GoldButton();
                viewButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.View);
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The path first steps into the found element's BindingContext, so the command is
                // looked up there rather than on the certificate item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewSelectPreviousCertItemCommand", source: transferHourListLayout));
                // The command parameter is taken from the item itself, so each cell's button
                // passes its own PreviousCertificateId.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "PreviousCertificateId");
                viewButton.GestureRecognizers.Add(tapGestureRecognizer);
                scrollStackLayout.Children.Add(viewButton);

                cellLayout.Children.Add(scrollStackLayout);
                viewCell.View = cellLayout;
                return viewCell;
            }
        }
    }
}
