/*
 * Builds the view for one beneficiary item in code: a tappable checkbox-and-name row above a
 * free-text entry that shows only on demand. Every value comes from bindings to the item's binding
 * context (BenificaryCommand, IsBenificaryChecked, Name, IsVisibleBussinessCategoryEntry,
 * BenificaryOtherEntry), so the view keeps no state of its own. Checkbox changes also go to this
 * class's OnCheckChanged handler.
 */
using DLToolkit.Forms.Controls;
using JaldeZo.Controls;
using JaldeZo.Resources;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class CCCSuggestionStep2 : BaseView
    {        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        // Item layout for a beneficiary: checkbox row plus the "other beneficiary" entry.
        private View CreateBeneficiaryItemView()
        {
            var itemLayout = new StackLayout();

            // On iOS a spacing of -5 pulls the name label toward the checkbox; other platforms use
            // no spacing.
            var checkRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = Device.RuntimePlatform == Device.iOS ? -5d : 0d
            };
            // The gesture sits on the whole row, so a tap on the label area also runs the item's
            // bound BenificaryCommand.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "BenificaryCommand");
            checkRow.GestureRecognizers.Add(tapGesture);

            var checkBox = new CheckBox
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                IsTabStop = true
            };
            // The handler is attached before the two-way binding, so changes pushed from
            // IsBenificaryChecked reach OnCheckChanged as well as user taps.
            checkBox.CheckedChanged += OnCheckChanged;
            checkBox.SetBinding(CheckBox.IsCheckedProperty, "IsBenificaryChecked", BindingMode.TwoWay);
            checkBox.SetDynamicResource(CheckBox.ColorProperty, "themeColor");
            checkRow.Children.Add(checkBox);

            // The font is looked up in the page's resources first, then in the application's; the
            // application lookup throws if the key is absent there too, and the cast fails if the
            // value is not a string.
            var nameLabel = new Label
            {
                FontFamily = (string)(Resources.TryGetValue("MainFontBold", out var fontFamily)
                    ? fontFamily
                    : Application.Current.Resources["MainFontBold"]),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                IsTabStop = false,
                TextColor = Color.FromHex("#989898"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
            nameLabel.SetBinding(Label.TextProperty, "Name");
            checkRow.Children.Add(nameLabel);
            itemLayout.Children.Add(checkRow);

            // Shown only while IsVisibleBussinessCategoryEntry is true; it has one row whose
            // height fits its content.
            var otherGrid = new Grid
            {
                FlowDirection = FlowDirection.MatchParent,
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 5) : new Thickness(0)
            };
            otherGrid.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleBussinessCategoryEntry");
            otherGrid.SetDynamicResource(VisualElement.StyleProperty, "EnrtyGrid");
            otherGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var otherLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(otherLayout, 0);

            // Typed text is capped at 25 characters and is written back to BenificaryOtherEntry
            // through the two-way binding.
            var otherEntry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                MaxLength = 25,
                Placeholder = ApplicationResource.OtherBeneficary
            };
            Grid.SetColumn(otherEntry, 1);
            otherEntry.SetDynamicResource(Entry.FontSizeProperty, "FontSize14");
            otherEntry.SetValue(ImageEntry.ImageProperty, "asterix");
            otherEntry.SetValue(ImageEntry.ImageAlignmentProperty, ApplicationResource.ImageAligmentt);
            otherEntry.SetDynamicResource(VisualElement.StyleProperty, "ImageEntryStyle");
            otherEntry.SetBinding(Entry.TextProperty, "BenificaryOtherEntry", BindingMode.TwoWay);
            otherEntry.SetDynamicResource(ImageEntry.TintColorProperty, "themeWithRedColor");
            // The negative top margin is -12 on iOS and -18 on Android; other platforms keep the
            // default margin.
            if (Device.RuntimePlatform == Device.iOS)
                otherEntry.Margin = new Thickness(0, -12, 0, 0);
            else if (Device.RuntimePlatform == Device.Android)
                otherEntry.Margin = new Thickness(0, -18, 0, 0);

            otherLayout.Children.Add(otherEntry);
            otherGrid.Children.Add(otherLayout);
            itemLayout.Children.Add(otherGrid);

            // The result stacks the checkbox row above the optional entry grid.
            return itemLayout;
        }
    }
}
