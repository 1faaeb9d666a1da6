/*
 * Builds the item template for a list of regions, where each row shows a checkbox and the region's
 * name side by side. The checkbox is bound two-way to the item's IsRegionChecked, and the label
 * shows its Name. Tapping anywhere on the row runs the item's RegionCommand.
 */
using FFImageLoading.Forms;
using JaldeZo.Controls;
using JaldeZo.Models;
using JaldeZo.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class CCCSuggestionStep2 : BaseView
    {
        private DataTemplate CreateRegionItemTemplate()
        {
            // The factory runs once for each item, so every row gets its own views and tap
            // recognizer.
            return new DataTemplate(() =>
            {
                // On iOS the spacing is -5, pulling the label in toward the checkbox; other
                // platforms use 0.
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = Device.RuntimePlatform == Device.iOS ? -5d : 0d
                };

                var tapGesture = new TapGestureRecognizer();
                // The path is resolved against each item's binding context, so the item model must
                // expose RegionCommand.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "RegionCommand");
                itemLayout.GestureRecognizers.Add(tapGesture);

                var regionCheckBox = new CheckBox
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start
                };
                // Two-way, so toggling the box writes back to IsRegionChecked on the item.
                regionCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsRegionChecked", BindingMode.TwoWay);
                regionCheckBox.IsTabStop = true;
                regionCheckBox.SetDynamicResource(CheckBox.ColorProperty, "themeColor");
                itemLayout.Children.Add(regionCheckBox);

                object fontFamily;
                // Checks the page's own resources for the bold font first, then falls back to the
                // application dictionary.
                if (!Resources.TryGetValue("MainFontBold", out fontFamily))
                    fontFamily = Application.Current.Resources["MainFontBold"];

                var regionLabel = new Label
                {
                    FontFamily = (string)fontFamily
                };
                // A dynamic resource, so the size follows later changes to FontSize14.
                regionLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize14");
                regionLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                regionLabel.HorizontalTextAlignment = TextAlignment.Start;
                regionLabel.IsTabStop = false;
                regionLabel.SetBinding(Label.TextProperty, "Name");
                regionLabel.TextColor = Color.FromHex("#989898");
                regionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                regionLabel.VerticalTextAlignment = TextAlignment.Center;
                itemLayout.Children.Add(regionLabel);

                return itemLayout;
            });
        }
    }
}
