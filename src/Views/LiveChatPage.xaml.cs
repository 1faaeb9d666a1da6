/*
 * Hosts a live-chat web page in a WebView and keeps it on that one chat address. The constructor
 * loads MainURL and stores it in isCurrentPage. The back-button and tap handlers compare that
 * value with MainURL to decide whether to leave the page or step back in WebView history.
 * Browser_Navigating blocks other addresses and sends e-service links to the external browser.
 * OnAppearing and OnDisappearing stop speech and switch the Android keyboard mode between Resize
 * and Pan.
 */
using Flurl;
using JaldeZo;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using Plugin.Permissions;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveChatPage : ContentPage
    {
        /// <summary>
        /// Set to the loaded address; compared with MainURL to choose between leaving the page and
        /// going back inside the WebView.
        /// </summary>
        string isCurrentPage;
        string MainURL = "https://chatbot.example/pwa/live/x1619766327820/?fullScreen=true";
        public LiveChatPage()
        {
            InitializeComponent();
            browser.Source = isCurrentPage = MainURL;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
            // Resize lets the keyboard shrink the layout so the chat input stays visible;
            // OnDisappearing switches back to Pan.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
        }
        public async void RunTimePermission()
        {
            // Each permission is requested only if it is not granted, one after another.
            if (await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>() != global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await CommonUtils.CheckPermissions(global::Plugin.Permissions.Abstractions.Permission.Microphone);
            }
            if (await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>() != global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await CommonUtils.CheckPermissions(global::Plugin.Permissions.Abstractions.Permission.MediaLibrary);
            }
            if (await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>() != global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await CommonUtils.CheckPermissions(global::Plugin.Permissions.Abstractions.Permission.Camera);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // A false DoBack means the getter already started dashboard navigation, so returning
            // true consumes the back press.
            if (DoBack == false)
                return true;
            return base.OnBackButtonPressed();
        }
        public bool DoBack
        {
            get
            {
                if (isCurrentPage == MainURL)
                {
                    var mainPage = Prism.PrismApplicationBase.Current.MainPage as MasterDetailPage;
                    if (mainPage != null)
                    {
                        // For example, a detail stack of one page with the menu closed gives
                        // false, which leads to the dashboard navigation and a false result.
                        bool isNewPageAdded = mainPage.Detail.Navigation.NavigationStack.Count > 1 || mainPage.IsPresented;
                        if (isNewPageAdded == false)
                        {
                            if (Settings.ISLogedIn == false)
                                AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                            else
                                AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));

                            return false;
                        }
                        else
                            return true;
                    }
                }
                else
                    browser.GoBack();
                return true;
            }
        }
        private void Browser_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.Contains("https://eservices.example"))
            {
                 // Matching links open in the system browser, and the WebView's own navigation is
                 // cancelled.
                 Browser.OpenAsync(e.Url, BrowserLaunchMode.External);
                e.Cancel = true;
                return;
            }
            // Any address other than MainURL is cancelled, so the WebView stays on the chat page.
            if (e.Url != MainURL)
            {
                e.Cancel = true;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Pan);
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            // On the chat address the tap closes the modal page; otherwise it steps back in
            // WebView history.
            if (isCurrentPage == MainURL)
            {
                Navigation.PopModalAsync();
            }
            else
                browser.GoBack();

        }
        private void browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Url.Contains("chatbot.example/pwa/live/"))
            {
                // Runs only for chat pages that finish loading; it clears the body's background
                // image and colour to transparent.
                RemoveWebviewBackground();
            }
        }
        void RemoveWebviewBackground()
        {
            browser.EvaluateJavaScriptAsync("document.body.style.backgroundImage='none'");
            browser.EvaluateJavaScriptAsync("document.body.style.backgroundColor='transparent'");
        }
    }
}
