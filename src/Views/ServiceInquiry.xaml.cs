/*
 * Code-behind for a page that searches services and opens service cards. The constructor resolves
 * the view model from the container, binds it, reads its most-services count and sizes the search
 * entry by saved language and platform. Typing in the search box asks the view model for results
 * and swaps the results layout with the most-used-services layout. Tap handlers navigate through a
 * shared PageNavigationService, and some of them wrap the call in the CallApi indicator. Service
 * taps check connectivity first, then open a ServiceCard modal chosen by the tapped item's Id.
 */
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using DelegateCommand = Prism.Commands.DelegateCommand;
using JaldeZo.Controls;
using Flurl.Http;
using System.Net.Http;
using Microcharts;
using SkiaSharp;
using Plugin.Connectivity;
using Prism.Ioc;
using JaldeZo.ViewModels;
using JaldeZo.Enums;
using JaldeZo.Resources;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceInquiry : ContentPage
    {
        /// <summary>
        /// The same instance is assigned to BindingContext, so the later casts of BindingContext to
        /// ServiceInquiryViewModel reach this object.
        /// </summary>
        private ServiceInquiryViewModel _vm;
        public ServiceInquiry()
        {
            InitializeComponent();
            _vm = AppClient.CurrentContainer.Resolve<ServiceInquiryViewModel>();
            // BindingContext has to be set before InitilizeContent runs, because that method reads
            // the view model back through BindingContext.
            BindingContext = _vm;
            RegisterEvents();
            InitilizeContent();


            // For "ar", Android gets 55 and iOS 50; for any other language, Android gets 45 and
            // iOS 50. Other platforms keep the default height.
            if (Settings.SavedLanguage == "ar")
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        enSearch.HeightRequest = 55;
                        break;
                    case Device.iOS:
                        enSearch.HeightRequest = 50;
                        break;
                }
            }
            else
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        enSearch.HeightRequest = 45;
                        break;
                    case Device.iOS:
                        enSearch.HeightRequest = 50;
                        break;
                }
            }
        }
        /// <summary>
        /// This field initializer runs before the constructor body, so the navigation service is
        /// resolved when the page is constructed.
        /// </summary>
        PageNavigationService _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Stops any speech still in progress when the page comes into view.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
            // Stops speech again on leaving, so nothing keeps speaking after the page is gone.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        void RegisterEvents()
        {

        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        void InitilizeContent()
        {

            // If BindingContext is not a ServiceInquiryViewModel, the cast gives null and reading
            // the count throws.
            var count = (BindingContext as ServiceInquiryViewModel).mostServicesCount;
            initGridLayout(count);

        }
        void initGridLayout(int gridRowCount)
        {
        }

        /// <summary>
        /// loadSearchResults is called with every new value, including empty text, before the
        /// layouts are toggled.
        /// </summary>
        private void enSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            (BindingContext as ServiceInquiryViewModel).loadSearchResults(e.NewTextValue);
            List<ServiceInquiry_Model> innerList = (BindingContext as ServiceInquiryViewModel).service_List;

            // Clearing the box, so that the text is null or empty, brings back the
            // most-used-services layout and hides the results.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                lytSearchResults.IsVisible = false;
                lytMostService.IsVisible = true;
                return;
            }
            else
            {
                // Any non-empty text, even a single character, shows the results layout in place
                // of the most-used list.
                lytSearchResults.IsVisible = true;
                lytMostService.IsVisible = false;
            }
        }


        async void GotMedia_Tapped(object sender, EventArgs e)
        {
            // The CallApi indicator stays visible while the navigation is awaited and is hidden
            // only after NavigateAsync returns.
            CallApi.Show();
            await _Pagenavigationservice.NavigateAsync("NavigationPage/News");
            CallApi.Hide();
        }

        async void Search_Tapped(object sender, EventArgs e)
        {
            CallApi.Show();
            await _Pagenavigationservice.NavigateAsync("NavigationPage/ServicesInquiry");
            CallApi.Hide();
        }

        async void Login_Tapped(object sender, EventArgs e)
        {
            CallApi.Show();
            await _Pagenavigationservice.NavigateAsync("NavigationPage/Login");
            CallApi.Hide();
        }

        async void Home_Tapped(object sender, EventArgs e)
        {
            // The logged-in flag in Settings picks the detail page: MenuPageDetailLogged when it
            // is set, MenuPageDetail when it is not.
            if (Settings.ISLogedIn)
                await _Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetailLogged");
            else
                await _Pagenavigationservice.NavigateAsync("NavigationPage/MenuPageDetail");
        }

        async void Notification_Tapped(object sender, EventArgs e)
        {

            // With no connection, an error alert is awaited and the handler returns without
            // navigating.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }
            await _Pagenavigationservice.NavigateAsync("NavigationPage/NotificationPage");
        }
        /// <summary>
        /// Setting SelectedItem to null raises ItemSelected again with a null item. The null check
        /// stops that second call from doing anything, and the row does not stay highlighted.
        /// </summary>
        private void ServiceList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var myResult = sender as ListView;
                if (myResult != null)
                    myResult.SelectedItem = null;
            }
        }
        private async void ServiceList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The same offline check as the notification tap: an error alert, then no modal.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }
            // An item with Id 9 opens ServiceCard(1). Every other Id opens ServiceCard(0).
            if ((e.Item as ServiceInquiry_Model).Id == 9)
            {
                await Navigation.PushModalAsync(new ServiceCard(1));
            }
            else
            {
                await Navigation.PushModalAsync(new ServiceCard(0));
            }


        }

        private async void ServiceList_ItemTapped_1(object sender, ItemTappedEventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;
            }
            // If the tapped item is not a ServiceInquiry_Model, s is null and reading s.Id throws.
            ServiceInquiry_Model s = (e.Item as ServiceInquiry_Model);
            // Each listed Id opens a ServiceCard built with that same Id. For example, a tap on Id
            // 7507 pushes ServiceCard(7507) as a modal.
            if (s.Id == 6905)
            {
                await Navigation.PushModalAsync(new ServiceCard(6905));
            }
            else if (s.Id == 6589)
            {
                await Navigation.PushModalAsync(new ServiceCard(6589));
            }
            else if (s.Id == 6588)
            {
                await Navigation.PushModalAsync(new ServiceCard(6588));
            }
            else if (s.Id == 6605)
            {
                await Navigation.PushModalAsync(new ServiceCard(6605));
            }
            else if (s.Id == 7507)
            {
                await Navigation.PushModalAsync(new ServiceCard(7507));
            }
            else if (s.Id == 7475)
            {
                await Navigation.PushModalAsync(new ServiceCard(7475));
            }
            else if (s.Id == 7582)
            {
                await Navigation.PushModalAsync(new ServiceCard(7582));
            }
            else if (s.Id == 5035)
            {
                await Navigation.PushModalAsync(new ServiceCard(5035));
            }
            else if (s.Id == 7577)
            {
                await Navigation.PushModalAsync(new ServiceCard(7577));
            }
            else if (s.Id == 88001)
            {
                await Navigation.PushModalAsync(new ServiceCard(88001));
            }
            else if (s.Id == 7476)
            {
                await Navigation.PushModalAsync(new ServiceCard(7476));
            }
            else if (s.Id == 7472)
            {
                await Navigation.PushModalAsync(new ServiceCard(7472));
            }
            else if (s.Id == 7474)
            {
                await Navigation.PushModalAsync(new ServiceCard(7474));
            }
            else if (s.Id == 7508)
            {
                await Navigation.PushModalAsync(new ServiceCard(7508));
            }
            else if (s.Id == 99003)
            {
                await Navigation.PushModalAsync(new ServiceCard(99003));
            }
            else if (s.Id == 99004)
            {
                await Navigation.PushModalAsync(new ServiceCard(99004));
            }
            else if (s.Id == 88000)
            {
                await Navigation.PushModalAsync(new ServiceCard(88000));
            }
            else if (s.Id == 8515)
            {
                await Navigation.PushModalAsync(new ServiceCard(8515));
            }
            else if (s.Id == 7516)
            {
                await Navigation.PushModalAsync(new ServiceCard(7516));
            }
            else if (s.Id == 7547)
            {
                await Navigation.PushModalAsync(new ServiceCard(7547));
            }
            else
            {

                // Any Id not in the chain, such as 1234, shows an information alert with the
                // Serviceconstruction message and a Cancel button, and no page is pushed.
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Serviceconstruction, ApplicationResource.Cancel);

            }
        }


    }
}
