/*
 * Sets up a form page with a list of previous certificates, a scroll-driven header and
 * text-to-speech. The constructor builds the list's item template, picks the layout direction,
 * wires the view model and then publishes a layout through MessagingCenter. Scrolling reshapes the
 * header, and leaving the page stops speech.
 */
using System;
using JaldeZo.Models;
using JaldeZo.ViewModels;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation4 : BaseView
    {

        public CertificateEquivalencyHigherEducation4(CertificateEquivalencyHigherEducationVM certificateEquivalencyHigherEducationVM)
        {
            InitializeComponent();
            // Each item template gets this page as a parent value, so item views can reach back to
            // the page.
            TransferHourListLayout.ItemTemplate = new DataTemplate(() => new PreviousCertificateTemplate { parentValues = new object[] { this } }.LoadDataTemplate());
            // Only the saved language "ar" gives right-to-left; any other value gives
            // left-to-right.
            FlowDirection = (Helpers.Settings.SavedLanguage == "ar") ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, certificateEquivalencyHigherEducationVM);

            // Only subscribers registered before this constructor runs receive the certificates
            // stack under the "XNameStep4" key.
            MessagingCenter.Send<CertificateEquivalencyHigherEducation4, StackLayout>
                (this, "XNameStep4", PreviousAcademicCertificatesStack);
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception x)
            {
                // If the header update throws, it is retried with offset zero.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(x.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing when the page leaves view.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();;
        }
    }
}
