/*
 * Builds in code the cell that each item in GroupList is shown with: a vertical stack holding a
 * tinted icon, a wrapped name and a separator image between two spacers. A tap runs
 * SelectedCommand with the item's id, and a long press runs TextToSpeechCommand with its Name.
 * Both commands are read from GroupList's BindingContext, not from the item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class NewServiceCatalog : BaseView
    {
        private object LoadDataTemplate()
        {
            var cell = new ViewCell();
            var stack = new StackLayout() { Padding = new Thickness(0, 0, 0, 0), Orientation = StackOrientation.Vertical };
            // The source is GroupList, so the path starts at its BindingContext; the parameter
            // bindings below have no source and resolve against the item itself.
            stack.SetBinding(Xamarin.CommunityToolkit.Effects.TouchEffect.CommandProperty, new Binding("BindingContext.SelectedCommand", source: GroupList));
            stack.SetBinding(Xamarin.CommunityToolkit.Effects.TouchEffect.CommandParameterProperty, new Binding("id"));
            stack.SetBinding(Xamarin.CommunityToolkit.Effects.TouchEffect.LongPressCommandProperty, new Binding("BindingContext.TextToSpeechCommand", source: GroupList));
            stack.SetBinding(Xamarin.CommunityToolkit.Effects.TouchEffect.LongPressCommandParameterProperty, new Binding("Name"));
            // The duration is in milliseconds, so a press must last half a second to count as a
            // long press.
            stack.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.LongPressDurationProperty, 500);

            var icon = new Image { Aspect = Aspect.AspectFit, HeightRequest = 30, HorizontalOptions = LayoutOptions.Center, WidthRequest = 30 };
            // This themeColor tint is the selected look; the trigger below replaces it while
            // IsSelected is false and restores it when the trigger stops holding.
            icon.SetDynamicResource(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, "themeColor");
            icon.SetBinding(Image.SourceProperty, new Binding("ImageURL"));
            var unselectedTrigger = new DataTrigger(typeof(Image));
            unselectedTrigger.Binding = new Binding("IsSelected");
            unselectedTrigger.Value = "False";
            var unselectedTint = new Setter();
            unselectedTint.Property = Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty;
            // A DynamicResource keeps the gray in step if the theme's resources change.
            unselectedTint.Value = new DynamicResource("themeLightGrayTextColor");
            unselectedTrigger.Setters.Add(unselectedTint);
            icon.Triggers.Add(unselectedTrigger);
            stack.Children.Add(icon);

            var nameLabel = new Label { FontFamily = "BahijPlain" };
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize9");
            nameLabel.HorizontalTextAlignment = TextAlignment.Center;
            nameLabel.LineBreakMode = LineBreakMode.WordWrap;
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "themeDarkGrayToBlackColor");
            stack.Children.Add(nameLabel);

            var topSpacer = new BoxView { HeightRequest = 4 };
            stack.Children.Add(topSpacer);
            var separator = new Image { Aspect = Aspect.AspectFit, Source = ImageSource.FromFile("line.png") };
            stack.Children.Add(separator);
            var bottomSpacer = new BoxView { HeightRequest = 4 };
            stack.Children.Add(bottomSpacer);

            // The cell is returned as object, so callers receive a fresh ViewCell on each call.
            cell.View = stack;
            return cell;
        }
    }
}
