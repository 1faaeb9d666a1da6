/*
 * Modal license-application page that takes its view model from the caller, sets layout direction
 * from the saved language, passes scroll offset to the header and stops text-to-speech when
 * hidden.
 */
using System;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using JaldeZo.Controls;
namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationofLicensePage2 : BaseView
    {
        public ApplicationofLicensePage2(ApplicationofLicenseViewModel vm)
        {

            InitializeComponent();
            // Only the exact value "ar" gives right-to-left; any other saved language lays out
            // left to right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            newBaseViewModel.WireViewModel(this, vm);

        }

        void BackButton_Tapped(object sender, EventArgs e)
        {

            // The pop task is not awaited; this prints only whether it has faulted by then.
            Console.WriteLine(Navigation.PopModalAsync().IsFaulted);
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

            gridHeaderView.OnCornerChangeing((float)e.ScrollY);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Halts any ongoing speech so it does not continue after the page leaves the screen.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }

}
