/*
 * Second page of a modal enrollment flow, bound to the view model passed in from the first step so
 * both steps share its state. It mirrors its layout for Arabic, reshapes a header as the content
 * scrolls, and stops speech output when it leaves the screen.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;
using JaldeZo.Interfaces;
using JaldeZo.Views;
using JaldeZo.Helpers;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnrollStudentsInPublicHEIStep2 : BaseView
    {

        public EnrollStudentsInPublicHEIStep2(EnrollStudentsInPublicHEIStep1ViewModel enrollStudentsInPublicHEIStep1VM)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; any other value keeps left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, enrollStudentsInPublicHEIStep1VM);

        }

        void BackButton_Tapped(object sender, EventArgs e)
        {             
            // Logs only whether the pop task has already faulted at that instant; the task is not
            // awaited.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception exc)
            {
                // If passing the scroll offset throws, the header falls back to offset 0.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(exc.Message);
            }
        }
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
            // Runs after the base handler so that speech still playing stops once the page leaves
            // the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
