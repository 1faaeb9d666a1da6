/*
 * Shows a base64-encoded attachment in the page's WebView by embedding it as a data URI in
 * generated HTML. The constructor loads content only when both the extension and the content are
 * non-empty. Image extensions get an img tag sized to the screen, pdf and txt get an object tag,
 * and a back tap closes the modal page.
 */
using System;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttchmentWebViewPage : ContentPage
    {
        public AttchmentWebViewPage(string extinsion, string content)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(extinsion) && !string.IsNullOrEmpty(content))
            {
                LoadAttachment(extinsion, content);
            }
        }

        private void LoadAttachment(string extinsion, string content)
        {
			
			var attachExtionsion = extinsion.ToLower();
            HtmlWebViewSource webViewSource = new HtmlWebViewSource();

            // Matching uses Contains on the lowercased extension, so "JPG" and ".jpeg" both match,
            // and the data URI always declares image/jpeg.
            if (attachExtionsion.Contains("jpg") || attachExtionsion.Contains("jpeg") || attachExtionsion.Contains("png") || attachExtionsion.Contains("pmp"))
            {
                var displayInfo = DeviceDisplay.MainDisplayInfo;
                var width = displayInfo.Width;
                var density = displayInfo.Density;
                // Dividing pixels by density gives device-independent width: 1080 px at density 3
                // gives 360, so the image is drawn 360 by 360.
                var screenWidth = width / density;
                var screenheight = screenWidth;
                double setWidth = screenWidth;
                double setheigth = screenheight;
                string imageData = string.Format("data:image/jpeg;base64,{0}", content);
                webViewSource.Html = string.Format("<html><head></head><body style=\"background: Transparent !important;\">" +
                    "<div style= \"width: 100; height:100; \">" +
                   "   <img src =\"{0}\" width=\"{1}\" height=\"{2}\"></img></div></body></html>", WebUtility.HtmlEncode(imageData), setWidth, setheigth);
            }

            // This is a separate if rather than else, so when both checks match, this HTML
            // replaces the image HTML.
            if (attachExtionsion.Contains("pdf") || attachExtionsion.Contains("txt"))
            {
                string mimeType = attachExtionsion.Contains("txt") ? "text/plain" : "application/pdf";
                string imageData = string.Format("data:{0};base64,{1}", mimeType, content);
                webViewSource.Html = string.Format("<html><head></head><body>" +
                    "<object data=\"{0}\" width=\"100%\" height=\"100%\" type=\"{1}\"></object></body></html>", WebUtility.HtmlEncode(imageData), mimeType);
            }
            // If no extension matched, the WebView gets a source with no Html assigned.
            webView.Source = webViewSource;
        }


        private void btnBack_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited.
            Navigation.PopModalAsync();
        }
    }
}
