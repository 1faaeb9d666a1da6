/*
 * Page that shows a certificate list under a header that reacts to scrolling, and binds a
 * CertificateEquivalencyHigherEducationVM in one of two ways. In add mode the constructor builds a
 * new view model from the title and request id and wires it at once. Otherwise it keeps the
 * passed-in view model and wires it in OnAppearing, each time the page appears. Leaving the page
 * stops text-to-speech.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation2 : BaseView
    {
        private CertificateEquivalencyHigherEducationVM
            _certificateEquivalencyHigherEducationVM;

        private bool _IsAddCertificate;

        public CertificateEquivalencyHigherEducation2(
            CertificateEquivalencyHigherEducationVM
                certificateEquivalencyHigherEducationVM = null,
            string _requestid = null, bool IsAddCertificate = false,
            string titel = null)
        {
            InitializeComponent();
            // Each list item is built by CreateCertificateCell rather than by a XAML template.
            ListLayout.ItemTemplate = new DataTemplate(CreateCertificateCell);
            // Only a saved language of "ar" gives a right-to-left layout; any other value, null
            // included, gives left to right.
            FlowDirection = Settings.SavedLanguage == "ar"
                ? FlowDirection.RightToLeft
                : FlowDirection.LeftToRight;
            _IsAddCertificate = IsAddCertificate;
            if (IsAddCertificate)
            {
                newBaseViewModel.WireViewModel(
                    this,
                    new CertificateEquivalencyHigherEducationVM(
                        titel, Requestid: _requestid,
                        IsAddCertificate: IsAddCertificate));
            }
            else
            {
                // A null view model outside add mode leaves the field null, so OnAppearing then
                // wires nothing.
                if (certificateEquivalencyHigherEducationVM != null)
                {
                    _certificateEquivalencyHigherEducationVM =
                        certificateEquivalencyHigherEducationVM;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_IsAddCertificate)
            {
                if (_certificateEquivalencyHigherEducationVM != null)
                {
                    newBaseViewModel.WireViewModel(
                        this, _certificateEquivalencyHigherEducationVM);
                }
            }
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the scroll update throws, the header falls back to its unscrolled state at
                // offset 0.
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
