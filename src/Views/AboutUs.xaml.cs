/*
 * A page that resolves a navigation service and its view model from the app container, binds the
 * view model and lays out right-to-left when the saved language is "ar". Each time it appears it
 * awaits the view model's Init and then stops text-to-speech, which it stops again on
 * disappearing. Taps close the modal page, or open a ministers page modally only when connected,
 * and scrolling feeds the header view.
 */
using System;


using Xamarin.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Ioc;
using JaldeZo.ViewModels;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.Helpers;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUs : ContentPage
    {
        private PageNavigationService _Pagenavigationservice;
        AboutUsViewModel _vm;
        public AboutUs()
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();
            _vm = AppClient.CurrentContainer.Resolve<AboutUsViewModel>();
            this.BindingContext = _vm;
            // "ar" is the only value checked, so any other saved language gives left-to-right.
            this.FlowDirection =   Settings.SavedLanguage=="ar"?FlowDirection.RightToLeft:FlowDirection.LeftToRight;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
          // Speech is stopped only after Init completes, because the await comes first.
          await  _vm.Init();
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
            // When offline, an error alert is shown and no page is pushed.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK, null);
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
                // The vertical offset is cast to float, and any exception is only written to the
                // console, so a header failure does not escape the scroll event.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
