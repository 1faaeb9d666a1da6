/*
 * Code-behind for a form step whose page resolves its view model from the Prism container, hands
 * it the AttestationsModel passed in and defaults the previous-certificate answer to 1. Continue
 * validates, copies the form into the model through FillModel, then opens HigherEducationStep3
 * modally with that same model. Both back paths also call FillModel before popping, so entries are
 * kept on the model when the user goes back.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Prism.Ioc;
using Prism.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HigherEducationStep2 : ContentPage
    {
        protected Prism.Navigation.INavigationService NavigationService { get; set; }
        private IPageDialogService _pageDialogService;
        public HigherEducationStep2( AttestationsModel Model)
        {
            _pageDialogService = AppClient.CurrentContainer.Resolve<IPageDialogService>();
            HigherEducationStep2ViewModel vm = AppClient.CurrentContainer.Resolve<HigherEducationStep2ViewModel>();
            BindingContext = vm;
            (BindingContext as HigherEducationStep2ViewModel)._Model = Model;
            InitializeComponent();
            // The layout direction is chosen once, at construction: a saved language of "ar" gives
            // right-to-left, and any other value gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            InitContent();
        }
        private void InitContent()
        {
            (BindingContext as HigherEducationStep2ViewModel).isPreviousCertificateAttested = 1;
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The header's corners follow the vertical scroll offset; if that throws, the
                // header is given 0, as at the top of the page.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);

            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        private async void Contine_Tapped(object sender, EventArgs e)
        {
            string MessageContent = "";
            // ValidateControls returns false along with the message text for the error alert; only
            // input that passes is written to the model and moves on.
            if ((this.BindingContext as HigherEducationStep2ViewModel).ValidateControls(out MessageContent))
            {
                (this.BindingContext as HigherEducationStep2ViewModel).FillModel();
                // The next step gets the same model instance, so every step adds to one object.
                await Navigation.PushModalAsync(new HigherEducationStep3((BindingContext as HigherEducationStep2ViewModel)._Model));
            }
            else
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, MessageContent, ApplicationResource.OK, null);
            }
        }
        /// <summary>
        /// FillModel errors are swallowed so the modal pop still happens, and returning true stops
        /// the default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                (BindingContext as HigherEducationStep2ViewModel).FillModel();
            }
            catch (Exception)
            {

            }
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// This does what the hardware back button does, for an on-screen tap.
        /// </summary>
        private void Contine_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as HigherEducationStep2ViewModel).FillModel();
            }
            catch (Exception)
            {

            }
            Navigation.PopModalAsync();
        }

        private void Yes_Clicked(object sender, EventArgs e)
        {
            var rb = sender as Plugin.InputKit.Shared.Controls.RadioButton;
            if (rb != null)
            {
                // A checked Yes gives 1 and an unchecked one gives 2; No sets the opposite values,
                // so the handler that fires last decides.
                if (rb.IsChecked == true)
                {
                    (BindingContext as HigherEducationStep2ViewModel).isPreviousCertificateAttested = 1;
                }
                else
                {
                    (BindingContext as HigherEducationStep2ViewModel).isPreviousCertificateAttested = 2;
                }
            }
        }

        private void No_Clicked(object sender, EventArgs e)
        {
            var rb = sender as Plugin.InputKit.Shared.Controls.RadioButton;
            if (rb != null)
            {
                if (rb.IsChecked == true)
                {
                    (BindingContext as HigherEducationStep2ViewModel).isPreviousCertificateAttested = 2;
                }
                else
                {
                    (BindingContext as HigherEducationStep2ViewModel).isPreviousCertificateAttested = 1;
                }
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Any text-to-speech playback is stopped both when the page leaves the screen and when
            // it appears.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
