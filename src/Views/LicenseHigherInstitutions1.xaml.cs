/*
 * Code-behind for the first step page: it sets the text direction from the saved language,
 * attaches a new view model, stops speech when the page disappears and feeds the scroll offset to
 * the header.
 */
using System;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicenseHigherInstitutions1 : BaseView
    {
        public LicenseHigherInstitutions1(string Title)
        {
            InitializeComponent();
            // Arabic ("ar") gives right-to-left layout; every other language gives left-to-right.
            this.FlowDirection = JaldeZo.Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            ViewModels.newBaseViewModel.WireViewModel(this, new LicenseHigherInstitutionsVM(Title, null));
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
                // If the header rejects an offset, it is reset to 0 and the message is logged.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }
    }
}
