/*
 * Drives the confirmation screen shown after a service application step: it loads the saved
 * application by its CRM id, fills the bound summary fields (title, id, date, status, notification
 * text, progress), and offers navigation onward to payment or back out. The constructor stores the
 * ids, step number and submission callback that LoadData and ProceedToPay later reuse. Each
 * command wraps a private handler, and every error path hides the CallApi loader.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.Views;

namespace JaldeZo.ViewModels.ServiceConfirmation
{
    public class ServiceConfirmationViewModel : newBaseViewModel
    {
        #region ----------- Variables -----------
        private string _crmId;
        private Action<bool> _submissionCallBack;
        private string _serviceSubCode;
        #endregion

        #region Commads

        /// <summary>
        /// Being an expression-bodied property, this builds a new handler each time it is read; the
        /// error callback only hides the loader.
        /// </summary>
        public DelegateCommand<object> ProceedToPayCommand => new BaseCommandHandler<object>(
           (obj) =>
           {
               return ProceedToPay(obj);
           },
           null,
           ex =>
           {
               CallApi.Hide();
           });

        public DelegateCommand<object> EditButtonCommand => new BaseCommandHandler<object>(
           (obj) =>
           {
               return EditButton(obj);
           },
           null,
           ex =>
           {
               CallApi.Hide();
           });

        public DelegateCommand<object> CloseCommand => new BaseCommandHandler<object>(
           (obj) =>
           {
               return Close(obj);
           },
           null,
           ex =>
           {
               CallApi.Hide();
           });

        public DelegateCommand<object> GoBackCommand => new BaseCommandHandler<object>(
        (obj) =>
        {
            return GoBack(obj);
        },
        null,
        ex =>
        {
            CallApi.Hide();
        });

        #endregion

        #region ----------- Properities -----------
        private string serviceTitle;
        public string ServiceTitle
        {
            get => serviceTitle;
            set => SetProperty(ref serviceTitle, value);
        }
        
        private string applicationId;
        public string ApplicationId
        {
            get => applicationId;
            set => SetProperty(ref applicationId, value);
        }

        private string applicationDate;
        public string ApplicationDate
        {
            get => applicationDate;
            set => SetProperty(ref applicationDate, value);
        }

        private string applicationStatus;
        public string ApplicationStatus
        {
            get => applicationStatus;
            set => SetProperty(ref applicationStatus, value);
        }

        private string notificationText;
        public string NotificationText
        {
            get => notificationText;
            set => SetProperty(ref notificationText, value);
        }

        private bool isPendingPayment;
        public bool IsPendingPayment
        {
            get => isPendingPayment;
            set => SetProperty(ref isPendingPayment, value);
        }

        private int stepNum;
        public int StepNum
        {
            get => stepNum;
            set => SetProperty(ref stepNum, value);
        }

        private double progressValue;
        public double ProgressValue
        {
            get => progressValue;
            set => SetProperty(ref progressValue, value);
        }

        private bool isInitialVerification;
        public bool IsInitialVerification
        {
            get => isInitialVerification;
            set => SetProperty(ref isInitialVerification, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The callback is not invoked here; it is only carried forward to PaymentPage together
        /// with the CRM id, sub-code and step.
        /// </summary>
        public ServiceConfirmationViewModel(string crmId, string serviceSubCode, int stepNum, Action<bool> submissionCallBack)
        {
            _crmId = crmId;
            StepNum = stepNum;
            _submissionCallBack = submissionCallBack;
            _serviceSubCode = serviceSubCode;

            // Init wraps LoadData in the same handler pattern as the commands, so a failure during
            // loading still hides the loader.
            Init = new BaseCommandHandler(
                () =>
                {
                    return LoadData();
                },
                null,
                ex =>
                {
                    CallApi.Hide();
                });
        }

        #endregion

        #region ----------- Private methods -----------

        /// <summary>
        /// Responsible for getting all data
        /// </summary>
        private async Task LoadData()
        {
            // A blank id would make the draft lookup meaningless, so the user gets an error alert
            // and no API call is made.
            if (StringHelper.IsNullOrWhiteSpace(_crmId))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SomethingWrong, ApplicationResource.TryAgain);
                return;
            }
            await GetApplicationData(_crmId);
        }

        /// <summary>
        /// Responsible for loading data from API
        /// </summary>
        private async Task GetApplicationData(string crmId)
        {
            try
            {
                // Busy flag and loader are set before any await; the finally block clears both
                // even when the draft is null and the method returns early.
                PageIsBusy=true;
                CallApi.Show();
                // Filled before the draft request, so the notification text appears even if the
                // draft cannot be loaded.
                GetUserProfileData();

                var serviceDraftResponse = await ServiceCatalogController.GetDraft(crmId);
                if (serviceDraftResponse == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.SomethingWrong, ApplicationResource.TryAgain);
                    return;
                }
                // Pending payment is the only status that enables payment and makes GoBack pop a
                // single page instead of closing the service.
                IsPendingPayment = serviceDraftResponse.Status == ServiceStatusEnum.PendingPayment;
                // PendingPayment, Draft, InitialVerification and Paid give 0; every other status
                // gives 100.
                ProgressValue = (serviceDraftResponse.Status == ServiceStatusEnum.PendingPayment || serviceDraftResponse.Status == ServiceStatusEnum.Draft || serviceDraftResponse.Status == ServiceStatusEnum.InitialVerification || serviceDraftResponse.Status == ServiceStatusEnum.Paid) ? 0 : 100;
                IsInitialVerification = serviceDraftResponse.Status == ServiceStatusEnum.InitialVerification;
                // Order of preference: backend request id if non-empty; otherwise the order number
                // for a Draft; otherwise the localized to-be-generated text. For example, a Draft
                // with no backend id shows its order number, while a Paid application with no
                // backend id shows the placeholder.
                ApplicationId = !string.IsNullOrEmpty(serviceDraftResponse.BackendRequestId) ? serviceDraftResponse.BackendRequestId : serviceDraftResponse.Status == ServiceStatusEnum.Draft ? serviceDraftResponse.OrderNumber : ApplicationResource.ToBeGenerated;
                // A missing submit date falls back to today, both in two-digit day-month-year
                // form.
                ApplicationDate = serviceDraftResponse.SubmitDate != null ? serviceDraftResponse.SubmitDate.Value.ToString("dd-MM-yyyy") : DateTime.Now.ToString("dd-MM-yyyy");
                // The enum name is used as the resource key and resolved in the user's saved
                // language, so each status value needs a matching resource entry.
                ApplicationStatus = ApplicationResource.ResourceManager.GetString(serviceDraftResponse.Status.ToString(), new CultureInfo(Helpers.Settings.SavedLanguage));

                if (StringHelper.IsNotNullOrWhiteSpace(serviceDraftResponse.Service))
                {
                    var serviceDetailsModel = await ServiceCatalogController.GetServiceDetails(serviceDraftResponse.Service);
                    // Arabic name only when the saved language is "ar", English otherwise; a null
                    // details response leaves the title null.
                    ServiceTitle = Helpers.Settings.SavedLanguage == "ar" ? serviceDetailsModel?.ServiceNameAr : serviceDetailsModel?.ServiceNameEn;
                }
            }
            finally
            {
                CallApi.Hide();
                PageIsBusy = false;
            }
        }

        /// <summary>
        /// Responsible for binding notification text with current user information 
        /// </summary>
        private void GetUserProfileData()
        {
            var userProfile = Helpers.Settings.UserProfile;
            // The null-conditional access means a missing profile still formats the message, with
            // empty email and mobile slots.
            NotificationText = string.Format(ApplicationResource.YouWillReceiveNotificationsOnEmailAndMobile, userProfile?.Email, userProfile?.MobileNumber);
        }

        #endregion

        #region ----------- Command handlers -----------

        /// <summary>
        /// Responsible for opening payment page
        /// </summary>
        private async Task ProceedToPay(object obj)
        {
            // Passes the same application state on, so the payment page continues this application
            // at the current step.
            var newPage = new PaymentPage(_crmId, _submissionCallBack, _serviceSubCode, StepNum);
            await Application.Current.MainPage.Navigation.PushModalAsync(newPage);
        }

        /// <summary>
        /// Popping current view
        /// </summary>
        private async Task EditButton(object obj)
        {
            // The pop is posted to the main thread and this method has no await, so the returned
            // task completes before the page is actually removed.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
            });
        }

        /// <summary>
        /// Responsible for closing the service
        /// </summary>
        private async Task Close(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Unlike EditButton, this leaves the whole modal stack rather than just this page.
                App.PopToRootModal();
            });
        }

        private async Task GoBack(object obj)
        {
            // Go back to previous screen when pending payment, otherwise close the service
            if (IsPendingPayment)
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
            else
            {
                // Non-payment statuses have nothing to return to on this flow, so the whole modal
                // stack is closed on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.PopToRootModal();
                });
            }
        }

        #endregion
    }
}
