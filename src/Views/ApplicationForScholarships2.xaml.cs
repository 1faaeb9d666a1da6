/*
 * Scholarship application page that lays out right to left when the saved language is "ar", binds
 * to the given view model, passes the scroll offset to its header grid and stops text-to-speech on
 * leaving.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationForScholarships2 : BaseView
    {
        public ApplicationForScholarships2(ApplicationForScholarshipsVM applicationForScholarshipsVM)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, applicationForScholarshipsVM);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Errors here are logged and reported instead of thrown, so a scroll event cannot
                // crash the page.
                this.gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);

                CommonUtils.ReportException(ex);

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Ends any speech still playing once the page is no longer shown.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
