/*
 * Code-behind for a modal profile page. It sets text direction from the saved language and passes
 * back-button visibility to the bound view model. Tap handlers pop the page, run the view model's
 * save command, or open settings modally, and showing or hiding the page stops any speech.
 */
using System;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using Xamarin.Essentials;
using Prism.Services;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfile : ContentPage
    {
        protected PageNavigationService NavigationService { get; set; }
        public UserProfile(bool isBackButtonVisible = true)
        {
            InitializeComponent();
            // Only "ar" gives right-to-left layout; any other saved value gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            (BindingContext as UserProfileViewModel).IsBackButtonVisible = isBackButtonVisible;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DependencyService.Get<ITextToSpeech>().Stop();
        }
        private void Back_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private void SaveProfile_Tapped(object sender, EventArgs e)
        {
            try
            {
                (BindingContext as UserProfileViewModel).SaveProfile.Execute();
            }
            catch (Exception ex)
            {
                // A failing save command is reported here rather than thrown out of the tap
                // handler.
                CommonUtils.ReportException(ex);
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<ITextToSpeech>().Stop();
            btn_settings.IsEnabled = true;
        }

        private void GotoSettings_Tapped(object sender, EventArgs e)
        {
            // Disabled so repeated taps cannot push several settings pages; OnAppearing enables it
            // again once this page is back on top.
            btn_settings.IsEnabled = false;
            Navigation.PushModalAsync(new Views.Setting());
        }

    }
}
