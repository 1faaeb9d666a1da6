/*
 * Shows a title and an HTML body in a web view, wrapped in markup whose direction and alignment
 * follow the saved language, and keeps a tag-free copy of that markup in PlainText for binding.
 * When the page appears or disappears, the text-to-speech service is stopped. A tap closes the
 * page by popping the modal stack.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using Prism.Navigation;
using System;
using System.Text.RegularExpressions;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class ServiceDetails : ContentPage
    {
        string plainText;
        /// <summary>
        /// Raises a change notification on every set, so bindings refresh even when the value is
        /// unchanged.
        /// </summary>
        public string PlainText
        {
            get => plainText;
            set
            {
                plainText = value;
                OnPropertyChanged(nameof(PlainText));
            }
        }
        public ServiceDetails()
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        public ServiceDetails(string Title, string Details)
        {
            try
            {
                // Any exception in this block is only written to the console, so the page can show
                // with a partly set header or web view.
                InitializeComponent();
                FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                lblheader.Text = Title;
                var htmlSource = new HtmlWebViewSource();
                // Null or empty details fall back to the localized no-data text, wrapped the same
                // way.
                if (string.IsNullOrEmpty(Details))
                {
                    if (Settings.SavedLanguage == "ar")
                        htmlSource.Html = @"<html dir=""rtl""><head></head><body style=""font-size:18px;text-align: right;background: Transparent !important;direction:rtl;"">" + JaldeZo.Resources.ApplicationResource.Nodata + "</body></html>";
                    else
                        htmlSource.Html = @"<html dir=""ltr""><head></head><body style=""font-size:18px;text-align: left;background: Transparent !important;direction:ltr;"">" + JaldeZo.Resources.ApplicationResource.Nodata + "</body></html>";
                }
                else
                {
                    // "ar" selects dir rtl with right alignment, and any other language selects
                    // ltr with left alignment.
                    if (Settings.SavedLanguage == "ar")
                        htmlSource.Html = @"<html dir=""rtl""><head></head><body style=""font-size:18px;text-align: right;background: Transparent !important;direction:rtl;"">" + Details + "</body></html>";
                    else
                        htmlSource.Html = @"<html dir=""ltr""><head></head><body style=""font-size:18px;text-align: left;background: Transparent !important;direction:ltr;"">" + Details + "</body></html>";
                }
                webView.Source = htmlSource;
                // Built from the full wrapped markup, so the html, head and body tags are stripped
                // along with the tags inside the details.
                PlainText = ConvertHtml(htmlSource.Html);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The same Stop call also runs on disappearing.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// For example, "&lt;body style=...&gt;Hi &lt;b&gt;there&lt;/b&gt;&lt;/body&gt;" becomes
        /// "Hi there". HTML entities are left as they are.
        /// </summary>
        string ConvertHtml(string source)
        {
            string strStripFormatting = string.Empty;
            string strRegex = "<[^>]*>";
            source = Regex.Replace(source, strRegex, strStripFormatting);
            // With Multiline, this removes each line that holds only whitespace, along with its
            // newline.
            source = Regex.Replace(source, @"^\s*$\n", strStripFormatting, RegexOptions.Multiline);
            return source;
        }
    }
}
