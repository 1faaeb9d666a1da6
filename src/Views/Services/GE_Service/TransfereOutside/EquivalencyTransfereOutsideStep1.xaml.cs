/*
 * A Xamarin.Forms page that builds its view model from the constructor arguments, binds it and
 * runs its Init each time the page appears. Both the on-screen back button and the hardware back
 * key pop the modal at once when the status given at construction is Submitted, and otherwise pop
 * only after the user confirms an exit alert. Scroll offsets are passed to the header view, and
 * any text-to-speech is stopped when the page disappears.
 */
using System;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels.Equivalency;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service.TransfereOutside
{
    public partial class EquivalencyTransfereOutsideStep1 : ContentPage
    {
        private EquivalencyTransfereOutsideViewModel viewModel;
        /// <summary>
        /// Holds the status passed to the constructor; it is set once there and decides whether
        /// leaving needs a confirmation.
        /// </summary>
        private ServiceStatusEnum _applicationStatus;
        public EquivalencyTransfereOutsideStep1(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null)
        {
            InitializeComponent();
            viewModel = new EquivalencyTransfereOutsideViewModel(serviceId, serviceStatus, applicationId, backendRequestId, title);
            // Only a saved language of "ar" gives right-to-left layout; any other value, null
            // included, gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            BindingContext = viewModel;
            _applicationStatus = serviceStatus;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so returning to this page from another
            // one runs Init again.
            viewModel.Init.Execute();
        }

        private async void BackButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (_applicationStatus == ServiceStatusEnum.Submitted)
                {
                    await Navigation.PopModalAsync();
                }
                else
                {
                    // Returns true only when the user picks Yes; No leaves the page open.
                    var Alert = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (Alert)
                        await Navigation.PopModalAsync();
                }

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
                // The override must return synchronously, so the awaited alert and pop are queued
                // on the main thread and run after the method has returned.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_applicationStatus == ServiceStatusEnum.Submitted)
                    {
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        var Alert = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                        if (Alert)
                            await Navigation.PopModalAsync();
                    }
                });
                // Returning true tells the platform the back press is handled, so it does not pop
                // the page itself and the queued logic alone decides.
                return true;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }

            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // Passes the current vertical scroll offset, cast to float, to the header view.
                this.gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops speech from this page when it is hidden.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
