/*
 * A Xamarin.Forms page that wires itself to a reconsideration-decision view model, mirrors its
 * layout for Arabic, stops text-to-speech when it is hidden, and feeds scroll position to its
 * header view.
 */
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestReconsiderationDecision3 : BaseView
    {
        public RequestReconsiderationDecision3(RequestReconsiderationDecisionVM requestReconsiderationDecisionVM)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; any other value, null included, gives
            // left-to-right.
            FlowDirection = JaldeZo.Helpers.Settings.SavedLanguage == "ar"
            ? FlowDirection.RightToLeft
            : FlowDirection.LeftToRight;

            newBaseViewModel.WireViewModel(this, requestReconsiderationDecisionVM);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this, speech started on this page keeps playing after navigating away.
            DependencyService.Get<ITextToSpeech>().Stop();
        }

        void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // If passing the vertical offset throws, the header falls back to offset 0 and the
                // error message is printed.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception xx)
            {
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(xx.Message);
            }
        }
    }
}
