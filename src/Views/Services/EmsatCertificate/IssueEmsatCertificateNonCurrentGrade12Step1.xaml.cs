/*
 * Code-behind for the first step page. It either builds a new
 * IssueEmsatCertificateNonCurrentGrade12ViewModel from the request arguments or takes an existing
 * one. The same view model can then be handed to Step3, which accepts only that type.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    // Step 1 of the EMSAT certificate for a non-current grade-12 student (card 7688).
    public partial class IssueEmsatCertificateNonCurrentGrade12Step1 : BaseView
    {
        public IssueEmsatCertificateNonCurrentGrade12Step1(string serviceId, string applicationId, bool isEdit, ServiceStatusEnum status, string backendRequestId, string title)
            : this(new IssueEmsatCertificateNonCurrentGrade12ViewModel(serviceId, applicationId, isEdit, status, backendRequestId, title))
        {
        }

        public IssueEmsatCertificateNonCurrentGrade12Step1(IssueEmsatCertificateNonCurrentGrade12ViewModel viewModel)
        {
            InitializeComponent();
            // Arabic switches the whole page to right-to-left; any other saved language uses
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, viewModel);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Header errors raised during scrolling are reported through CommonUtils instead of
            // escaping the event handler.
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
    }
}
