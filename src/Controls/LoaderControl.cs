/*
 * A translucent overlay with a themed spinner and a message. Its visibility and the spinner's
 * running state bind to PageIsBusy, and the message binds to PageIsBusyMessage, all resolved
 * against the inherited BindingContext.
 */
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>
    /// The busy overlay of a page: shown while the view model's PageIsBusy is set, with its PageIsBusyMessage.
    /// </summary>
    public class LoaderControl : ContentView
    {
        public LoaderControl()
        {
            var indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "PageIsBusy");
            indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "themeColor");
            var message = new Label { HorizontalTextAlignment = TextAlignment.Center };
            message.SetBinding(Label.TextProperty, "PageIsBusyMessage");
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children = { indicator, message }
            };
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.3);
            // Starts hidden so nothing shows before the binding resolves; the binding set next
            // then controls it.
            IsVisible = false;
            this.SetBinding(IsVisibleProperty, "PageIsBusy");
        }
    }
}
