/*
 * Code-behind for the third step. It takes the view model built for the earlier steps instead of
 * creating one, so values entered before are still bound here.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    // Step 3 of the EMSAT certificate for a non-current grade-12 student (card 7688).
    public partial class IssueEmsatCertificateNonCurrentGrade12Step3 : BaseView
    {
        public IssueEmsatCertificateNonCurrentGrade12Step3(IssueEmsatCertificateNonCurrentGrade12ViewModel viewModel)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, viewModel);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Passes the vertical scroll offset to the header so its corner shape follows the
                // scroll; any failure is only reported.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
