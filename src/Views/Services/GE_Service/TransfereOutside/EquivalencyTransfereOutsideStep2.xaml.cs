/*
 * Second-step Xamarin.Forms page that binds to a view model handed in by its caller, so whatever
 * state the caller holds appears here. The on-screen back button and the hardware back button both
 * close the page with a modal pop. Scrolling feeds the vertical offset to the header view, and
 * leaving the page stops text-to-speech.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels.Equivalency;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service.TransfereOutside
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalencyTransfereOutsideStep2 : ContentPage
    {
        public EquivalencyTransfereOutsideStep2(EquivalencyTransfereOutsideViewModel equivalencyTransfereOutsideViewModel)
        {
            InitializeComponent();
            BindingContext = equivalencyTransfereOutsideViewModel;
            // Only the saved language "ar" flips the layout right-to-left; any other value keeps
            // it left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
        private async void BackButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                 await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {

                CommonUtils.ReportException(ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {

                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }

            // Returning true stops the platform's default back handling, so only the modal pop
            // above runs.
            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // ScrollY is cast to float; at the top it is 0.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {

                CommonUtils.ReportException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech so it does not continue after the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }


    }

}
