/*
 * Backs the first step of a service application form, run as a modal page. The constructor builds
 * a view model from the service id, status and optional ids and title, binds the page to it and
 * keeps the status. Each time the page appears, the view model's Init command runs. The checks
 * report whether each required field is filled in, skipping hidden ones. The back button decides
 * from the kept status whether to ask before closing.
 */
using System;
using JaldeZo.ViewModels.AttestationHE;
using JaldeZo.Enums;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;


namespace JaldeZo.Views.Services.AttestationHE
{
	public partial class AttestationHE_StepOnePage : BaseView
	{
        /// <summary>
        /// Created once in the constructor, then shared by the checks, OnAppearing and the
        /// bindings.
        /// </summary>
        AttestationHE_ViewModel attestationHE_ViewModel;
        /// <summary>
        /// Only read by the back button, to choose between closing at once and asking first.
        /// </summary>
        private ServiceStatusEnum _applicationStatus;

        public AttestationHE_StepOnePage(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null)
		{
			InitializeComponent();
            attestationHE_ViewModel = new AttestationHE_ViewModel(serviceId, serviceStatus,applicationId,backendRequestId, title);
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            this.BindingContext = attestationHE_ViewModel;
            _applicationStatus = serviceStatus;

        }

        // The checks run when the page scrolls back to the top: each tells whether its field (when shown) is filled in.
        System.Threading.Tasks.Task<bool> validationPell() => System.Threading.Tasks.Task.FromResult(attestationHE_ViewModel.SelectedInstitue != null);
        /// <summary>
        /// A hidden field always passes; a shown field holding only spaces fails.
        /// </summary>
        System.Threading.Tasks.Task<bool> StudentId() => System.Threading.Tasks.Task.FromResult(!attestationHE_ViewModel.ShowStudentId || !string.IsNullOrWhiteSpace(attestationHE_ViewModel.StudentId));
        System.Threading.Tasks.Task<bool> JobTitle() => System.Threading.Tasks.Task.FromResult(!attestationHE_ViewModel.ShowJobTitle || !string.IsNullOrWhiteSpace(attestationHE_ViewModel.JobTitle));
        /// <summary>
        /// The text must parse as an int: "12" passes, "abc" or an empty value fails, unless the
        /// field is hidden.
        /// </summary>
        System.Threading.Tasks.Task<bool> validateStartYear() => System.Threading.Tasks.Task.FromResult(!attestationHE_ViewModel.ShowStartYear || int.TryParse(attestationHE_ViewModel.YearOfStartStudy, out _));
        System.Threading.Tasks.Task<bool> validateEndYear() => System.Threading.Tasks.Task.FromResult(!attestationHE_ViewModel.ShowEndYear || int.TryParse(attestationHE_ViewModel.YearOfEndStudy, out _));
        System.Threading.Tasks.Task<bool> validationPrevStudyLevel() => System.Threading.Tasks.Task.FromResult(!attestationHE_ViewModel.ShowPrevStudyLevel || attestationHE_ViewModel.SelectedPrevStudyLevel != null);

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, including when the page shows again
            // after a page above it closes.
            attestationHE_ViewModel.Init.Execute();
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // A submitted application closes without a prompt.
            if (_applicationStatus == ServiceStatusEnum.Submitted)
            {
                await this.Navigation.PopModalAsync();
            }
            else
            {
                // For any other status, the page closes only if the user answers Yes. Answering No
                // leaves it open.
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    await this.Navigation.PopModalAsync();
            }

        }
    }
}
