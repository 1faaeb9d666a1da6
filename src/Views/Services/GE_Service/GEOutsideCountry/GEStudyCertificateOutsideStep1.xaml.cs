/*
 * A Xamarin.Forms page for the first step of a study-certificate request, bound to a view model
 * built from the constructor arguments, whose Init command runs each time the page appears. Back
 * navigation, from the header tap or the hardware button, closes the modal page at once when the
 * status given at construction is Submitted, and otherwise asks for confirmation first. Scrolling
 * passes the vertical offset to the header view, and leaving the page stops text-to-speech
 * playback.
 */
using System;
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Resources;
using JaldeZo.ViewModels.Equivalency;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service.GEOutsideCountry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GEStudyCertificateOutsideStep1 : ContentPage
    {
        GEStudyCertificateOutsideViewModel viewModel;
        ServiceStatusEnum _applicationStatus;
        public GEStudyCertificateOutsideStep1(
            string serviceId,
            ServiceStatusEnum serviceStatus,
            string applicationId = null,
            string backendRequestId = null,
            string title = null)
        {
            InitializeComponent();
            viewModel = new GEStudyCertificateOutsideViewModel(
                    serviceId,
                    serviceStatus,
                    applicationId,
                    backendRequestId,
                    title);

            // Layout is mirrored only when the saved language is exactly "ar"; any other value
            // gives left-to-right.
            FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            BindingContext = viewModel;
            // The status is stored once here; both back handlers read this copy rather than the
            // view model.
            _applicationStatus = serviceStatus;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not just the first, so Init's work repeats whenever
            // the page becomes visible again.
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
                    // Answering No leaves the page open.
                    bool answer = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (answer)
                    {
                        await Navigation.PopModalAsync();
                    }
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
                // The prompt is asynchronous but this override must return a value synchronously,
                // so the work is posted to the main thread and the method returns at once.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_applicationStatus == ServiceStatusEnum.Submitted)
                    {
                        await Navigation.PopModalAsync();
                    }
                    else
                    {
                        bool answer = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                        if (answer)
                        {
                            await Navigation.PopModalAsync();
                        }
                    }

                });
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            // Returning true suppresses the platform's default back handling, so the page closes
            // only through the PopModalAsync calls above.
            return true;
        }
        void ScrollView_Scrolled(System.Object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping speech here keeps playback from continuing after the page is left.
            DependencyService.Get<ITextToSpeech>().Stop();
        }
    }
}
