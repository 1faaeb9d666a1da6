/*
 * Code-behind for a page: it sets the reading direction from the saved language, binds the given
 * view model through WireViewModel, stops text-to-speech when the page goes away, and passes the
 * scroll offset to the header view.
 */
using System;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseHigherInstitutions2: BaseView
    {

        public LicenseHigherInstitutions2(LicenseHigherInstitutionsVM vM)
        {
            InitializeComponent();

            // Only the saved value "ar" gives right-to-left; any other value gives left-to-right.
            this.FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            
            ViewModels.newBaseViewModel.WireViewModel(this, vM);


        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing once the page is left.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

            try 
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch(Exception ex) 
            {
                // If passing the offset throws, the header gets 0, as if unscrolled.
                gridHeaderView.OnCornerChangeing(0f);
                System.Console.WriteLine(ex.Message);
            }
        }

    }
}
