/*
 * Page that lays out right-to-left when the saved language is Arabic, binds the passed certificate
 * view model, and stops text-to-speech when it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewEMSATCertificateQRCode : BaseView
    {
        public ViewEMSATCertificateQRCode(ViewModels.ViewEMSATCertificateVM vM)
        {

            InitializeComponent();

            // Only the exact saved value "ar" flips the layout; any other value keeps
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            ViewModels.newBaseViewModel.WireViewModel(this, vM);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
