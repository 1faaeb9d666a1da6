/*
 * Code-behind for an enrollment step page: sets layout direction from the saved language, wires
 * the given step-1 view model, and reshapes header corners while scrolling.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep3 : BaseView
    {
        public EnrollStudentsInPublicHEIStep3(EnrollStudentsInPublicHEIStep1ViewModel enrollStudentsInPublicHEIStep1VM)
        {
            InitializeComponent();
            // Only an exact "ar" gives right-to-left; anything else, null included, gives
            // left-to-right.
            if (Settings.SavedLanguage == "ar")
                FlowDirection = FlowDirection.RightToLeft;
            else
                FlowDirection = FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, enrollStudentsInPublicHEIStep1VM);

        }
        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so this logs only whether the task had already faulted on
            // return.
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
                // On failure the corners reset as if unscrolled, keeping the exception inside this
                // handler.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech still playing so it does not outlast the page.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
