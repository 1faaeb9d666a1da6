/*
 * Routes the special-need registration page's hardware and header back actions to popups on its
 * view model. It also adjusts the layout and keyboard behaviour per platform, and offers an update
 * popup whenever a newer app version is reported on appearing.
 */
using System;
using JaldeZo.ViewModels;
using Plugin.LatestVersion;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialNeedRegisterationPage : BaseView
    {
        public SpecialNeedRegisterationPage()
        {
            // Pan shifts the page up when the Android keyboard opens instead of resizing it.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this,
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);

            InitializeComponent();

            lblHeader.Text = LocalizationResourceManager.Current["SpecialNeed"];
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Only with an opaque iOS navigation bar is the Detail padding removed and its content
            // pulled up by 20 units.
            if (On<iOS>().GetIsNavigationBarTranslucent() == false)
            {
                Detail.Padding = 0;
                Detail.Margin = new Thickness(0, -20, 0, 0);
            }

            // Checked on each appearance, so the update popup can show again after returning to
            // the page.
            if (await CrossLatestVersion.Current.IsUpdateAvailable())
            {
                ((RegisterSpecialNeedPageVM)BindingContext)?.ShowUpdatePopup();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ((RegisterSpecialNeedPageVM)BindingContext)?.ShowMessagePopup();
            // Returning true stops the system from closing the page, so leaving is decided through
            // the popup.
            return true;
        }

        private async void HeaderView_OnBackButtonTapped(object sender, System.EventArgs e)
        {
            // A form holding input asks first through the popup, while an empty one goes straight
            // back with animation.
            if (((RegisterSpecialNeedPageVM) BindingContext).HasData())
            {
                ((RegisterSpecialNeedPageVM) BindingContext)?.ShowMessagePopup();
            }
            else
            {
                await ((RegisterSpecialNeedPageVM) BindingContext)._navigationService.GoBackAsync(null, true, false);
            }
        }
    }
}
