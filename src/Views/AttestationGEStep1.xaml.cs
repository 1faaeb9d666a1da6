/*
 * Shows the first step of an attestation service form and passes the constructor arguments to a
 * new view model that is wired to the page. The on-screen and hardware back buttons both ask for
 * confirmation before closing the modal page. Each time the page appears, it shows or hides its
 * buttons and sets the progress bar based on the service status. Scrolling reshapes the header's
 * corners, and leaving the page stops text-to-speech.
 */
using JaldeZo.Controls;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationGEStep1 : BaseView
    {
        int firstNavigation = 0;
        AttestationGEViewModel _vm;

        public AttestationGEStep1( string serviceid = "", string applicationId = "", bool isEdit= true, ServiceStatusEnum serviceStatus = ServiceStatusEnum.New, string backendRequestId = null, string serviceTitle = null)
        {
            InitializeComponent();

            // Only the saved language "ar" gives right-to-left layout; any other value, including
            // none, gives left-to-right.
            this.FlowDirection = Settings.SavedLanguage == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            _vm = new AttestationGEViewModel(serviceid, applicationId, isEdit, serviceStatus, backendRequestId, serviceTitle);
            newBaseViewModel.WireViewModel(this, _vm);
        }

        private async void BackButton_Tapped(object sender, System.EventArgs e)
        {
            if( await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
            {
                await this.Navigation.PopModalAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The override must return at once, so the async confirmation is queued on the UI
            // thread. Returning true cancels the default back navigation, so the page closes only
            // when the user answers Yes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                {
                    await this.Navigation.PopModalAsync();
                }

            });
            return true;
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // The header's corners follow the vertical scroll offset; if that call throws,
                // they are reset to offset 0.
                gridHeaderView.OnCornerChangeing((float)e.ScrollY);
            }
            catch (System.Exception ex)
            {
                gridHeaderView.OnCornerChangeing(0);
                System.Console.WriteLine(ex.Message);
            }
        }

        private void Btn_continue_ButtonTapped(object sender, System.EventArgs e)
        {

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops any speech so it does not keep playing after the user leaves this page.
            DependencyService.Get<Interfaces.ITextToSpeech>().Stop();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoToState();
        }

        private void GoToState()
        {
            // New and Draft can still be edited, so they get save-as-draft and continue. Submitted
            // and Returned show only Button_Continue. Any other status keeps the visibility
            // defined in XAML.
            if (_vm._serviceStatus == ServiceStatusEnum.New || _vm._serviceStatus == ServiceStatusEnum.Draft)
            {
                Button_Continue.IsVisible = false;
                btn_SaveAsDraft.IsVisible = true;
                btn_continue.IsVisible = true;
            }
            else if (_vm._serviceStatus == ServiceStatusEnum.Submitted)
            {
                Button_Continue.IsVisible = true;
                btn_SaveAsDraft.IsVisible = false;
                btn_continue.IsVisible = false;

                // Only the Submitted status recolours the progress bar and sets it to 33.
                this.stepProgressBarControl.StepColor = (Color)Application.Current.Resources["ProgressColor"];
                this.stepProgressBarControl.ProgressValue = 33;

            }
            else if (_vm._serviceStatus == ServiceStatusEnum.Returned)
            {
                Button_Continue.IsVisible = true;
                btn_SaveAsDraft.IsVisible = false;
                btn_continue.IsVisible = false;
            }
        }
    }
}
