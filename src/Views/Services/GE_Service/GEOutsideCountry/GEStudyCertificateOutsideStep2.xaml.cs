/*
 * Shows a page bound to a view model passed in by the caller, so the page reads and edits the same
 * state the caller holds. The on-screen back button and the hardware back button both close it as
 * a modal page. Scrolling reshapes the header, and leaving the page stops any text-to-speech
 * playback.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels.Equivalency;
using System;
using Xamarin.Forms;

namespace JaldeZo.Views.Services.GE_Service.GEOutsideCountry
{
    public partial class GEStudyCertificateOutsideStep2 : ContentPage
    {
        public GEStudyCertificateOutsideStep2(GEStudyCertificateOutsideViewModel gEStudyCertificateOutside)
        {
            InitializeComponent();
            BindingContext = gEStudyCertificateOutside;
            // Saved language "ar" lays the page out right-to-left; any other value gives
            // left-to-right.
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
            // Returning true marks the press handled, so the platform's default back handling does
            // not also run.
            return true;
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Passes the vertical scroll offset, so the header changes as the content moves.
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
            // Speech is stopped here so it does not keep playing after the page is gone.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
