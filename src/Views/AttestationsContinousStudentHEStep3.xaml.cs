/*
 * Shows a step page bound to a passed-in view model, mirrored for Arabic, whose scroll offset
 * drives the header's corner shape; tapping back closes the modal, and leaving the page stops
 * speech.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class AttestationsContinousStudentHEStep3 : BaseView
    {
        public AttestationsContinousStudentHEStep3(AttestationsContinousStudentHEViewModel vm)
        {
            InitializeComponent();

            // Only the saved code "ar" switches the layout to right-to-left.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, vm);
        }

        void BackButton_Tapped(object sender, EventArgs e)
        {
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }
        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Vertical scroll offset, converted to float, drives the header corners.
                gridHeaderView.OnCornerChangeing((float) e.ScrollY);
            }
            catch (Exception ex)
            {
                // On failure, the corners are reset to the zero-offset state.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any ongoing speech when the page is left.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
