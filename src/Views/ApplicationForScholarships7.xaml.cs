/*
 * Code-behind for a scholarship application page that sets reading direction from the saved
 * language, binds the passed view model, feeds scroll offset to the header and stops speech on
 * leaving.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationForScholarships7 : BaseView
    {
        public ApplicationForScholarships7(ApplicationForScholarshipsVM applicationForScholarshipsVM)
        {
            InitializeComponent();
            // Only "ar" gives right-to-left; any other value, null included, gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, applicationForScholarshipsVM);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Failures are logged and reported, not rethrown, so scrolling continues.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
                CommonUtils.ReportException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Halts text-to-speech when the page is hidden.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
