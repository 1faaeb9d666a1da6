/*
 * Builds, in code, the list cell for certificate rows: three read-only detail fields and a View
 * button. CreateCertificateCell stacks three grids from CreateDetailGrid and then a GoldButton.
 * The button's tap sends the row's CertificateId to ViewSelectItemCommand on ListLayout's binding
 * context. Each detail grid pairs a caption label with an ImageEntry bound to one row property.
 * PlatformThickness chooses iOS or Android margins.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{

    public partial class CertificateEquivalencyHigherEducation2 : BaseView
    {
        /// <summary>
        /// Bindings inside the cell resolve against the row item, because the cell inherits it as
        /// binding context.
        /// </summary>
        private ViewCell CreateCertificateCell()
        {
            var details = new StackLayout();
            details.Children.Add(CreateDetailGrid(ApplicationResource.CertificateName, "CertificateName"));
            details.Children.Add(CreateDetailGrid(ApplicationResource.ApplicationNumber, "applicationId"));
            details.Children.Add(CreateDetailGrid(ApplicationResource.CertificateNo, "CertificateId"));

            var viewButton = new GoldButton();
            viewButton.SetValue(GoldButton.TitleTextProperty, ApplicationResource.View);
            var tap = new TapGestureRecognizer();
            // The command lives on the page's context rather than the row item, so the binding is
            // sourced from ListLayout; without that source the path would be looked up on the
            // item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewSelectItemCommand", source: ListLayout));
            // The parameter has no source, so it reads CertificateId from the row item.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("CertificateId"));
            viewButton.GestureRecognizers.Add(tap);

            var content = new StackLayout();
            content.Children.Add(details);
            content.Children.Add(viewButton);

            var outer = new StackLayout();
            outer.Children.Add(content);

            return new ViewCell { View = outer };
        }

        /// <summary>
        /// The caption serves as the label text, the entry placeholder and the long-press speech
        /// parameter.
        /// </summary>
        private static Grid CreateDetailGrid(string caption, string bindingPath)
        {
            var grid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = PlatformThickness(new Thickness(0, 5), new Thickness(0))
            };
            grid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var stack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(stack, 0);

            var label = new Label
            {
                Text = caption,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = PlatformThickness(new Thickness(0, 0, 0, 0), new Thickness(3, 0, 0, 0))
            };
            // A 500 ms long press invokes TextToSpeechCommand, resolved against the inherited row
            // context, and passes the caption.
            label.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("TextToSpeechCommand"));
            label.SetValue(TouchEffect.LongPressCommandParameterProperty, caption);
            label.SetValue(TouchEffect.LongPressDurationProperty, 500);
            label.SetDynamicResource(VisualElement.StyleProperty, "lblEntryBlackClr");
            stack.Children.Add(label);

            // The negative top margin pulls the entry up under the label: -12 on iOS, -18 on
            // Android.
            var entry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                IsReadOnly = true,
                MaxLength = 250,
                Placeholder = caption,
                Margin = PlatformThickness(new Thickness(0, -12, 0, 0), new Thickness(0, -18, 0, 0))
            };
            entry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            entry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            // The binding path is relative to the row item; for example, "applicationId" shows
            // that property's value.
            entry.SetBinding(Entry.TextProperty, new Binding(bindingPath, BindingMode.TwoWay));
            stack.Children.Add(entry);

            grid.Children.Add(stack);
            return grid;
        }

        /// <summary>
        /// On iOS it returns the ios value and on Android the android value; any other platform
        /// gets a zero Thickness. For example, new Thickness(0, 5) yields 0 left and right and 5
        /// top and bottom on iOS.
        /// </summary>
        private static Thickness PlatformThickness(Thickness ios, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return ios;
                case Device.Android:
                    return android;
                default:
                    return default(Thickness);
            }
        }
    }
}
