/*
 * Page whose text direction follows the saved language, which attaches a view model built from the
 * given title and stops text-to-speech when it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewEMSATCertificate : BaseView
	{
		public ViewEMSATCertificate(string Title)
		{
			InitializeComponent();
			// Only the saved value "ar" gives right-to-left; any other value gives left-to-right.
			this.FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
			ViewModels.newBaseViewModel.WireViewModel(this, new ViewModels.ViewEMSATCertificateVM(Title, null));
		}
		protected override void OnDisappearing()
		{
            base.OnDisappearing();
			 // Halts any speech still playing once the page is hidden.
			 DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
