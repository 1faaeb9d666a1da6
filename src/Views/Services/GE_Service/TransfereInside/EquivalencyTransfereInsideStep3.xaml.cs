/*
 * Third page of a modal step flow, sharing one view model passed in by the caller as both binding
 * context and field. Layout turns right-to-left when the saved language is "ar". Each time the
 * page appears, the action buttons' visual state is chosen from the view model's application
 * status. The on-screen back button and the hardware back button both close the modal page and
 * report any exception.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.ViewModels.Equivalency;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service.TransfereInside
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalencyTransfereInsideStep3 : ContentPage
    {
        /// <summary>
        /// Same instance as BindingContext, kept so GoToState can read the application status.
        /// </summary>
        EquivalencyTransfereInsideViewModel viewModel;
        public EquivalencyTransfereInsideStep3(EquivalencyTransfereInsideViewModel equivalencyTransfereInsideViewModel)
        {
            InitializeComponent();
            BindingContext = equivalencyTransfereInsideViewModel;
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            viewModel = equivalencyTransfereInsideViewModel;
        }
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

        }
        async void BackButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                await this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            // Returning true marks the press as handled, so the platform's default back navigation
            // does not also run after the modal pop.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the state follows any status change made while the page
            // was hidden.
            GoToState();
        }
        private void GoToState()
        {
            // New and Draft share the "New" state; any status without a case leaves actionButtons
            // in its current state.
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
