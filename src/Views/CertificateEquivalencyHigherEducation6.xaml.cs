/*
 * Code-behind for a page bound to a CertificateEquivalencyHigherEducationVM: it builds list cells
 * in code, mirrors the layout for Arabic, and wires the view model. A view-model message clears
 * the description field, scrolling feeds the header's corner effect, and leaving the page halts
 * speech.
 */
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CertificateEquivalencyHigherEducation6 : BaseView
	{
		public CertificateEquivalencyHigherEducation6(CertificateEquivalencyHigherEducationVM certificateEquivalencyHigherEducationVM)
		{
			InitializeComponent();
			// List items come from CreateDocumentCell rather than a XAML template.
			ListLayout.ItemTemplate = new DataTemplate(CreateDocumentCell);
			FlowDirection = Helpers.Settings.SavedLanguage == "ar" ?
				FlowDirection.RightToLeft : FlowDirection.LeftToRight;
			newBaseViewModel.WireViewModel(this, certificateEquivalencyHigherEducationVM);

			// Any "FileDescriptionChanged" message sent by the view-model type empties the
			// description entry.
			MessagingCenter.Subscribe<CertificateEquivalencyHigherEducationVM>(this, "FileDescriptionChanged", HandleFileDescriptionChanged);

		}
		void HandleFileDescriptionChanged(CertificateEquivalencyHigherEducationVM obj)
		{
			FileDescription.Text = "";
		}

		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				gridHeaderView.OnCornerChangeing((float)e.ScrollY);
			}
			catch (System.Exception ex)
			{
				// If the header call throws, the corner is reset to zero offset.
				gridHeaderView.OnCornerChangeing(0);
				System.Console.WriteLine(ex.Message);
			}
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops speech still playing once the page is no longer shown.
			DependencyService.Get<ITextToSpeech>().Stop();
		}
	}
}
