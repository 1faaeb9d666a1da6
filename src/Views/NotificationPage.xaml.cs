/*
 * Code-behind for a page that halts any text-to-speech playback whenever the page appears or
 * disappears, and sends tap gestures to other screens through a navigation service taken from the
 * app container. The home target depends on the saved login flag, and the layout mirrors for
 * Arabic.
 */
using System;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage, IPageLifeCycle
    {
        private PageNavigationService _Pagenavigationservice;
        public NotificationPage()
        {
            // Resolved once from the shared container; every tap handler except the back arrow
            // navigates through this instance.
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();
            // Only the saved language code "ar" gives right-to-left; any other value, including
            // null, keeps left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping speech here keeps audio started on this page from continuing after the user
            // leaves.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private async void GotMedia_Tapped(object sender, EventArgs e)
        {
            await _Pagenavigationservice.NavigateAsync("NavigationPage/News");
        }
        private async void Search_Tapped(object sender, EventArgs e)
        {
            await _Pagenavigationservice.NavigateAsync("NavigationPage/ServiceInquiry");

        }
        private async void Login_Tapped(object sender, EventArgs e)
        {
            await _Pagenavigationservice.NavigateAsync("NavigationPage/Login");

        }
        private async void Home_Tapped(object sender, EventArgs e)
        {
            // Logged-out users get MenuPageDetail, logged-in users MenuPageDetailLogged.
            if (!Settings.ISLogedIn)
            {
                await _Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetail");
            }
            else
            {
                await _Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetailLogged");

            }
        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        public async Task OnPageAppering()
        {
            // Lets outside callers run the same speech-stopping work as the platform's appearing
            // event.
            OnAppearing();
        }
        private async void BackArrowTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Pops this page's own navigation stack instead of using the service; any
                // exception is only written to the console.
                await Navigation.PopAsync();
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
            }

        }
    }
}
