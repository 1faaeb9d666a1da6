/*
 * Presents one step of a Xamarin.Forms page flow, using the view model handed in by the caller as
 * its binding context. Each time the page appears, it switches the action buttons' visual state
 * according to the application status. Both back paths pop the modal page and report any
 * exception.
 */
using JaldeZo.ViewModels.Equivalency;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service.TransfereOutside
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquivalencyTransfereOutsideStep3 : ContentPage
    {
        EquivalencyTransfereOutsideViewModel viewModel;
        /// <summary>
        /// The view model comes from the caller, so this page binds to whatever values that same
        /// instance already holds.
        /// </summary>
        public EquivalencyTransfereOutsideStep3(EquivalencyTransfereOutsideViewModel equivalencyTransfereOutsideViewModel)
        {
            InitializeComponent();
            BindingContext = equivalencyTransfereOutsideViewModel;
            // A saved language of "ar" lays the page out right-to-left; any other value gives
            // left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            viewModel = equivalencyTransfereOutsideViewModel;
        }

        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
        }
        async void BackButton_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Helpers.CommonUtils.ReportException(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Helpers.CommonUtils.ReportException(ex);
            }
            // Returning true suppresses the default back handling. The pop is not awaited, so only
            // exceptions thrown synchronously reach the catch.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Running this on every appearance lets a status change made while another page was on
            // top show up here.
            GoToState();
        }
        void GoToState()
        {
            // A status other than Returned, New or Draft leaves actionButtons in its current
            // visual state.
            switch (viewModel._applicationStatus)
            {
                case Enums.ServiceStatusEnum.Returned:
                    VisualStateManager.GoToState(actionButtons, "Returned");
                    break;
                case Enums.ServiceStatusEnum.New:
                case Enums.ServiceStatusEnum.Draft:
                    VisualStateManager.GoToState(actionButtons, "New");
                    break;
            }
        }
    }
}
