/*
 * Code-behind for the fourth step page of a certificate equivalency service. It keeps the view
 * model passed in and wires it to the page. Each time the page appears, it enables or disables the
 * attachment control and shows or hides the conditions checkbox and the action buttons according
 * to the view model's service status. Scrolling passes the vertical offset to the header's corner
 * handler, and leaving the page stops text-to-speech.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.ViewModels;
using JaldeZo.ViewModels.CertificateEquivalencyHigherEducation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldeZo.Views.Services.CertificateEquivalencyHigherEducation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateEquivalencyHigherEducationStep4 : BaseView
    {
		CertificateEquivalencyHigherEducationVMNew _vm;
		/// <summary>
		/// The same view model instance is stored in _vm so that GoToState reads the status that
		/// this instance holds.
		/// </summary>
		public CertificateEquivalencyHigherEducationStep4(CertificateEquivalencyHigherEducationVMNew vm)
		{
			InitializeComponent();
			_vm = vm;
			newBaseViewModel.WireViewModel(this, vm);
		}

		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				gridHeaderView.OnCornerChangeing((float)e.ScrollY);
			}
			catch (Exception ex)
			{
				// On any exception, the handler is called again with offset 0 and the message is
				// logged.
				gridHeaderView.OnCornerChangeing(0);
				Console.WriteLine(ex.Message);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The status is read again on every appearance, so a change made while another page
			// was on top shows when the user returns.
			GoToState();
		}

        void GoToState()
        {
			// These four statuses make the page read-only. Attachments are disabled, and the
			// checkbox and all four buttons are hidden.
			if(_vm._serviceStatus == ServiceStatusEnum.Submitted || _vm._serviceStatus == ServiceStatusEnum.InitialVerification || _vm._serviceStatus == ServiceStatusEnum.Approved || _vm._serviceStatus == ServiceStatusEnum.Rejected)
            {
                AttachmentControl.IsEnabled = false;
                CheckBoxConditionLayout.IsVisible = false;
                Button_SaveAsDraft.IsVisible = false;
                Button_SubmitReview.IsVisible = false;
                Button_ProceedToPay.IsVisible = false;
                Button_Resubmit.IsVisible = false;
            }
            else if(_vm._serviceStatus == ServiceStatusEnum.New || _vm._serviceStatus == ServiceStatusEnum.Draft || _vm._serviceStatus == ServiceStatusEnum.InProgress)
            {
                // CheckBoxConditionLayout is not set here, so it keeps whatever visibility it
                // already had.
                AttachmentControl.IsEnabled = true;
                Button_SaveAsDraft.IsVisible = true;
                Button_SubmitReview.IsVisible = true;
                Button_Resubmit.IsVisible = false;
                Button_ProceedToPay.IsVisible = false;
            }
            else if(_vm._serviceStatus == ServiceStatusEnum.Returned)
            {
                // A returned application allows attachment edits, but Resubmit is the only action
                // offered.
                AttachmentControl.IsEnabled = true;
                Button_SaveAsDraft.IsVisible = false;
                Button_SubmitReview.IsVisible = false;
                Button_Resubmit.IsVisible = true;
                Button_ProceedToPay.IsVisible = false;
            }
			else if (_vm._serviceStatus == ServiceStatusEnum.PendingPayment)
			{
                // Any status not matched by these branches leaves every control as it was.
                CheckBoxConditionLayout.IsVisible = false;
				AttachmentControl.IsEnabled = false;
                Button_SaveAsDraft.IsVisible = false;
                Button_SubmitReview.IsVisible = false;
                Button_Resubmit.IsVisible = false;
				Button_ProceedToPay.IsVisible = true;
			}
        }

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Speech is stopped so that playback does not continue after the page is gone.
			DependencyService.Get<ITextToSpeech>().Stop();
		}
    }
}
