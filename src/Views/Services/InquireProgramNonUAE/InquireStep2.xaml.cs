/*
 * Code-behind that creates the InquireProgramNonUAEViewModel from the request arguments.
 * InquireStep4 later receives that same instance. The page mirrors its layout for Arabic and
 * drives the header's corners from the scroll offset.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.InquireProgramNonUAE;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class InquireStep2 : BaseView
    {
        public InquireStep2(string serviceId, string applicationId, bool isEdit, ServiceStatusEnum serviceStatus, string backendRequestId, string title)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new InquireProgramNonUAEViewModel(serviceId, applicationId, isEdit, serviceStatus, backendRequestId, title));
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
