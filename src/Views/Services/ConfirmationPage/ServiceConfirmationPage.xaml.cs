/*
 * Builds a ServiceConfirmationViewModel from the constructor arguments, binds the page to it and
 * shows the step bar only for a positive step number. Each time the page appears it runs the view
 * model's Init command. Scrolling passes the vertical offset to the header view. The on-screen
 * back button closes the top modal page, and the hardware back button is swallowed.
 */
using System;
using JaldeZo.ViewModels.ServiceConfirmation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace JaldeZo.Views.Services.ConfirmationPage
{
    public partial class ServiceConfirmationPage : BaseView
    {
        ServiceConfirmationViewModel vm;
        public ServiceConfirmationPage(string crmId, string serviceSubCode, int stepNum, Action<bool> submissionCallBack = null)
        {
            InitializeComponent();
            

            vm = new ServiceConfirmationViewModel(crmId, serviceSubCode, stepNum, submissionCallBack);
            stepBar.IsVisible = stepNum > 0;
            BindingContext = vm;
            Title = "ServiceConfirmationPage";
        }
        /// <summary>
        /// Shorter overload that passes null for both the service sub code and the callback.
        /// </summary>
        public ServiceConfirmationPage(string crmId, int stepNum)
        {
            InitializeComponent();
            
            vm = new ServiceConfirmationViewModel(crmId, null, stepNum, null);
            stepBar.IsVisible = stepNum > 0;
            BindingContext = vm;
            Title = "ServiceConfirmationPage";
        }
        protected override async void OnAppearing()
        {
            
            base.OnAppearing();
            
            // Init runs on every appearance, not only the first.
            vm.Init.Execute();

        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // If the header throws, it is reset with an offset of 0 and the message is logged.
                gridHeaderView.OnCornerChangeing(0);
                Console.WriteLine(ex.Message);
            }
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so only btnBack closes the page.
            return true;
        }
    }
}
