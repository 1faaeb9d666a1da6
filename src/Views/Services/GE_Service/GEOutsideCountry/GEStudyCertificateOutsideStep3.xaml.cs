/*
 * Page that binds to the view model it is given, so it shows the same data as any other page
 * holding that instance. The on-screen back button and the hardware back key both close it by
 * popping the modal stack. Each time it appears, it sets the action buttons' visual state from the
 * application status.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels.Equivalency;
using Xamarin.Forms;

namespace JaldeZo.Views.Services.GE_Service.GEOutsideCountry
{
    public partial class GEStudyCertificateOutsideStep3 : ContentPage
    {
        private GEStudyCertificateOutsideViewModel viewModel;
        public GEStudyCertificateOutsideStep3(GEStudyCertificateOutsideViewModel gEStudyCertificateOutside)
        {
            InitializeComponent();
            BindingContext = gEStudyCertificateOutside;
            // A saved language of "ar" gives right-to-left layout; any other value gives
            // left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            // Kept so GoToState can read the application status.
            viewModel = gEStudyCertificateOutside;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

        }

        private async void BackButton_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                await this.Navigation.PopModalAsync();
            }
            catch (System.Exception exception)
            {
                CommonUtils.ReportException(exception);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                this.Navigation.PopModalAsync();
            }
            catch (System.Exception exception)
            {
                CommonUtils.ReportException(exception);
            }
            // True marks the hardware back press as handled, so the platform's default back
            // navigation is skipped.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoToState();
        }

        private void GoToState()
        {
            // New and Draft both map to the "New" state; any other status leaves actionButtons in
            // its current state.
            switch (viewModel._applicationStatus)
            {
                case ServiceStatusEnum.New:
                case ServiceStatusEnum.Draft:
                    VisualStateManager.GoToState(actionButtons, "New");
                    break;
                case ServiceStatusEnum.Returned:
                    VisualStateManager.GoToState(actionButtons, "Returned");
                    break;
            }
        }
    }
}
