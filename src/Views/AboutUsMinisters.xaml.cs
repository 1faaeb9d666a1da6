/*
 * Code-behind for a page that shows ministers in a carousel. The constructor mirrors the layout
 * for Arabic. Each tap handler checks network connectivity first and shows an error alert instead
 * when offline. Carousel taps and position changes go to the bound AboutUsMinistersViewModel,
 * scrolling reshapes the header's corners, and text-to-speech is stopped whenever the page appears
 * or disappears.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using Prism.Ioc;
using Prism.Navigation;
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{

    public partial class AboutUsMinisters : ContentPage
    {
        /// <summary>
        /// Resolved from the app container when the page is built; it is used only by the
        /// notification tap handler.
        /// </summary>
        private PageNavigationService _Pagenavigationservice;
        public AboutUsMinisters()
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // A 180-degree Y rotation mirrors the carousel horizontally, so its swipe direction
            // matches right-to-left reading in Arabic.
            carouselView.RotationY = Settings.SavedLanguage == "ar" ? 180 : 0;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

           DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource
                        .NoConnectionMessage, ApplicationResource.OK, null);
                return;
            }
            // Opens the contact-by-email page modally, passing the ministers' contact title from
            // resources and 0.
            await Navigation.PushModalAsync(new ContactUsUsingEmail(ApplicationResource.ContactTheMinisters.ToString(), 0));
        }

        private void TapGestureRecognizer_back(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();

        }
        private async void Notification_Tapped(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource
                        .NoConnectionMessage, ApplicationResource.OK, null);
                return;
            }
            // Prism URI navigation that shows NotificationPage inside a new NavigationPage.
            await _Pagenavigationservice.NavigateAsync("NavigationPage/NotificationPage");
        }
        private async void MinistersCarousel_ItemTapped_1(object sender, ItemTappedEventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource
                        .NoConnectionMessage, ApplicationResource.OK, null);
                return;
            }
            (BindingContext as AboutUsMinistersViewModel).On_ItemSelectedCommand(e.Item as AbouUsMinisterModel);
        }

        void OnScrollEventHandler(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Exceptions from the header are written to the console and not rethrown, so a
                // failure here does not escape the scroll event.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }

        private void OnNextGestureHandler(object sender, EventArgs e)
        {
            // The cast to object makes this a reference comparison between the grid's ClassId and
            // the current item. When they differ, the carousel moves one step: from position 0 to
            // 1, and from any other position back one, for example 2 to 1.
            if ((object)((Grid)sender).ClassId != carouselView.CurrentItem)
            {
                if (carouselView.Position == 0)
                    carouselView.Position = carouselView.Position + 1;
                else
                    carouselView.Position = carouselView.Position - 1;
            }
        }
        /// <summary>
        /// Reads the position from carouselView rather than from the event args. Errors, such as a
        /// binding context that is not this view model, are only logged.
        /// </summary>
        private void OnPostionChanged(object sender, PositionChangedEventArgs e)
        {
            try
            {
                (this.BindingContext as AboutUsMinistersViewModel).HandleMinisterChoosen(carouselView.Position);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

    }
}
