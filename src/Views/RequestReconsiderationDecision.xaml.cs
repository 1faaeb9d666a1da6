/*
 * Page code-behind that sets reading direction from the saved language, binds a view model built
 * from the title and optional request id, stops text-to-speech on leaving, and feeds scroll offset
 * to the header.
 */
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestReconsiderationDecision : BaseView
    {
        public RequestReconsiderationDecision(string Title, string _requestid = null)
        {
            InitializeComponent();
            // Only "ar" gives right-to-left; any other saved value gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, new RequestReconsiderationDecisionVM(Title, _requestid, null, null));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Halts speech still playing so it does not continue after the page is gone.
            Xamarin.Forms.DependencyService.Get<ITextToSpeech>().Stop();
        }

        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                // The header's corners track the vertical scroll offset.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // On any failure the header falls back to its zero-offset shape.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
