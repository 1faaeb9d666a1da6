/*
 * Sets up a page: it chooses text direction from the saved language, wires the injected view
 * model, publishes its CertificateStack by message, reshapes the header as the page scrolls, and
 * stops speech when the page disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.ViewModels;
using JaldeZo.Helpers;
using Prism.Navigation;
using JaldeZo.Interfaces;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation3 : BaseView
    {
        public CertificateEquivalencyHigherEducation3(CertificateEquivalencyHigherEducationVM certificateEquivalencyHigherEducationVM)
        {
            InitializeComponent();

            // "ar" gives right-to-left; any other saved value gives left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? Xamarin.Forms.FlowDirection.RightToLeft : Xamarin.Forms.FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, certificateEquivalencyHigherEducationVM);

            // Sent after InitializeComponent, so CertificateStack exists when subscribers receive
            // it.
            MessagingCenter.Send(this, "XNameStep3", this.CertificateStack);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch(Exception ex)
            {
                // Any failure resets the header with offset zero.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
