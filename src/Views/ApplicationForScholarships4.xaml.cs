/*
 * Code-behind for one page of the scholarship application, which is bound to a shared view model
 * at construction, reshapes its header as the user scrolls and stops speech playback when the page
 * leaves the screen.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationForScholarships4 : BaseView
    {
        public ApplicationForScholarships4(ViewModels.ApplicationForScholarshipsVM applicationForScholarshipsVM)
        {
            InitializeComponent();

            // Read once at construction: a saved language of "ar" lays the page out right-to-left,
            // and any other value lays it out left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, applicationForScholarshipsVM);
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The vertical offset drives the header's corner shape, and failures are logged
                // and reported so that a scroll event cannot crash the page.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {

                System.Console.WriteLine(ex);
                CommonUtils.ReportException(ex);
            }
        }

       

        #region On Apearing And Dispose
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Halts speech that is still playing once the page is no longer visible.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        #endregion
    }
}
