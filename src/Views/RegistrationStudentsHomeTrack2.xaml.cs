/*
 * A page that takes its view model through the constructor but binds it only when the page
 * appears. Its reading direction comes from the saved language. Leaving the page stops
 * text-to-speech, and scrolling passes the vertical offset to the header view.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationStudentsHomeTrack2 : BaseView
    {

        private RegistrationStudentsHomeTrackVM _registrationStudentsHomeTrackVM;

        public RegistrationStudentsHomeTrack2(RegistrationStudentsHomeTrackVM registrationStudentsHomeTrackVM)
        {
            InitializeComponent();
            // Right-to-left only when the saved language equals "ar"; any other value gives
            // left-to-right.
            base.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            _registrationStudentsHomeTrackVM = registrationStudentsHomeTrackVM;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Wiring runs on every appearance, so returning to the page rebinds the same stored
            // instance.
            newBaseViewModel.WireViewModel(this, _registrationStudentsHomeTrackVM);

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();

        }

        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception ex)
            {
                // If passing the offset throws, the header gets an offset of 0 and the message
                // goes to the console.
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }

        }
    }
}
