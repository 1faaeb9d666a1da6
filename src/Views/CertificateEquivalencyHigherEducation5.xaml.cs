/*
 * Page that sets its layout direction from the saved language, connects to the view model it is
 * given, reshapes the header corners as the content scrolls, and stops speech output when it
 * leaves the screen.
 */
using JaldeZo.Controls;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Resources;

namespace JaldeZo.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducation5 : BaseView
    {        
        public CertificateEquivalencyHigherEducation5(CertificateEquivalencyHigherEducationVM certificateEquivalencyHigherEducationVM)
        {
            InitializeComponent();

            // Only the value "ar" gives right-to-left; any other saved value falls back to
            // left-to-right.
            if (Settings.SavedLanguage == "ar")
                FlowDirection = FlowDirection.RightToLeft;
            else
                FlowDirection = FlowDirection.LeftToRight;


            ViewModels.newBaseViewModel.WireViewModel(this, certificateEquivalencyHigherEducationVM);
        }
        void ScrollView_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                // The vertical scroll offset drives the corner change; if that call throws, the
                // header is reset to offset zero.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops text-to-speech so it does not keep playing after the user leaves this page.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
