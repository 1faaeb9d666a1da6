/*
 * Code-behind for a modal customer charter page. It resolves its view model and a
 * PageNavigationService from the app container and binds the page to the view model. Each time the
 * page appears it calls Init on the view model, and it stops any text-to-speech both on appearing
 * and on disappearing. A minister-details tap opens AboutUsMinisters modally only while a network
 * connection exists, and scrolling passes the vertical offset to the header view.
 */
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using Prism.Ioc;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class CustomerCharterPage : ContentPage
    {
        private PageNavigationService _Pagenavigationservice;
        CustomerCharterViewModel _vm;
        public CustomerCharterPage()
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();

            InitializeComponent();
            _vm = AppClient.CurrentContainer.Resolve<CustomerCharterViewModel>();

            this.BindingContext = _vm;

            // Arabic is the only saved language that switches the page to right-to-left.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Init runs on every appearance, not just the first, so coming back from a modal
            // pushed on top, such as AboutUsMinisters, calls it again.
            _vm.Init();
            DependencyService.Get<ITextToSpeech>().Stop();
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
            // When offline, the tap shows an error alert and leaves this page in place.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.ErrorTitle, JaldeZo.Resources.ApplicationResource.NoConnectionMessage, JaldeZo.Resources.ApplicationResource.OK);
                return;
            }
            await Navigation.PushModalAsync(new AboutUsMinisters());
        }
        private void OnScrollEventHandler(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Any exception from the header update is written to the console and not rethrown
                // out of the scroll event.
                this.gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

    }
}
