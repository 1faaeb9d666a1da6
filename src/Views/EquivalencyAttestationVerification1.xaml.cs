/*
 * Sets the page's layout direction from the saved language, binds a verification view model built
 * from the given title, and stops text-to-speech when the page leaves the screen.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/Services/VerifyCertificateAuthenticity/EquivalencyAttestationVerification1.xaml")]
    public partial class EquivalencyAttestationVerification1 : BaseView
    {
        public EquivalencyAttestationVerification1(string Title)
        {
            InitializeComponent();
            // Only the exact saved value "ar" gives right-to-left; any other value keeps
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new EquivalencyAttestationVerificationVM(Title));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this, speech started on this page would keep playing after navigating away.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
