/*
 * Code-behind for a modal page that wires its view model, sets layout direction from the saved
 * language, stops speech when hidden and passes the scroll offset to the header view.
 */
using System;
using JaldeZo.ViewModels;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhomToConcernPage2 : BaseView
    {
        public WhomToConcernPage2(WhomToCocernViewModel vm)
        {
            InitializeComponent();
            // Only a saved language of "ar" gives right-to-left; any other value keeps
            // left-to-right.
            this.FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so the logged flag shows the task's state only at the moment
            // it is started.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page leaves the screen.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The header gets the vertical scroll offset as a float.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If that throws, the header is given offset zero instead.
                gridHeaderView.OnCornerChangeing(0.0f);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
