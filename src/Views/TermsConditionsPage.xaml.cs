/*
 * A modal page that shows terms and conditions from a view model resolved from the app container
 * and loads that view model each time the page appears. Any speech in progress is stopped on
 * appearing and disappearing. The page mirrors its layout for Arabic, closes itself on tap, opens
 * the ministers page only while online, and passes scroll offsets to the header.
 */
using Prism.Mvvm;
using Prism.Navigation;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.Connectivity;
using Xamarin.Forms;
using Prism.Ioc;
using JaldeZo.Resources;
using System;

namespace JaldeZo.Views
{
    public partial class TermsConditionsPage : ContentPage
    {
        #region Services
        private PageNavigationService _Pagenavigationservice;
        #endregion
        private TermsConditionsViewModel _vm;

        #region Constructors
        public TermsConditionsPage()
        {
            _Pagenavigationservice = AppClient.CurrentContainer.Resolve<PageNavigationService>();
            InitializeComponent();
            _vm = AppClient.CurrentContainer.Resolve<TermsConditionsViewModel>();
            BindingContext = _vm;
            

            // The language is read once here, so a page built before a language change keeps its
            // old direction.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
        #endregion

        #region Overrides
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
            await _vm.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        #endregion

        #region Events Handlers

        private  void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Pops the top modal page, which is this page when it was shown modally.
            Navigation.PopModalAsync();
            return;
        }

        private async void Ministerdetails_Tapped(object sender, EventArgs e)
        {
            // When offline, an error alert is shown and no page is pushed.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.NoConnectionMessage, ApplicationResource.OK);
                return;

            }

            await Navigation.PushModalAsync(new AboutUsMinisters());
        }


        void OnScrollEventHandler(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                // ScrollY is a double and is narrowed to float; any failure is only written to the
                // console, so scrolling continues.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Message);
            }
        }
        #endregion
    }
}
