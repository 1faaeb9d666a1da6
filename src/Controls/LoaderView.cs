using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A page's busy overlay: a running activity indicator, shown while the page binds it visible.</summary>
    public class LoaderView : ContentView
    {
        public LoaderView()
        {
            // Always running; nothing here binds to a busy flag, so the page shows or hides the
            // overlay through its visibility alone.
            var indicator = new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "themeColor");
            Content = indicator;
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.3);
        }
    }
}
