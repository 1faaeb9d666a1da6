/*
 * Second step page of a flow whose view model is passed in, so steps that receive the same
 * instance share its entered data.
 */
using JaldeZo.Helpers;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationGEStep2 : BaseView
    {
        public AttestationGEStep2(AttestationGEViewModel vm)
        {
            InitializeComponent();
            // Right-to-left only when the saved language is exactly "ar"; any other value, null
            // included, gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
