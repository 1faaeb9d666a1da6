/*
 * Xamarin.Forms page that binds the given certificate view model, mirrors its layout for Arabic,
 * and stops text-to-speech when the page leaves the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewEMSATCertificatePDFCode : BaseView
    {
        public ViewEMSATCertificatePDFCode(ViewEMSATCertificateVM vM)
        {
            InitializeComponent();
            // A saved language of "ar" gives right-to-left layout; any other value gives
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vM);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech so reading does not continue after navigating away.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

    }
}
