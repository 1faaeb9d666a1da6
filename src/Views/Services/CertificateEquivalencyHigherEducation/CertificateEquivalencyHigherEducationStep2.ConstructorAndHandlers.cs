/*
 * Code-behind for the second step of a higher-education certificate equivalency form. The
 * constructor stores the view model and passes it to the base wiring helper. Tap handlers then
 * remove entries from the view model's previous-certificate and travel-detail collections.
 * Scrolling drives the header's corner change, and leaving the page stops text-to-speech.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Model.EquivalencyHE;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationStep2 : BaseView
    {
        /// <summary>
        /// Shared by both delete handlers, which edit its collections directly.
        /// </summary>
        CertificateEquivalencyHigherEducationVMNew _vm;
        public CertificateEquivalencyHigherEducationStep2(CertificateEquivalencyHigherEducationVMNew vm)
        {
            InitializeComponent();
            _vm = vm;
            newBaseViewModel.WireViewModel(this, vm);
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset is cast to float for the header; any failure resets
                // it with 0 instead.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);

            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }

        }
        private void DeletePreviousStudyDetail(object sender, EventArgs e)
        {
            try
            {
                // The tapped entry arrives as the gesture's parameter. Matching by Id removes the
                // collection's own instance, even if the parameter is a different object. A
                // missing parameter or wrong type throws here, and the empty catch ignores it.
                var NowTappedItem = e as TappedEventArgs;
                var itemToDelete = NowTappedItem.Parameter as PreviousCertificatesUIModel;
                PreviousCertificatesUIModel tmscancel = _vm.PreviousCertificateDetails.
                    FirstOrDefault(x => x.Id == itemToDelete.Id);
                _vm.PreviousCertificateDetails.Remove(tmscancel);
            }
            catch (Exception)
            {
            }
        }

        private void DeleteTravelDetailTapped(object sender, EventArgs e)
        {
            try
            {
                var NowTappedItem = e as TappedEventArgs;
                // The same matching by Id applies to travel details.
                var itemToDelete = NowTappedItem.Parameter as TravelDetailUIModel;
                TravelDetailUIModel tmscancel = _vm.TravelDetails.
                    FirstOrDefault(x => x.Id == itemToDelete.Id);
                _vm.TravelDetails.Remove(tmscancel);
            }
            catch (Exception)
            {
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page leaves view.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
