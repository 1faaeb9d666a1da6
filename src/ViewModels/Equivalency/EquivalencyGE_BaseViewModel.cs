/*
 * Holds the shared state and checks for an equivalency application that moves through several
 * steps: the submit model, draft, attachments and a set of mode flags that decide what the UI lets
 * the user change. The constructor sets those flags from the application's status, so the screen
 * opens read-only, with only attachments editable, or ready to pay. The validation methods show an
 * error alert for the first failing item and return false. Submission calls the controller and
 * opens the feedback page on success. Payment opens a payment page whose callback records the
 * payment and then shows a confirmation page, so _serviceDraft and _backendRequestId must be
 * filled before ProceedToPayCommand runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services.ConfirmationPage;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels.Equivalency
{
    public class EquivalencyGE_BaseViewModel : newBaseViewModel
    {
        #region ---------- Properties ----------

        public GEEquicaleny12GradeLookupModel equivalencyLookups;
        /// <summary>
        /// Copied from the constructor's status argument by CheckApplicationStatus.
        /// </summary>
        public ServiceStatusEnum _applicationStatus;
        

        public GeEquivalencySubmitModel _equivalencySubmitModel = new GeEquivalencySubmitModel();
        public ServiceDraftResponse _serviceDraft = new ServiceDraftResponse();
        /// <summary>
        /// Sent to SavePaymentDetail together with the draft's CRM id, and stays empty unless a
        /// caller assigns it.
        /// </summary>
        public string _backendRequestId = string.Empty;

        public string _documentsConfig { get; set; }
        ServiceDetailsModel serviceDetails;
        public ServiceDetailsModel ServiceDetails
        {
            get { return serviceDetails; }
            set { SetProperty(ref serviceDetails, value); }
        }

        ObservableCollection<DocumentUIModel> attachments;
        public ObservableCollection<DocumentUIModel> Attachments
        {
            get { return attachments; }
            set { SetProperty(ref attachments, value); }
        }


        public string _lastSavedDraftJson;

        bool termsChecked;
        public bool TermsChecked
        {
            get { return termsChecked; }
            set { SetProperty(ref termsChecked, value); }
        }
        string schoolName;
        public string SchoolName
        {
            get { return schoolName; }
            set { SetProperty(ref schoolName, value); }
        }

        /// <summary>
        /// Passed on to the payment and confirmation pages, and set back to 5 when the status is
        /// PendingPayment.
        /// </summary>
        int stepNumber = 5;
        public int StepNumber
        {
            get { return stepNumber; }
            set { SetProperty(ref stepNumber, value); }
        }

        bool enableAttachmentEdit = true;
        public bool EnableAttachmentEdit
        {
            get { return enableAttachmentEdit; }
            set { SetProperty(ref enableAttachmentEdit, value); }
        }

        bool isEditMode = true;
        public bool IsEditMode
        {
            get { return isEditMode; }
            set { SetProperty(ref isEditMode, value); }
        }

        bool isProceedToPayMode = false;
        public bool IsProceedToPayMode
        {
            get { return isProceedToPayMode; }
            set { SetProperty(ref isProceedToPayMode, value); }
        }

        bool isViewMode = false;
        public bool IsViewMode
        {
            get { return isViewMode; }
            set { SetProperty(ref isViewMode, value); }
        }

        /// <summary>
        /// Every read of this property builds a new handler. If ProceedToPay throws, the error
        /// handler hides the loading indicator.
        /// </summary>
        public ICommand ProceedToPayCommand => new BaseCommandHandler<object>((obj) =>
        {
            ProceedToPay(obj);

        }, null, (ex) =>
        {
            CallApi.Hide();
        });
        #endregion

        #region ---------- Constructor ----------


        public EquivalencyGE_BaseViewModel(string serviceId,ServiceStatusEnum serviceStatus, 
            string applicationId = null, string backendRequestId = null, string title = null)
        {

            // Only the status argument is used here, to set the mode flags before any page binds
            // to them.
            CheckApplicationStatus(serviceStatus);
        }
        #endregion
    
        #region ---------- Methods ----------

        /// <summary>
        /// Returns true with no alert once the terms box is ticked, which a PendingPayment status
        /// does automatically.
        /// </summary>
        public async Task<bool> CheckAcceptedTerms()
        {
            if (TermsChecked)
                return true;

            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseAcceptCondition, ApplicationResource.OK);
            return false;
        }

        public async Task<(bool isSuccess, string applicationId)> SubmitApplication(GeEquivalencySubmitModel model)
        {
            // A null response counts as failure and returns an empty id. Any other response is
            // success and carries its applicationId.
            ReceiveJsonModel response = await EquivalencyGEController.SubmitEquivalencyGE(model);
            if (response == null)
                return (false, string.Empty);
            return (true, response.applicationId);
        }

        public async Task SubmitInitialVerification(GeEquivalencySubmitModel model)
        {

            try
            {
                CallApi.Show();
                var response = await SubmitApplication(model);
                if (response.isSuccess)
                {
                    // On success the feedback page is opened modally with the new application id,
                    // the model's CRM id and step 5.
                    await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView("8531", response.applicationId, crmApplicationId: model.CrmApplicationId, stepNumber: 5));
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {

                // The exception is reported after the alert is shown, and the finally block still
                // hides the indicator.
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// The three checks are separate ifs, and any other status keeps the defaults: fields and
        /// attachments editable, not view mode, not pay mode. For example, Returned gives
        /// EnableAttachmentEdit true and IsEditMode false, so only documents can be changed.
        /// </summary>
        public void CheckApplicationStatus(ServiceStatusEnum serviceStatus)
        {
            _applicationStatus = serviceStatus; 
            if (serviceStatus == ServiceStatusEnum.Submitted)
            {

                EnableAttachmentEdit = IsEditMode = false;
                IsViewMode = true;
            }

            if (serviceStatus == ServiceStatusEnum.Returned)
            {
                EnableAttachmentEdit = true;
                IsEditMode = false;
            }
            if (serviceStatus == ServiceStatusEnum.PendingPayment)
            {
                EnableAttachmentEdit = IsEditMode = false;
                // Ticking the terms here lets CheckAcceptedTerms pass on the payment path without
                // user input.
                TermsChecked = IsProceedToPayMode = true;
                StepNumber = 5;
            }
        }

        private async Task ProceedToPay(object obj)
        {
            // ServiceDetails must be set before this runs, since its ServiceSubCode is read
            // directly. PaymentCallBack is the method the payment page calls with the result.
            var paymentPage = new PaymentPage(_serviceDraft.CRM_Id, PaymentCallBack, ServiceDetails.ServiceSubCode, StepNumber);
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(paymentPage);
        }
        void PaymentCallBack(bool isSuccess)
        {
            // The callback's work is queued on the main thread because it shows alerts and changes
            // the navigation stack.
            MainThread.BeginInvokeOnMainThread(async () => {
                try
                {
                    // When the payment fails, the callback alerts and stops. The finally block
                    // still hides the indicator.
                    if (!isSuccess)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                        return;
                    }

                    CallApi.Show();

                    // Records the payment on the backend using the draft's CRM id and the stored
                    // backend request id.
                    var isPaymentSuccess = await EquivalencyGEController.SavePaymentDetail(_serviceDraft.CRM_Id, _backendRequestId);

                    if (!isPaymentSuccess)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                        CallApi.Hide();
                    }

                    // The pop runs only while a modal titled "payment" is on the stack. Without
                    // this check, whatever modal is on top would be closed.
                    if (Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "payment"))
                    {
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    }


                    // The confirmation page is pushed only if none is already on the modal stack,
                    // so a repeated callback does not stack two of them.
                    if (!Application.Current.MainPage.Navigation.ModalStack.Any(x => x.Title == "ServiceConfirmationPage"))
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(_serviceDraft.CRM_Id, StepNumber));

                    }

                }
                catch (Exception ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    CommonUtils.ReportException(ex);
                }
                finally
                {
                    CallApi.Hide();
                }

            });


        }

        public async Task<bool> ValidateReturnedDocument()
        {
            // Finds the first required attachment that was returned and not replaced. Returned
            // optional documents are not checked. For example, a required returned passport copy
            // that was never re-uploaded gives the re-upload alert with its name.
            var invalid = Attachments.FirstOrDefault(x => x.Requirement == AttachmentRequirementEnum.Required && x.IsReturned && !x.IsReturnedDocumentChanged);
            if (invalid == null)
                return true;

            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseReUpload + " " + invalid.Name, ApplicationResource.OK);
            return false;

        }

        public async Task<bool> ValidateAttachmentsdStep()
        {
            // Finds the first required attachment whose file name IsNullOrWhiteSpace reports as
            // blank, and alerts with its name. Attachments must be non-null before either
            // validator is called.
            var invalid = Attachments.FirstOrDefault(x => x.Requirement == AttachmentRequirementEnum.Required && x.FileName.IsNullOrWhiteSpace());
            if (invalid == null)
                return true;

            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseUpload + " " + invalid.Name, ApplicationResource.OK);
            return false;

        }
        #endregion
    }
}
