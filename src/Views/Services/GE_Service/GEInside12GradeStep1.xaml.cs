/*
 * Shows the first step of a service application as a modal page, bound to a view model built from
 * the service id, status and optional application, request and title values. The view model's Init
 * command runs whenever the page appears, and scroll offsets go to the header view. Leaving by the
 * on-screen back control or the hardware back button closes the modal only after a Yes in an exit
 * alert, except that the on-screen control closes at once for submitted applications. Exceptions
 * in the handlers go to a common reporting helper instead of propagating.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Views.Services;
using JaldeZo.ViewModels.Equivalency;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.GE_Service
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GEInside12GradeStep1 : ContentPage
    {
        GEInside12GradeViewModel viewModel;
        /// <summary>
        /// Kept from the constructor so the on-screen back control can skip the exit confirmation
        /// once the application is submitted.
        /// </summary>
        JaldeZo.Enums.ServiceStatusEnum _applicationStatus;

        #region constructor
        public GEInside12GradeStep1(
             string serviceId,
             JaldeZo.Enums.ServiceStatusEnum serviceStatus,
             string applicationId = null,
             string backendRequestId = null,
             string title = null
            )
        {
            InitializeComponent();
            viewModel = new GEInside12GradeViewModel(serviceId, serviceStatus, applicationId, backendRequestId, title);
            // Layout is mirrored right-to-left only when the saved language is "ar"; any other
            // value gives left-to-right.
            FlowDirection = Helpers.Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            BindingContext = viewModel;
            _applicationStatus = serviceStatus;
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page appears, not only once after construction.
            viewModel.Init.Execute();
        }

        private async void BackButton_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                if (_applicationStatus == JaldeZo.Enums.ServiceStatusEnum.Submitted)
                {
                  await  Navigation.PopModalAsync();
                    return;
                }
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                {
                   await  Navigation.PopModalAsync();
                }

            }
            catch (System.Exception ex)
            {
                Helpers.CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Returning true stops the platform's default back handling, so the page closes only if
        /// the user confirms in the alert queued on the main thread.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, JaldeZo.Resources.ApplicationResource.AlertError, JaldeZo.Resources.ApplicationResource.exitmessage, JaldeZo.Resources.ApplicationResource.Yes, JaldeZo.Resources.ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                    }


                });
            }
            catch (System.Exception ex)
            {
                Helpers.CommonUtils.ReportException(ex);
            }
            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception ex)
            {
                Helpers.CommonUtils.ReportException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech still playing when the page leaves the screen.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }
    }
}
