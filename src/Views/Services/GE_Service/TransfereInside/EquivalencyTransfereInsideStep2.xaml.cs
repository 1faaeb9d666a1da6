/*
 * Second step page of a modal flow that shows a view model handed in by the caller and lays out
 * right-to-left when the saved language is Arabic. Both the on-screen back button and the hardware
 * back button close it by popping the modal stack. Its scroll offset is passed to the header view,
 * and any text-to-speech stops when the page disappears.
 */
using JaldeZo.Helpers;
using JaldeZo.Views.Services.GE_Service.TransfereInside;
using JaldeZo.ViewModels.Equivalency;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using JaldeZo.ViewModels;

namespace JaldeZo.Views.Services.GE_Service.TransfereInside
{
    public partial class EquivalencyTransfereInsideStep2 : ContentPage
    {
        /// <summary>
        /// Binds to the instance the caller passes rather than creating its own, so this page shows
        /// that view model's current state.
        /// </summary>
        public EquivalencyTransfereInsideStep2(EquivalencyTransfereInsideViewModel equivalencyTransfereInsideViewModel)
        {
            InitializeComponent();
            this.BindingContext = equivalencyTransfereInsideViewModel;
            // Only the exact value "ar" selects right-to-left; any other value, including null,
            // falls back to left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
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
                base.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            // Returning true marks the press as handled, so the page closes only through the modal
            // pop above.
            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The header gets the vertical offset as a float, for example 120.0 after
                // scrolling 120 units down.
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
            // Stops speech that would otherwise keep playing after the page leaves the screen.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
