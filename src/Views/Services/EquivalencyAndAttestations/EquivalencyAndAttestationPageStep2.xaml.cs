/*
 * Code-behind for step 2 of equivalency and attestation. Unlike step pages that receive a shared
 * view model, it builds a new EquivalencyAndAttestationViewModel from the request arguments. It
 * sets right-to-left for Arabic and passes header scroll offsets on without catching errors.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.EquivalencyAndAttestations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalencyAndAttestationPageStep2 : BaseView
    {
        public EquivalencyAndAttestationPageStep2(string serviceId, string applicationId, bool isEdit, ServiceStatusEnum serviceStatus, string title)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new EquivalencyAndAttestationViewModel(serviceId, applicationId, isEdit, serviceStatus, title));
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
