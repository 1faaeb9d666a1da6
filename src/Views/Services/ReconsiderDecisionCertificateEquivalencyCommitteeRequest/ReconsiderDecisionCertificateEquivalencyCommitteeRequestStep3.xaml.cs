/*
 * Code-behind for the third step of the committee reconsideration request. It binds the view model
 * given by the caller rather than creating one, mirrors the layout for Arabic and forwards scroll
 * offsets to the header.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels.ReconsiderDecisionCertificateEquivalencyCommitteeRequest;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep3 : BaseView
    {
        public ReconsiderDecisionCertificateEquivalencyCommitteeRequestStep3(ReconsiderDecisionCertificateEquivalencyCommitteeRequestVM vm)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
