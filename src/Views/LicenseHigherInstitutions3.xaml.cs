/*
 * Page that receives a LicenseHigherInstitutionsVM, sets its layout direction from the saved
 * language, stops any text-to-speech when hidden, and passes the scroll offset to the header's
 * corner effect.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseHigherInstitutions3 : BaseView
    {
        public LicenseHigherInstitutions3(LicenseHigherInstitutionsVM vM)
        {
            InitializeComponent();
            // Only "ar" gives right-to-left; any other saved value, null included, gives
            // left-to-right.
            this.FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this as BaseView, vM);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Speech still playing is halted once the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception ex)
            {
                // If the call fails, the header is reset to offset zero and the message is logged
                // instead of rethrown.
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }
    }
}
