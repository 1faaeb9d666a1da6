using System;
using JaldeZo.ViewModels.AttestationHE;
using JaldeZo.Enums;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.Core;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.UI.Views.Options;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using JaldeZo.Validators;


namespace JaldeZo.Views.Services.AttestationHE
{
	public partial class AttestationHE_StepOnePage : BaseView
	{
        AttestationHE_ViewModel attestationHE_ViewModel;
        private ServiceStatusEnum _applicationStatus;

        public AttestationHE_StepOnePage(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null)
		{
			InitializeComponent();
            attestationHE_ViewModel = new AttestationHE_ViewModel(serviceId, serviceStatus,applicationId,backendRequestId, title);
            this.BindingContext = attestationHE_ViewModel;
            _applicationStatus = serviceStatus;

        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                this.gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception Ex)
            {
                this.gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(Ex.Message);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            attestationHE_ViewModel.Init.Execute();
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            if (_applicationStatus == ServiceStatusEnum.Submitted)
            {
                await this.Navigation.PopModalAsync();
            }
            else
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    await this.Navigation.PopModalAsync();
            }

        }
    }
}
