/*
 * Hosts a web chat page inside a view, built when Init is called rather than in the constructor.
 * Init creates the WebView, records each loaded URL in isCurrentPage, sets layout direction from
 * the saved language, stops any speech, asks for permissions, and then adds the WebView to
 * stackWeb. Navigations to one external host are sent to the system browser instead. The tap
 * handler uses isCurrentPage and the WebView history to either go back a page or close the modal,
 * so Init must run before any tap.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBotDynamic : ContentView
    {
        private string isCurrentPage;
        string MainURL = "https://chatbot.portal.example/pwa/live/BOT_ID";
        WebView browser;
        public ChatBotDynamic()
        {
            InitializeComponent();

        }

        public void Init()
        {
            browser = new WebView
            {
                BackgroundColor = Color.FromHex(Application.Current.Resources["whiteColor"].ToString()),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            browser.Navigating += Browser_Navigating;
            // Keeping the last loaded URL lets the tap handler tell whether the user is on the
            // start page.
            browser.Navigated += (s, args) => isCurrentPage = args.Url;
           

            browser.VerticalOptions = LayoutOptions.FillAndExpand;
            // isCurrentPage is set before any Navigated event, so a tap during the first load
            // closes the modal.
            browser.Source = new UrlWebViewSource { Url = isCurrentPage = MainURL };
            // Only the value "ar" gives right-to-left; any other value, including unset, gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            DependencyService.Get<ITextToSpeech>().Stop();
            RunTimePermission();

            stackWeb.Children.Add(browser);
        }

        /// <summary>
        /// The microphone, media library and camera checks run in that order, each awaited before
        /// the next, and only a permission not yet granted is requested.
        /// </summary>
        private async void RunTimePermission()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            if (status != PermissionStatus.Granted)
            {
                await CommonUtils.CheckPermissions(Permission.Microphone);
            }
            var status2 = await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>();

            if (status2 != PermissionStatus.Granted)
            {
                await CommonUtils.CheckPermissions(Permission.MediaLibrary);
            }
            var status3 = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();

            if (status3 != PermissionStatus.Granted)
            {
                await CommonUtils.CheckPermissions(Permission.Camera);
            }
        }

        private void Browser_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Contains matches this host anywhere in the URL; the in-app navigation is cancelled
            // and the link opens in the platform's preferred browser.
            if (e.Url.Contains("https://eservices.portal.example"))
            {
                e.Cancel = true;
                Browser.OpenAsync(e.Url, BrowserLaunchMode.SystemPreferred);
            }
        }

        public void OnDisappearing()
        {
            DependencyService.Get<ITextToSpeech>().Stop();
        }

       

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Closing happens on the start page or with no history; otherwise one page back.
            if (isCurrentPage == MainURL || !browser.CanGoBack)
            {
                Navigation.PopModalAsync();
            }
            else
            {
                browser.GoBack();
            }
        }
    }
}
