using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A web view that shows the file or address given as its Uri (the EMSAT certificate's PDF).</summary>
    public class CustomWebView : WebView
    {
        /// <summary>
        /// Each new Uri is copied into Source, which takes the string as a URL; setting Source
        /// directly does not update Uri.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView), null,
            propertyChanged: (b, o, n) => ((CustomWebView)b).Source = (string)n);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
