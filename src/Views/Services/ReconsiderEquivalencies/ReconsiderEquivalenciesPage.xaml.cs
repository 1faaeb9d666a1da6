/*
 * Code-behind that creates its own ReconsiderEquivalenciesViewModel from the request arguments,
 * mirrors the layout for Arabic and forwards scroll offsets to the header.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels.ReconsiderDecisionCertificateEquivalencyCommitteeRequest;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.ReconsiderEquivalencies
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReconsiderEquivalenciesPage : BaseView
    {
        public ReconsiderEquivalenciesPage(string serviceId, string applicationId, bool isEdit, ServiceStatusEnum serviceStatus, string title)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Passes null as the argument between the service status and the title, because this
            // constructor takes no value for that argument.
            newBaseViewModel.WireViewModel(this, new ReconsiderEquivalenciesViewModel(serviceId, applicationId, isEdit, serviceStatus, null, title));
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
