/*
 * Code-behind for a registration page that receives its view model in the constructor and binds it
 * each time the page appears. It mirrors the layout for Arabic, stops text-to-speech when the page
 * leaves, and feeds the scroll offset to the header's corner effect.
 */
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationStudentsHomeTrack3 : BaseView
    {
        private RegistrationStudentsHomeTrackVM _registrationStudentsHomeTrackVM;

        public RegistrationStudentsHomeTrack3(RegistrationStudentsHomeTrackVM registrationStudentsHomeTrackVM)
        {
            InitializeComponent();

            // The saved language is read only here, so the direction is fixed when the page is
            // built.
            this.FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            _registrationStudentsHomeTrackVM = registrationStudentsHomeTrackVM;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the view model is wired again whenever the page comes
            // back to the front.
            newBaseViewModel.WireViewModel(this, _registrationStudentsHomeTrackVM);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If applying the scroll offset throws, the header falls back to offset 0 and the
                // error is only logged.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
