/*
 * Code-behind for a page that wires in the step-1 enrollment view model, uses right-to-left layout
 * when the saved language is "ar", closes its modal on back tap, passes the scroll offset to the
 * header and stops text-to-speech when hidden.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep4 : BaseView
    {
        public EnrollStudentsInPublicHEIStep4(EnrollStudentsInPublicHEIStep1ViewModel enrollStudentsInPublicHEIStep1VM)
        {
            InitializeComponent();

            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, enrollStudentsInPublicHEIStep1VM);
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so this logs only whether the task has already faulted at
            // this moment.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header rejects the offset, it is reset to its unscrolled state.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops any speech still playing once the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
