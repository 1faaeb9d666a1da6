/*
 * Shows a step page bound to a view model handed in by the caller; scroll offsets drive the header
 * view, and each appearance sets the action buttons' visual state from the application status.
 */
using JaldeZo.Enums;
using JaldeZo.ViewModels.AttestationHE;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.AttestationHE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationHE_StepThreePage : BaseView
    {
        AttestationHE_ViewModel attestationHE_ViewModel;
        public AttestationHE_StepThreePage(AttestationHE_ViewModel vm)
        {
            InitializeComponent();
            // Kept so GoToState can read the status on each appearance.
            attestationHE_ViewModel = vm;
            BindingContext = vm;
        }



        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (Exception ex)
            {
                // On any failure the header is reset as if unscrolled.
                gridHeaderView.OnCornerChangeing((float)0);
                System.Console.WriteLine(ex.Message);
            }
        }

        void btnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            // Closes this page, which is expected to have been pushed modally.
            Navigation.PopModalAsync();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoToState();
        }

        private void GoToState()
        {
            // Statuses other than these three leave the buttons' current state unchanged.
            switch (attestationHE_ViewModel._applicationStatus)
            {
                case ServiceStatusEnum.Returned:
                    VisualStateManager.GoToState(actionButtons, "Returned");
                    break;
                case ServiceStatusEnum.New:
                // Draft falls through, so drafts show the same buttons as new applications.
                case ServiceStatusEnum.Draft:
                    VisualStateManager.GoToState(actionButtons, "New");
                    break;
            }
        }
    }
}
