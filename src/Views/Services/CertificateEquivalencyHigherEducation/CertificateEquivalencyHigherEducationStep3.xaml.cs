/*
 * Code-behind for the third step of a Xamarin.Forms page flow, bound to a view model handed in by
 * the caller. Scrolling reshapes the header corners, and leaving the page stops any text-to-speech
 * playback.
 */
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationStep3 : BaseView
    {
        CertificateEquivalencyHigherEducationVMNew _vm;
        public CertificateEquivalencyHigherEducationStep3(CertificateEquivalencyHigherEducationVMNew vm)
        {
            InitializeComponent();
            _vm = vm;
            newBaseViewModel.WireViewModel(this, vm);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset goes to the header as a float, so the corner shape
                // follows how far the content has scrolled.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the update throws, the header falls back to its unscrolled shape at offset
                // zero.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Speech is stopped on disappearing so it does not keep playing after the user leaves
            // this step.
            var textToSpeech = DependencyService.Get<Interfaces.ITextToSpeech>();
            textToSpeech.Stop();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
