/*
 * Modal page that takes its layout direction from the saved language, hands the given view model
 * to newBaseViewModel.WireViewModel, passes scroll offset to the header, and stops any speech
 * playback when it leaves the screen.
 */
using JaldeZo.Controls;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationofLicensePage3 : BaseView
    {
        public ApplicationofLicensePage3(ApplicationofLicenseViewModel vm)
        {
            InitializeComponent();
            // Only the saved value "ar" gives right-to-left; every other value gives
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            newBaseViewModel.WireViewModel(this, vm);
        }

        private void BackButton_Tapped(object sender, EventArgs e)
        {
            // The pop is not awaited, so IsFaulted shows only the task's state right after the
            // call.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);

        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // ScrollY is the vertical offset, cast to float for the header.
            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Speech is stopped after the base handler runs, so audio does not outlast the page.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
