/*
 * Shows a page whose layout direction follows the saved language and binds it to the given
 * reconsideration view model. It stops speech output when the page leaves the screen and passes
 * the scroll offset to the header so its corners follow scrolling.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestReconsiderationDecision2 : BaseView
    {
        public RequestReconsiderationDecision2(RequestReconsiderationDecisionVM requestReconsiderationDecisionVM) {
            InitializeComponent();
            // A saved value of "ar" gives right-to-left layout, and any other value gives
            // left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, requestReconsiderationDecisionVM);
        }
    

protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header call throws, it is called again with offset 0 before the message
                // is logged.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
