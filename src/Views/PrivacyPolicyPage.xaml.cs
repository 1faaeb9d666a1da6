/*
 * Code-behind for a privacy policy screen that binds a container-resolved view model, sets layout
 * direction from the saved language, and stops text-to-speech on appearing and disappearing. Taps
 * close the modal or open a ministers page when online, and scrolling drives the header's corner
 * change.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    public partial class PrivacyPolicyPage : ContentPage
    {
        PageNavigationService _Pagenavigationservice;
        PrivacyPolicyViewModel _vm;
        public PrivacyPolicyPage()
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();

            InitializeComponent();

            // Resolved after InitializeComponent and set as the binding context, so the XAML
            // bindings evaluate against this view model.
            _vm = AppClient.CurrentContainer.Resolve<PrivacyPolicyViewModel>();
            BindingContext = _vm;
            // A saved language of "ar" gives right-to-left layout; any other value, including
            // null, gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Any speech still playing is stopped before the view model's Init is awaited.
            DependencyService.Get<ITextToSpeech>().Stop();
            await _vm.Init();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        private async void Ministerdetails_Tapped(object sender, EventArgs e)
        {
            // When offline, an error alert is shown and the ministers page is not pushed.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                                ApplicationResource.ErrorTitle,
                                ApplicationResource.NoConnectionMessage,
                                ApplicationResource.OK);
                return;

            }
            await Navigation.PushModalAsync(new AboutUsMinisters());
        }
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
        }
        private void OnScrollEventHandler(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset is passed to the header as a float; an exception is
                // caught and only its message is written to the console.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
