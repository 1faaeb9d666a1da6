/*
 * Code-behind that reuses the InquireProgramNonUAEViewModel handed in by an earlier step, so data
 * entered there is still bound here.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.InquireProgramNonUAE;
using Xamarin.Forms;

namespace JaldeZo.Views
{
    public partial class InquireStep4 : BaseView
    {
        public InquireStep4(InquireProgramNonUAEViewModel viewModel)
        {
            InitializeComponent();
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, viewModel);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }
    }
}
