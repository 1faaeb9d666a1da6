/*
 * Runs a multi-page modal wizard for a certificate attestation request in one of three request
 * kinds, keyed "staffAttestation", "graduateAttestation" and "regenrolledAttestation". Initlize
 * loads lookup lists, the user profile and service details. For an existing application it then
 * replays the saved draft JSON into the bound properties and the cascading lists. Continue
 * validates the page being left, saves the server draft and, on the last page, opens payment; the
 * payment callback submits the application, while a Returned application is resubmitted instead.
 * The draft and submit payloads are rebuilt from the bound properties each time, and a JSON
 * snapshot of the last saved draft lets GoBack and CloseServiceMethod ask before discarding edits.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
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
using JaldeZo.Views.Services.AttestationHE;
using Newtonsoft.Json;
using Prism;
using Prism.Commands;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.ViewModels.AttestationHE
{
    /// <summary>
    /// One instance is shared by the wizard's pages: each step page is constructed with this
    /// instance, so every page binds to the same properties and selections.
    /// </summary>
    public class AttestationHE_ViewModel : newBaseViewModel
    {
        /// <summary>
        /// Working submit model whose CrmApplicationId is kept in step with the draft id and passed
        /// to payment, to the step2 attachment lookup and to HappinessMeterView. The JSON sent to
        /// the server is always rebuilt from the bound properties by CreateDraftModel or
        /// CreateSubmitModel, not read from this object.
        /// </summary>
        private AttestationHE_SubmitModel attestationHE_Submit = new AttestationHE_SubmitModel();

        /// <summary>
        /// Server-side draft handle. An empty CRM_Id means no draft exists yet, so
        /// SaveDraftCommandExecute creates one. Once it is set, CRM_Id and OrderNumber identify the
        /// draft for every later UpdateDraft, and CRM_Id is copied into both payload builders.
        /// </summary>
        private ServiceDraftResponse _serviceDraft = new ServiceDraftResponse();
        /// <summary>
        /// Backend request id used on resubmission; Initlize sets it only for a Returned
        /// application, otherwise it stays empty.
        /// </summary>
        private string _backendRequestId = string.Empty;
        /// <summary>
        /// Lookup bundle from the server; it stays null when the request fails and, together with
        /// ServiceDetails, forms the Init condition set up in the constructor.
        /// </summary>
        private AttestationHELookups attestationLookups;
        /// <summary>
        /// Status passed to the constructor. Submitted skips the unsaved-changes checks on exit,
        /// Returned switches attachments to the returned-documents source, and both lock editing
        /// through CheckApplicationStatus.
        /// </summary>
        public ServiceStatusEnum _applicationStatus;
        /// <summary>
        /// JSON of the last draft sent or restored. GoBack and CloseServiceMethod serialize a fresh
        /// CreateDraftModel and compare it with this value through CommonUtils.CompareJson to
        /// decide whether to ask before leaving. It is null until a draft is saved or restored.
        /// </summary>
        private string _lastSavedDraftJson;


        public ICommand BackCommand
        {
            get
            {
                // Each get builds a new handler around GoBack, and the lambda taking ex only calls
                // CallApi.Hide. Every command below except CloseServiceCommand follows the same
                // pattern.
                return new BaseCommandHandler<string>(
                    async (obj) =>
                    {
                        // The command parameter is the step name; a blank one pops the page
                        // without any draft comparison.
                        await GoBack(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public DelegateCommand<object> ContinueCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    async (obj) =>
                    {
                        // The parameter names the page being left, "step1", "step2" or "step3";
                        // Continue validates that page before moving on.
                        await Continue(obj); 
                    },() => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public DelegateCommand<object> ViewNextCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    async (obj) =>
                    {
                        // Moves between pages without validating or saving anything, unlike
                        // Continue.
                        await ViewNextCommandExecute(obj); 
                    },() => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public DelegateCommand<object> ResubmitCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    async (obj) =>
                    {
                        // Used for a Returned application in place of the payment path.
                        await ResubmitCommandExecute(obj); 
                    },() => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SaveDraftCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    async (obj) =>
                    {
                        // The parameter decides the outcome: "PayLater" marks an existing draft
                        // PendingPayment after an attachment check, and any non-null value shows
                        // the success alert.
                        await SaveDraftCommandExecute(obj); 
                    },() => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand ChangeSelectedConfigCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) =>
                    {
                        // Runs synchronously, so the CallApi.Show and CallApi.Hide inside
                        // ChangeSelectedConfig both happen within this call.
                        ChangeSelectedConfig(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedStudyLevelChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        // SelectedStudyLevelChanged returns a Task that is not awaited here, so
                        // the command completes at the method's first await while the majors
                        // request is still running.
                        SelectedStudyLevelChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedMajorsChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        // Also not awaited; the concentrates request finishes after the command
                        // has returned.
                        SelectedMajorsChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedNationlityChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedNationlityChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedConcentratesChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedConcentratesChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedStudyAreaChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedStudyAreaChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand CloseServiceCommand
        {
            get
            {
                // Plain Xamarin.Forms Command, so no exception delegate wraps CloseServiceMethod;
                // that method defers its own work to the main thread.
                return new Command(() =>
                {
                    CloseServiceMethod();
                });
            }
        }

        public ICommand SelectedInstitutesChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        // Not awaited; the study levels arrive after the command has returned.
                        SelectedInstitutesChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedMobileCodeChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) =>
                    {
                        SelectedMobileCodeChanged(obj); 
                    }, null,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        ServiceDetailsModel serviceDetails;
        public ServiceDetailsModel ServiceDetails
        {
            get { return serviceDetails; }
            set { SetProperty(ref serviceDetails, value); }
        }

        string serviceName;
        public string ServiceName
        {
            get { return serviceName; }
            set { SetProperty(ref serviceName, value); }
        }

        private ObservableCollection<LookupsUiModel> nationalities = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Nationalities
        {
            get { return nationalities; }
            set { SetProperty(ref nationalities, value); }
        }

        private ObservableCollection<LookupsUiModel> institutes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Institutes
        {
            get { return institutes; }
            set { SetProperty(ref institutes, value); }
        }

        private ObservableCollection<LookupsUiModel> studyAreaCodes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> StudyAreaCodes
        {
            get { return studyAreaCodes; }
            set { SetProperty(ref studyAreaCodes, value); }
        }

        private ObservableCollection<LookupsUiModel> emirates;
        public ObservableCollection<LookupsUiModel> Emirates
        {
            get { return emirates; }
            set { SetProperty(ref emirates, value); }
        }

        private ObservableCollection<LookupsUiModel> mobileCodes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodes
        {
            get { return mobileCodes; }
            set { SetProperty(ref mobileCodes, value); }
        }

        /// <summary>
        /// Editing flags start true. CheckApplicationStatus lowers them for Submitted and Returned
        /// applications, and Continue and LoadDraftData lower EnableRequestType.
        /// </summary>
        private bool isEditMode = true;
        private bool enableAttachmentEdit = true;
        private bool enableRequestType = true;

        private ObservableCollection<LookupsUiModel> prevstudyLevels = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> PrevStudyLevels
        {
            get { return prevstudyLevels; }
            set { SetProperty(ref prevstudyLevels, value); }
        }

        private ObservableCollection<LookupsUiModel> requestTypes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> RequestTypes
        {
            get { return requestTypes; }
            set { SetProperty(ref requestTypes, value); }
        }

        private ObservableCollection<LookupsUiModel> studyLevels = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> StudyLevels
        {
            get { return studyLevels; }
            set { SetProperty(ref studyLevels, value); }
        }

        private ObservableCollection<LookupsUiModel> majors = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Majors
        {
            get { return majors; }
            set { SetProperty(ref majors, value); }
        }

        private ObservableCollection<LookupsUiModel> concentrates = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Concentrates
        {
            get { return concentrates; }
            set { SetProperty(ref concentrates, value); }
        }

        private ObservableCollection<LookupsUiModel> serviceConfigs = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> ServiceConfigs
        {
            get { return serviceConfigs; }
            set { SetProperty(ref serviceConfigs, value); }
        }

        ObservableCollection<DocumentUIModel> attachments;
        public ObservableCollection<DocumentUIModel> Attachments
        {
            get { return attachments; }
            set { SetProperty(ref attachments, value); }
        }

        bool showJobTitle;
        public bool ShowJobTitle
        {
            get { return showJobTitle; }
            set { SetProperty(ref showJobTitle, value); }
        }

        bool showStudyLevel;
        public bool ShowStudyLevel
        {
            get { return showStudyLevel; }
            set { SetProperty(ref showStudyLevel, value); }
        }

        bool showMajors;
        public bool ShowMajors
        {
            get { return showMajors; }
            set { SetProperty(ref showMajors, value); }
        }

        bool showStartYear;
        public bool ShowStartYear
        {
            get { return showStartYear; }
            set { SetProperty(ref showStartYear, value); }
        }

        bool showEndYear;
        public bool ShowEndYear
        {
            get { return showEndYear; }
            set { SetProperty(ref showEndYear, value); }
        }

        bool showStudentId;
        public bool ShowStudentId
        {
            get { return showStudentId; }
            set { SetProperty(ref showStudentId, value); }
        }

        bool showPrevStudyLevel;
        public bool ShowPrevStudyLevel
        {
            get { return showPrevStudyLevel; }
            set { SetProperty(ref showPrevStudyLevel, value); }
        }

        private string jobTitle;
        public string JobTitle
        {
            get { return jobTitle; }
            set { SetProperty(ref jobTitle, value); }
        }

        private string yearOfStartStudy;
        public string YearOfStartStudy
        {
            get { return yearOfStartStudy; }
            set { SetProperty(ref yearOfStartStudy, value); }
        }

        private string yearOfEndStudy;
        public string YearOfEndStudy
        {
            get { return yearOfEndStudy; }
            set { SetProperty(ref yearOfEndStudy, value); }
        }

        private string studentId;
        public string StudentId
        {
            get { return studentId; }
            set { SetProperty(ref studentId, value); }
        }

        /// <summary>
        /// Returns the negation of Settings.ISLogedInByUAEPass: true when that setting is false.
        /// </summary>
        public bool IsLoggedInByUAEPASS
        {
            get { return !Settings.ISLogedInByUAEPass; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        string emirateID;
        public string EmirateID
        {
            get { return emirateID; }
            set { SetProperty(ref emirateID, value); }
        }

        string passportNumber;
        public string PassportNumber
        {
            get { return passportNumber; }
            set { SetProperty(ref passportNumber, value); }
        }

        string unifiedNumber;
        public string UnifiedNumber
        {
            get { return unifiedNumber; }
            set { SetProperty(ref unifiedNumber, value); }
        }

        string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        string mobileNumber;
        public string MobileNumber
        {
            get { return mobileNumber; }
            set { SetProperty(ref mobileNumber, value); }
        }

        LookupsUiModel selectedMobileCode;
        public LookupsUiModel SelectedMobileCode
        {
            get { return selectedMobileCode; }
            set { SetProperty(ref selectedMobileCode, value); }
        }

        string phoneNumber;
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }

        string phoneCode;
        public string PhoneCode
        {
            get { return phoneCode; }
            set { SetProperty(ref phoneCode, value); }
        }

        /// <summary>
        /// UpadteViewWithConfigChanged sets this to "asterix" for staff and re-enrolled requests
        /// and to empty for graduate ones. That matches ValidateStepTwo, where the Emirates ID is
        /// mandatory only for the first two.
        /// </summary>
        string emirateRequired;
        public string EmirateRequired
        {
            get { return emirateRequired; }
            set { SetProperty(ref emirateRequired, value); }
        }

        /// <summary>
        /// Read by Continue for the payment subcode and by CreateDraftModel for documentsConfig.
        /// LoadDraftData assigns it, while ChangeSelectedConfig only flips IsSelected on
        /// ServiceConfigs.
        /// </summary>
        LookupsUiModel selectedConfig;
        public LookupsUiModel SelectedConfig
        {
            get { return selectedConfig; }
            set { SetProperty(ref selectedConfig, value); }
        }

        /// <summary>
        /// Read by SelectedStudyLevelChanged and SelectedMajorsChanged to build their requests.
        /// SelectedInstitutesChanged does not assign it, so it must already hold the chosen
        /// institute when those handlers run.
        /// </summary>
        private LookupsUiModel selectedInstitue;
        public LookupsUiModel SelectedInstitue
        {
            get { return selectedInstitue; }
            set { SetProperty(ref selectedInstitue, value); }
        }

        LookupsUiModel selectedStudyLevel;
        public LookupsUiModel SelectedStudyLevel
        {
            get { return selectedStudyLevel; }
            set { SetProperty(ref selectedStudyLevel, value); }
        }

        LookupsUiModel selectedStudyArea;
        public LookupsUiModel SelectedStudyArea
        {
            get { return selectedStudyArea; }
            set { SetProperty(ref selectedStudyArea, value); }
        }

        LookupsUiModel selectedMajor;
        public LookupsUiModel SelectedMajor
        {
            get { return selectedMajor; }
            set { SetProperty(ref selectedMajor, value); }
        }

        LookupsUiModel selectedConcentrate;
        public LookupsUiModel SelectedConcentrate
        {
            get { return selectedConcentrate; }
            set { SetProperty(ref selectedConcentrate, value); }
        }

        LookupsUiModel selectedNationality;
        public LookupsUiModel SelectedNationality
        {
            get { return selectedNationality; }
            set { SetProperty(ref selectedNationality, value); }
        }

        LookupsUiModel selectedPrevStudyLevel;
        public LookupsUiModel SelectedPrevStudyLevel
        {
            get { return selectedPrevStudyLevel; }
            set { SetProperty(ref selectedPrevStudyLevel, value); }
        }

        public bool IsEditMode
        {
            get { return isEditMode; }
            set { SetProperty(ref isEditMode, value); }
        }

        public bool EnableAttachmentEdit
        {
            get { return enableAttachmentEdit; }
            set { SetProperty(ref enableAttachmentEdit, value); }
        }

        public bool EnableRequestType
        {
            get { return enableRequestType; }
            set { SetProperty(ref enableRequestType, value); }
        }

        /// <summary>
        /// Checked only by CheckAcceptedTerms, before the final step and before resubmission.
        /// </summary>
        bool termsChecked;

        public bool TermsChecked
        {
            get { return termsChecked; }
            set { SetProperty(ref termsChecked, value); }
        }

        /// <summary>
        /// Only wires Init and applies the status; no data is loaded until Init runs Initlize with
        /// the ids captured here.
        /// </summary>
        public AttestationHE_ViewModel(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId =null, string title = null)
        {
            Title = title;

            // The condition delegate stays true while the lookups or the service details are still
            // missing, which is the state a failed load leaves behind.
            Init = new BaseCommandHandler(async () => await Initlize(serviceId, applicationId,backendRequestId), () => attestationLookups == null || ServiceDetails == null,
                (ex) =>
                {
                    CallApi.Hide();
                });

            // Runs after the field initializers, so its false values replace the default true
            // ones.
            CheckApplicationStatus(serviceStatus);
        }

        /// <summary>
        /// Any status other than Submitted or Returned leaves all three editing flags at their
        /// default true.
        /// </summary>
        private void CheckApplicationStatus(ServiceStatusEnum serviceStatus)
        {
            _applicationStatus = serviceStatus;

            // Submitted makes the fields, the attachments and the request type read-only.
            if (serviceStatus == ServiceStatusEnum.Submitted)
            {
                EnableAttachmentEdit = IsEditMode = EnableRequestType = false;
            }

            // Returned keeps only attachments editable, so documents can be replaced while the
            // form fields and the request type stay frozen.
            if (serviceStatus == ServiceStatusEnum.Returned)
            {
                EnableAttachmentEdit = true;
                IsEditMode = EnableRequestType = false;
            }
        }


        /// <summary>
        /// Maps a request-kind key to field visibility and the Emirates ID marker. Staff requests
        /// show only the job title. Graduate requests show every study field including the end year
        /// and leave the Emirates ID optional. Re-enrolled requests show the study fields except
        /// the end year. Any other key changes nothing.
        /// </summary>
        private void UpadteViewWithConfigChanged(string key)
        {
            switch (key)
            {
                // These case labels must match the ids in ServiceConfigs, which GetServiceDetails
                // builds from AttestationHEConfigConstant.
                case "staffAttestation":

                    ShowJobTitle = true;
                    EmirateRequired = "asterix";
                    ShowStudentId = ShowPrevStudyLevel = ShowEndYear = ShowStartYear = ShowMajors = ShowStudyLevel = false;
                    break;

                case "graduateAttestation":

                    ShowJobTitle = false;
                    EmirateRequired = string.Empty;
                    ShowStudentId = ShowPrevStudyLevel = ShowEndYear = ShowStartYear = ShowMajors = ShowStudyLevel = true;

                    break;

                case "regenrolledAttestation":
                    ShowEndYear = ShowJobTitle = false;
                    EmirateRequired = "asterix";
                    ShowPrevStudyLevel = ShowStudentId = ShowStartYear = ShowMajors = ShowStudyLevel = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Fetches the attachment configuration for the chosen request kind and, when it is
        /// non-empty, replaces Attachments with the matching documents. The crmId argument feeds
        /// only the configuration request; both document calls read _serviceDraft.CRM_Id. A null or
        /// empty configuration leaves Attachments as it was.
        /// </summary>
        private async Task GetAttachmentConfig(string serviceId, string crmId, string configId)
        {
            var attachments = await ServiceCatalogController.GetAttachmentsConfig(serviceId, crmId, configId, true);

            if (attachments != null && attachments.Any())
            {
                // A Returned application loads its returned documents; every other status loads
                // the regular document list for the same configuration.
                Attachments = _applicationStatus != ServiceStatusEnum.Returned ? 
                    new ObservableCollection<DocumentUIModel>(await DocumentController.GetDocuments(_serviceDraft.CRM_Id, attachments, true)) :
                        new ObservableCollection<DocumentUIModel>(await DocumentController.GetReturnedDocuments(_serviceDraft.CRM_Id, attachments));
            }
        }
        /// <summary>
        /// Pushes the next page for "step1" and "step2" and, for "step3", pops three modal pages.
        /// Any other value, and a null parameter, does nothing. No validation or draft save happens
        /// here.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            if (obj == null)
                return;

            switch ((string)obj)
            {
                case "step1":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepTwoPage(this));
                    break;

                case "step2":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepThreePage(this));
                    break;

                case "step3":
                    // The three pops run on the main thread without this method awaiting them; the
                    // first pop that throws stops the rest and is reported through
                    // CommonUtils.ReportException.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try{
                        await Application.Current.MainPage.Navigation.PopModalAsync(false);
                        await Application.Current.MainPage.Navigation.PopModalAsync(false);
                        await Application.Current.MainPage.Navigation.PopModalAsync(false);
                        }
                            catch (Exception ex)
                        {
                            CommonUtils.ReportException(ex);
                        }
                    });
                    break;

            }
        }

        /// <summary>
        /// Resubmits a Returned application. It requires every required attachment and the accepted
        /// terms, then sends a freshly built submit model carrying _backendRequestId.
        /// </summary>
        async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                // Shown before validation; every return below passes through the finally block,
                // which hides it again.
                CallApi.Show();

                var result = await ValidateStepThree();

                if (!result)
                    return;

               result = await CheckAcceptedTerms();

                if (!result)
                    return;
                
                var resubmitModel = CreateSubmitModel();

                // CreateSubmitModel does not set the backend id, so it is added here; it holds the
                // value Initlize captured for a Returned application.
                resubmitModel.BackendRequestId = _backendRequestId;

                var response = await AttestationHEController.UpdateAttestation(resubmitModel);


                // A null response or an empty applicationId counts as failure; the pages stay open
                // so the user can try again.
                if (string.IsNullOrEmpty(response?.applicationId))
                {

                    await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);

                     return;
                }

                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.YourApplicationResumbitedSuccessfully, ApplicationResource.OK);

                // The pages are popped only after the awaited success alert has been dismissed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try{
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                    }

                            catch (Exception ex)
                    {
                        CommonUtils.ReportException(ex);
                    }
                });

            }
            finally
            {
                CallApi.Hide();
            }

        }

        /// <summary>
        /// Advances the wizard from the page named by obj, after checking that a request type is
        /// selected. The draft is saved before the page is validated, so even input that then fails
        /// validation is stored on the server. step1 and step2 push the next page; step3 updates
        /// the draft to PendingPayment and opens payment.
        /// </summary>
        private async Task Continue(object obj)
        {
            CallApi.Show();
            try
            {

            // A null step or no selected request type stops here with an alert, and nothing is
            // saved.
            if (obj == null || !ServiceConfigs.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, ApplicationResource.PleaseSelect, ApplicationResource.RequestType, ApplicationResource.OK);

                return;
            }

            //Now continue to next step
            string selectedConfigId = ServiceConfigs.FirstOrDefault(x => x.IsSelected).id;
            // The cast assumes the command parameter is a string step name.
            var selectedStep = (string)obj;

            // Creates the draft on first use, otherwise updates it with Draft status. Passing null
            // suppresses the success alert. The draft id recorded here is needed by step2's
            // attachment lookup and by payment.
            await SaveDraftCommandExecute(null);

            switch (selectedStep)
            {
                case "step1":

                    // ValidateStepOne shows its own alert on failure, so returning is enough here.
                    if (!await ValidateStepOne(selectedConfigId))
                        return;

                    // Freezes the request type once the first page passes; the attachment list
                    // loaded at step2 is keyed by it.
                    EnableRequestType = false;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepTwoPage(this));

                    break;

                case "step2":

                    if (!await ValidateStepTwo(selectedConfigId))
                        return;

                    // Attachment slots are loaded for the chosen request kind before the next page
                    // opens, so ValidateStepThree has Attachments to check.
                    await GetAttachmentConfig(ServiceDetails.ServiceId, attestationHE_Submit.CrmApplicationId, selectedConfigId);

                    await Application.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepThreePage(this));

                    break;

                case "step3":
                    if (!await ValidateStepThree())
                        return;

                    var isTermsChecked = await CheckAcceptedTerms();

                    if (!isTermsChecked)
                        return;

                    // Marks the draft PendingPayment before payment starts; UpdateDraft serializes
                    // CreateDraftModel, not the attestationHE_Submit passed here.
                    await UpdateDraft(_serviceDraft.CRM_Id,ServiceDetails.ServiceId,_serviceDraft.OrderNumber, attestationHE_Submit, ServiceStatusEnum.PendingPayment);

                    // Picks the service subcode whose Name equals SelectedConfig.id, compared
                    // after ToLower on both sides. With no match the subcode is null and
                    // PaymentPage receives null.
                    var paymentSubCode = ServiceDetails.ServiceSubCodes.FirstOrDefault(x => x.Name.ToLower().Equals(SelectedConfig.id.ToLower()))?.Subcode;

                    // PaymentCallBack is handed to the page so that its success flag drives
                    // submission.
                    var paymentPage = new PaymentPage(attestationHE_Submit.CrmApplicationId, PaymentCallBack, paymentSubCode);

                    await Application.Current.MainPage.Navigation.PushModalAsync(paymentPage);

                    break;
            }

            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Handles the payment outcome. Failure shows an alert and stops. Success submits the
        /// application, and a returned id opens HappinessMeterView with the constant "6589", the
        /// server id and the draft id. Exceptions are caught, alerted and reported, so none escape
        /// from the callback.
        /// </summary>
        private void PaymentCallBack(bool isSuccess)
        {
            // The whole handler is queued through MainThread.BeginInvokeOnMainThread, so
            // PaymentCallBack returns before the alert or the submission happens.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CallApi.Show();

                    if (!isSuccess)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);

                        return;
                    }

                    // The payload comes from CreateSubmitModel, so the submitted data reflects the
                    // current bound properties.
                    var applicationID = await SubmitApplication(attestationHE_Submit);

                    if (!string.IsNullOrEmpty(applicationID))
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView("6589", applicationID, false, applicationId: attestationHE_Submit.CrmApplicationId));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                        return;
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

        /// <summary>
        /// Validates the first page in a fixed order and stops at the first problem with an alert
        /// naming that field. The parameter is a request-kind key. An institute is always required;
        /// staff requests then need only a job title. The other kinds need study area, level,
        /// major, start year, student id and previous study level, plus end-year rules for graduate
        /// requests.
        /// </summary>
        private async Task<bool> ValidateStepOne(string selectedConfig)
        {
            // An institute counts as chosen only through its IsSelected flag, which
            // SelectedInstitutesChanged sets.
            if (!Institutes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseSelect + ' ' + ApplicationResource.InstituteName,
                    ApplicationResource.OK);


                return false;
            }

            //Staff attestation
            if (selectedConfig == "staffAttestation" && !string.IsNullOrEmpty(JobTitle))
            {
                // Staff requests pass once an institute and a job title are present; the study
                // checks below never run for them.
                return true;
            }

            // Staff requests without a job title stop here.
            if (selectedConfig == "staffAttestation" && string.IsNullOrEmpty(JobTitle))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseEnter + ' ' + ApplicationResource.OnlyJOB,
                    ApplicationResource.OK);
                return false;
            }

            // Staff requests never reach this point, since both of their outcomes returned above.
            if (!StudyAreaCodes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseSelect + ' ' + ApplicationResource.StudyArea,
                    ApplicationResource.OK);
                return false;
            }

            if (!StudyLevels.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseSelect + ' ' + ApplicationResource.StudyLevel,
                    ApplicationResource.OK);
                return false;
            }

            if (!Majors.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseSelect + ' ' + ApplicationResource.Major,
                    ApplicationResource.OK);

                return false;
            }

            //Validate Year Study
            if (string.IsNullOrEmpty(YearOfStartStudy) ||
                !Constants.Between(YearOfStartStudy.ToInt(), 1989, DateTime.Now.Year + 1))
            {
                // Reached when the start year is empty or Constants.Between rejects its ToInt
                // value against 1989 and the year after the current one.
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.YearOfStartStudy),
                    ApplicationResource.OK);

                return false;
            }

            // The end year is checked only for graduateAttestation, with the same empty and range
            // rules as the start year.
            if ((selectedConfig == "graduateAttestation" &&
                 string.IsNullOrEmpty(YearOfEndStudy)) ||
                (selectedConfig == "graduateAttestation" &&
                 !Constants.Between(YearOfEndStudy.ToInt(), 1989,
                     DateTime.Now.Year + 1)))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.YearOfEndStudy),
                    ApplicationResource.OK);

                return false;
            }

            // A graduate's start year must be strictly earlier than the end year. An end year
            // equal to the start fails the Equals test, and one that is one less fails the
            // int.Parse comparison; one more passes.
            if ((selectedConfig == "graduateAttestation" &&
                 YearOfEndStudy.Equals(YearOfStartStudy)) || (selectedConfig == "graduateAttestation" &&
                int.Parse(YearOfStartStudy) > int.Parse(YearOfEndStudy)))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.YearOfStudyStartCanNotBeGraterThanGraduationYear),
                    ApplicationResource.OK);

                return false;
            }


            // Student id and previous study level are required for both graduate and re-enrolled
            // requests.
            if (string.IsNullOrEmpty(StudentId))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseEnter + ' ' + ApplicationResource.StudentID,
                    ApplicationResource.OK);

                return false;
            }

            if (!PrevStudyLevels.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseSelect + ' ' + ApplicationResource.PrevStudyLevel,
                    ApplicationResource.OK);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the personal-details page and alerts on the first failure. Nationality, name,
        /// a passport of at least five characters, a valid email, a mobile number and a mobile code
        /// are always required. The Emirates ID and unified number are mandatory for staff and
        /// re-enrolled requests and only length-checked when present for graduate ones. A
        /// PhoneNumber requires a PhoneCode.
        /// </summary>
        private async Task<bool> ValidateStepTwo(string selectedConfigId)
        {
            if (!Nationalities.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseSelect + ' ' + ApplicationResource.Nationality,
                    ApplicationResource.OK);

                return false;
            }

            if (string.IsNullOrEmpty(Name))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseEnter + ' ' + ApplicationResource.Name,
                    ApplicationResource.OK);

                return false;
            }

            // An Emirates ID must be exactly 15 characters; LoadUserProfileData strips hyphens
            // from the profile value so that a dashed ID can meet this rule.
            if (selectedConfigId == "graduateAttestation" && !string.IsNullOrEmpty(EmirateID) && EmirateID.Length != 15)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.EmirateID),
                    ApplicationResource.OK);
                return false;
            }

            // Staff and re-enrolled requests need a 15-character Emirates ID, and an empty one
            // fails here too.
            if ((selectedConfigId == "staffAttestation" && (string.IsNullOrEmpty(EmirateID) || EmirateID.Length != 15))
                || (selectedConfigId == "regenrolledAttestation" && (string.IsNullOrEmpty(EmirateID) || EmirateID.Length != 15)))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.EmirateID),
                    ApplicationResource.OK);
                return false;
            }

            // Passports shorter than five characters are rejected with the same message as an
            // empty one.
            if (string.IsNullOrEmpty(PassportNumber) || PassportNumber.Length < 5)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseEnter + ' ' + ApplicationResource.PassportNumber,
                    ApplicationResource.OK);

                return false;
            }

            // Graduates may leave the unified number empty; a non-empty one must have a length
            // that Constants.Between accepts for 3 and 16.
            if (selectedConfigId == "graduateAttestation" && !string.IsNullOrEmpty(UnifiedNumber) && !Constants.Between(UnifiedNumber.Length, 3, 16))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.UnifiedNo),
                    ApplicationResource.OK);

                return false;
            }

            // Staff and re-enrolled requests need a unified number, with the same length rule.
            if (selectedConfigId == "staffAttestation" || selectedConfigId == "regenrolledAttestation")
            {
                if (string.IsNullOrEmpty(UnifiedNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                        ApplicationResource.ErrorTitle,
                        ApplicationResource.PleaseEnter + ' ' + ApplicationResource.UnifiedNo,
                        ApplicationResource.OK);

                    return false;
                }

                if (!Constants.Between(UnifiedNumber.Length, 3, 16))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                        ApplicationResource.ErrorTitle,
                        string.Format(ApplicationResource.InvalidFieldFormat,
                            ApplicationResource.UnifiedNo),
                        ApplicationResource.OK);

                    return false;
                }
            }

            // ValidationUtils.isEmail decides the email format; an empty email is passed to it as
            // it is.
            if (!ValidationUtils.isEmail(Email))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.Email),
                    ApplicationResource.OK);

                return false;
            }

            if (string.IsNullOrEmpty(MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.PleaseEnter + ' ' + ApplicationResource.MobileNumber,
                    ApplicationResource.OK);

                return false;
            }

            // A typed number is not enough; a mobile code must be chosen, which
            // UpdateMobileNumberWithCode or SelectedMobileCodeChanged sets.
            if (SelectedMobileCode == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat,
                        ApplicationResource.MobileCode),
                    ApplicationResource.OK);

                return false;
            }

            // PhoneCode is required only when PhoneNumber is filled; leaving both empty passes.
            if (!string.IsNullOrEmpty(PhoneNumber) && (string.IsNullOrEmpty(PhoneCode) ))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    string.Format(ApplicationResource.InvalidFieldFormat, ApplicationResource.PhoneCode),
                    ApplicationResource.OK);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the first attachment marked Required whose FileName is empty and alerts with its
        /// name; optional attachments are ignored, and an empty Attachments collection passes.
        /// </summary>
        private async Task<bool> ValidateStepThree()
        {
            // Requirement and FileName come from the documents that GetAttachmentConfig loaded.
            var emptyField = Attachments.Where(x => x.Requirement == AttachmentRequirementEnum.Required).FirstOrDefault(x => string.IsNullOrEmpty(x.FileName));

            if (emptyField == null) return true;

            await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                ApplicationResource.ErrorTitle,
                ApplicationResource.PleaseUpload + ' ' + emptyField.Name,
                ApplicationResource.OK);

            return false;
        }
        /// <summary>
        /// Returns TermsChecked and alerts when it is false; Continue calls it at step3 and
        /// ResubmitCommandExecute calls it before resubmitting.
        /// </summary>
        public async Task<bool> CheckAcceptedTerms()
        {
            if (TermsChecked)
                return true;

            await CustomAlert.DisplayAlert(JaldeZo.Enums.AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseAcceptCondition, ApplicationResource.OK);

            return false;
        }

        /// <summary>
        /// Creates or updates the server draft from the bound properties; a request type must be
        /// selected first. With no draft id yet the draft is created, whatever obj is. Otherwise it
        /// is updated as Draft, or as PendingPayment when obj is "PayLater" and every required
        /// attachment is present. The success alert appears only for a non-null obj.
        /// </summary>
        private async Task SaveDraftCommandExecute(object obj)
        {
            CallApi.Show();
            try
            {

            if (!ServiceConfigs.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.PleaseSelect, ApplicationResource.RequestType, ApplicationResource.OK);

                return;
            }

            if (string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                // A null response keeps the previous draft object, so CRM_Id stays empty and the
                // next call tries to create the draft again.
                _serviceDraft = await SaveAsDraft(ServiceDetails.ServiceId, attestationHE_Submit) ?? _serviceDraft;

                // Keeps the working model's id in step with the draft for the payment and
                // attachment calls.
                attestationHE_Submit.CrmApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                var serviceStatusEnum = ServiceStatusEnum.Draft;

                // Only the update path honours "PayLater"; on the first save the draft is simply
                // created.
                if (obj is string val && val.Equals("PayLater"))
                {
                    var result = await ValidateStepThree();
                    if (!result)
                        return;

                    serviceStatusEnum = ServiceStatusEnum.PendingPayment;
                }


                attestationHE_Submit.documentsConfig = SelectedConfig?.id;

                // As on creation, a null response keeps the current draft object and its id.
                _serviceDraft = await UpdateDraft(_serviceDraft.CRM_Id, ServiceDetails.ServiceId, _serviceDraft.OrderNumber, attestationHE_Submit, serviceStatusEnum) ?? _serviceDraft;
            }

            // No alert when saving produced no draft id, or when Continue called with null.
            if (!string.IsNullOrEmpty(_serviceDraft.CRM_Id) && obj != null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
            }

            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Returns the server applicationId, or null when the response is null; the payload is
        /// built by CreateSubmitModel from the current properties.
        /// </summary>
        private async Task<string> SubmitApplication(AttestationHE_SubmitModel attestationHE_Submit)
        {
            var eidModel = await AttestationHEController.SubmitAttestation(CreateSubmitModel());

            return eidModel?.applicationId;
        }

        /// <summary>
        /// Builds the final submission from the bound properties and IsSelected flags. Unlike
        /// CreateDraftModel it dereferences selections directly, so it relies on ValidateStepOne
        /// and ValidateStepTwo having passed. RequestTypeId is 3 for staff, 1 for re-enrolled and 2
        /// for graduate requests, the same codes LoadDraftData reads back.
        /// </summary>
        private AttestationHE_SubmitModel CreateSubmitModel()
        {
            AttestationHE_SubmitModel model = new AttestationHE_SubmitModel()
            {
                CrmApplicationId = _serviceDraft.CRM_Id,
                ApplicantProfile = new ApplicantProfile()
                {
                    UserName = Settings.UserProfile.UserName,
                    ApplicantFullName = Name,
                    Email = Email,
                    MobileCode = SelectedMobileCode?.id,
                    MobileNumber = MobileNumber,
                    EidNumber = EmirateID,
                    NationalityId = Nationalities.FirstOrDefault(x => x.IsSelected).id,
                    PassportNo = PassportNumber,
                    UnifiedNo = UnifiedNumber,
                    PhoneCode = PhoneCode,
                    PhoneNumber = PhoneNumber
                }
            };

            var selectedConfig = ServiceConfigs.FirstOrDefault(x => x.IsSelected);
            // Institute ids must parse as integers for int.Parse.
            var instituteId = int.Parse(Institutes.FirstOrDefault(x => x.IsSelected).id);
            // Counts attachments with a non-blank FileName: three slots with two uploaded give
            // NumberOfDocuments 2.
            var attachmentCount =
                Attachments.Where(x => x.FileName.IsNotNullOrWhiteSpace()).Count();

            // Staff submissions carry only the institute, the job title and the document count.
            if (selectedConfig.id == "staffAttestation")
            {
                model.RequestTypeId = 3;
                model.TeachingStaffCertificateDetail = new TeachingStaffCertificateDetail()
                {
                    InstituteId = instituteId,
                    JobTitle = this.JobTitle,
                    NumberOfDocuments = attachmentCount
                };

                return model;
            }

            // Level and major are dereferenced without null checks, so a study request needs both
            // selected.
            var studyLevelId = int.Parse(StudyLevels.FirstOrDefault(x => x.IsSelected).id);
            var majorId = int.Parse(Majors.FirstOrDefault(x => x.IsSelected).id);
            // Concentrate and previous study level are optional and become 0 when nothing is
            // selected.
            var concentrateId = Concentrates.FirstOrDefault(x => x.IsSelected) == null
                ? 0
                : int.Parse(Concentrates.FirstOrDefault(x => x.IsSelected).id);

            var previousStudyLevel = PrevStudyLevels.FirstOrDefault(x => x.IsSelected) == null
                ? 0
                : int.Parse(PrevStudyLevels.FirstOrDefault(x => x.IsSelected).id);

            // Empty years become 0, the value LoadDraftData treats as not set.
            var startStudyYear = string.IsNullOrEmpty(YearOfStartStudy) ? 0 : int.Parse(YearOfStartStudy);
            var endStudyYear = string.IsNullOrEmpty(YearOfEndStudy) ? 0 : int.Parse(YearOfEndStudy);

            // The re-enrolled detail carries no end year and no study area code, while the
            // graduate detail carries both. A config id matching neither branch returns the model
            // with no detail object.
            if (selectedConfig.id == "regenrolledAttestation")
            {
                model.RequestTypeId = 1;
                model.EnrolledCertificateDetail = new EnrolledCertificateDetail()
                {
                    InstituteId = instituteId,
                    StudentNumber = StudentId,
                    StudyLevelId = studyLevelId,
                    MajorId = majorId,
                    NumberOfDocuments = attachmentCount,
                    ConcentrateId = concentrateId,
                    PreviousStudyLevel = previousStudyLevel,
                    StartStudyYear = startStudyYear,
                };
            }
            else if (selectedConfig.id == "graduateAttestation")
            {
                model.RequestTypeId = 2;
                model.AttestationCertificateDetail = new AttestationCertificateDetail()
                {
                    InstituteId = instituteId,
                    StudentNumber = StudentId,
                    StudyLevelId = studyLevelId,
                    MajorId = majorId,
                    ConcentrateId = concentrateId,
                    StudyAreaCode = SelectedStudyArea?.id,
                    NumberOfDocuments = attachmentCount,
                    StartStudyYear = startStudyYear,
                    GraduatedYear = endStudyYear,
                    PreviousStudyLevel = previousStudyLevel
                };
            }



            return model;
        }

        /// <summary>
        /// Null-tolerant counterpart of CreateSubmitModel, used for drafts and change detection.
        /// Every missing selection becomes 0 or empty instead of throwing, and with no request type
        /// selected only the applicant profile is returned. Here the re-enrolled detail also
        /// records the study area code, and documentsConfig is set for the non-staff kinds. Its
        /// JSON is what gets saved, snapshotted and compared.
        /// </summary>
        private AttestationHE_SubmitModel CreateDraftModel()
        {
            // Null before a nationality is picked, and then stored as an empty string.
            var nationality = Nationalities.FirstOrDefault(x => x.IsSelected);

            AttestationHE_SubmitModel model = new AttestationHE_SubmitModel()
            {
                CrmApplicationId = _serviceDraft.CRM_Id,
                ApplicantProfile = new ApplicantProfile()
                {
                    UserName = Settings.UserProfile.UserName,
                    ApplicantFullName = Name,
                    Email = Email,
                    MobileCode = SelectedMobileCode?.id,
                    MobileNumber = MobileNumber,
                    EidNumber = EmirateID,
                    NationalityId = nationality == null ? string.Empty : nationality.id,
                    PassportNo = PassportNumber,
                    UnifiedNo = UnifiedNumber,
                    PhoneCode = PhoneCode,
                    PhoneNumber = PhoneNumber
                }
            };

            var selectedConfig = ServiceConfigs.FirstOrDefault(x => x.IsSelected);

            // No request kind yet means no detail object and no RequestTypeId.
            if (selectedConfig == null)
                return model;

            var institute = Institutes.FirstOrDefault(x => x.IsSelected);
            var instituteId = institute == null ? 0 : int.Parse(institute.id);

            // Attachments stays null until GetServiceDetails succeeds, so the count falls back to
            // 0.
            var attachmentCount = Attachments == null ? 0 : Attachments.Where(x => x.FileName.IsNotNullOrWhiteSpace()).Count();

            if (selectedConfig.id == "staffAttestation")
            {
                model.RequestTypeId = 3;
                model.TeachingStaffCertificateDetail = new TeachingStaffCertificateDetail()
                {
                    InstituteId = instituteId,
                    JobTitle = this.JobTitle,
                    NumberOfDocuments = attachmentCount
                };

                return model;
            }

            var studyLevel = StudyLevels.FirstOrDefault(x => x.IsSelected);
            var studyLevelId = studyLevel == null ? 0 : int.Parse(studyLevel.id);

            var major = Majors.FirstOrDefault(x => x.IsSelected);
            var majorId = major == null ? 0 : int.Parse(major.id);

            var concentrate = Concentrates.FirstOrDefault(x => x.IsSelected);
            var concentrateId = concentrate == null ? 0 : int.Parse(concentrate.id);

            var prevLevel = PrevStudyLevels.FirstOrDefault(x => x.IsSelected);
            var previousStudyLevel = prevLevel == null ? 0 : int.Parse(prevLevel.id);

            var startStudyYear = string.IsNullOrEmpty(YearOfStartStudy) ? 0 : int.Parse(YearOfStartStudy);
            var endStudyYear = string.IsNullOrEmpty(YearOfEndStudy) ? 0 : int.Parse(YearOfEndStudy);

            if (selectedConfig.id == "regenrolledAttestation")
            {
                model.RequestTypeId = 1;
                model.EnrolledCertificateDetail = new EnrolledCertificateDetail()
                {
                    InstituteId = instituteId,
                    StudentNumber = StudentId,
                    StudyLevelId = studyLevelId,
                    MajorId = majorId,
                    NumberOfDocuments = attachmentCount,
                    ConcentrateId = concentrateId,
                    PreviousStudyLevel = previousStudyLevel,
                    StartStudyYear = startStudyYear,
                    StudyAreaCode = SelectedStudyArea?.id
                };
            }
            else if (selectedConfig.id == "graduateAttestation")
            {
                model.RequestTypeId = 2;
                model.AttestationCertificateDetail = new AttestationCertificateDetail()
                {
                    InstituteId = instituteId,
                    StudentNumber = StudentId,
                    StudyLevelId = studyLevelId,
                    MajorId = majorId,
                    ConcentrateId = concentrateId,
                    StudyAreaCode = SelectedStudyArea?.id,
                    NumberOfDocuments = attachmentCount,
                    StartStudyYear = startStudyYear,
                    GraduatedYear = endStudyYear,
                    PreviousStudyLevel = previousStudyLevel
                };
            }

            // Staff requests returned earlier, so only the study kinds reach this assignment.
            model.documentsConfig = SelectedConfig?.id;

            return model;
        }

        /// <summary>
        /// Creates the draft on the server. The model argument is replaced by CreateDraftModel,
        /// whose JSON is sent, and the server's CRM_Id is then written into that model before it is
        /// snapshotted.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(string serviceId, AttestationHE_SubmitModel model)
        {
            model = CreateDraftModel();

            var serializedModel = JsonConvert.SerializeObject(model);

            var response = await ServiceCatalogController.SaveDraft(serviceId, serializedModel);

            // The snapshot must contain the new id because later CreateDraftModel calls copy
            // _serviceDraft.CRM_Id, which the caller sets from this response. Without the id, the
            // first comparison after saving would always differ.
            model.CrmApplicationId = response?.CRM_Id;

            // Taken after the id is added, so a GoBack straight after saving sees no change.
            _lastSavedDraftJson = JsonConvert.SerializeObject(model);

            return response;
        }
        /// <summary>
        /// Sends CreateDraftModel's JSON with the draft id, the order number and the status as its
        /// integer value. Because the JSON comes from CreateDraftModel, edits made to the passed
        /// model do not reach the server.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft(string crmId, string serviceId, string orderNumber, AttestationHE_SubmitModel model, ServiceStatusEnum serviceStatus)
        {
            var draftModel = CreateDraftModel();

            var serializedModel = JsonConvert.SerializeObject(draftModel);

            // The snapshot is recorded before the request is sent, regardless of the response.
            _lastSavedDraftJson = serializedModel;

            var response = await ServiceCatalogController.UpdateDraft(crmId, serviceId, orderNumber, serializedModel, (int)serviceStatus);

            return response;
        }

        /// <summary>
        /// Pops the current page, asking first when the form differs from the last saved draft. A
        /// blank step name or a Submitted application pops at once. The comparison uses
        /// CreateDraftModel's JSON, so only fields the draft carries count as changes, and the
        /// prompt's result decides whether to pop.
        /// </summary>
        private async Task GoBack(string stepNum)
        {
            if (string.IsNullOrWhiteSpace(stepNum) || _applicationStatus == ServiceStatusEnum.Submitted)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
                return;
            }

            var isCompletedExit = true;

            var currentJson = JsonConvert.SerializeObject(CreateDraftModel());

            // Any difference from the snapshot triggers the exit prompt; an unchanged form pops
            // without asking.
            if (!CommonUtils.CompareJson(currentJson, _lastSavedDraftJson))
            {
                isCompletedExit = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
            }

            if (isCompletedExit)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
            }
        }


        /// <summary>
        /// Same check as GoBack, but leaves the whole flow through App.PopToLastModel from the main
        /// thread. Submitted applications and unchanged forms leave at once; otherwise the user is
        /// asked, and nothing happens on refusal.
        /// </summary>
        private void CloseServiceMethod()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Submitted applications are read-only under CheckApplicationStatus, so there are
                // no edits to check.
                if (_applicationStatus == ServiceStatusEnum.Submitted)
                {
                    App.PopToLastModel();
                    return;
                }

                var serializedModel = JsonConvert.SerializeObject(CreateDraftModel());

                // Unchanged since the last save or draft load, so it leaves without prompting.
                if (CommonUtils.CompareJson(serializedModel, _lastSavedDraftJson))
                {
                    App.PopToLastModel();

                    return;
                }

                var isCompletedExit = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                    ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

                if (isCompletedExit)
                {
                    App.PopToLastModel();

                    return;
                }
            });
        }

        /// <summary>
        /// Selects a request kind and updates field visibility. It then nulls the Selected
        /// properties for level, study area, institute, major and concentrate and empties the years
        /// and the job title. A parameter that is not a LookupsUiModel is ignored. SelectedConfig
        /// and StudentId are left as they are, and LoadDraftData relies on this reset running
        /// before it restores values.
        /// </summary>
        private void ChangeSelectedConfig(object obj)
        {
            if (!(obj is LookupsUiModel config))
            {
                return;
            }

            CallApi.Show();

            // Single-select: every config is unselected before the chosen one is marked.
            ServiceConfigs.ForEach(x => x.IsSelected = false);
            config.IsSelected = true;

            UpadteViewWithConfigChanged(config.id);

            // The IsSelected flags inside Institutes, StudyLevels and the other lists are not
            // touched here.
            SelectedStudyLevel = SelectedStudyArea =
                SelectedInstitue = SelectedMajor = SelectedConcentrate = null;

            YearOfStartStudy = YearOfEndStudy = JobTitle = string.Empty;

            
            CallApi.Hide();
        }

        /// <summary>
        /// Selects an institute and reloads study levels for it; SelectedInstitue is not assigned
        /// here. On an empty result an alert is shown and StudyLevels keeps its previous items.
        /// Otherwise level, major and concentrate selections are nulled and StudyLevels is
        /// replaced, sorted by Name.
        /// </summary>
        private async Task SelectedInstitutesChanged(LookupsUiModel institute)
        {
            // Null or an item with id "0" is ignored, as in the other selection handlers except
            // SelectedMobileCodeChanged.
            if (institute == null || institute.id == "0")
                return;

            CallApi.Show();

            Institutes.ForEach(x => x.IsSelected = false);
            institute.IsSelected = true;

            var items = await AttestationHEController.GetStudyLevels(institute.id);

            // The early return hides the indicator itself because this method has no finally
            // block.
            if (items == null || !items.Any())
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                    ApplicationResource.ErrorTitle,
                    ApplicationResource.Nodata + ' ' + ApplicationResource.StudyLevel,
                    ApplicationResource.OK);

                CallApi.Hide();

                return;
            }

            // Dependent selections are cleared only after a non-empty level list arrives.
            SelectedStudyLevel = SelectedMajor = SelectedConcentrate = null;
            var orderedResult = LookupsUiModel.GetListUiFromJsonModel(items)
                .OrderBy(x => x.Name);
            StudyLevels = new ObservableCollection<LookupsUiModel>(orderedResult);
            CallApi.Hide();
        }

        /// <summary>
        /// Selects a study level and loads majors for SelectedInstitue and this level. An empty
        /// result alerts and keeps the previous Majors. Otherwise major and concentrate selections
        /// are nulled and Majors is replaced, sorted by Name. The finally block hides the indicator
        /// on every path.
        /// </summary>
        private async Task SelectedStudyLevelChanged(LookupsUiModel studyLevel)
        {
            try
            {
                if (studyLevel == null || studyLevel.id == "0")
                    return;

                CallApi.Show();

                //Clear the other selected values
                StudyLevels.ForEach(x =>
                    x.IsSelected = false);


                studyLevel.IsSelected = true;
                // SelectedInstitue must be non-null here because its id is part of the majors
                // request.
                var selectedInstitute = SelectedInstitue;


                var items = await AttestationHEController.GetMajors(selectedInstitute.id, studyLevel.id);

                if (items == null || !items.Any())
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error,
                        ApplicationResource.ErrorTitle,
                        ApplicationResource.Nodata + ' ' + ApplicationResource.Major,
                        ApplicationResource.OK);
                    CallApi.Hide();
                    return;
                }

                SelectedMajor = SelectedConcentrate = null;
                var orderedResult = LookupsUiModel.GetListUiFromJsonModel(items)
                    .OrderBy(x => x.Name);
                Majors = new ObservableCollection<LookupsUiModel>(orderedResult);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Single-select for previous study level with no server call; in this class only
        /// LoadDraftData calls it.
        /// </summary>
        private void SelectedPrevStudyLevelChanged(LookupsUiModel prevStudylevel)
        {
            if (prevStudylevel == null || prevStudylevel.id == "0")
                return;

            CallApi.Show();

            //Clear the other selected values
            PrevStudyLevels.ForEach(x =>
                x.IsSelected = false);


            prevStudylevel.IsSelected = true;

            CallApi.Hide();
        }

        /// <summary>
        /// Selects a major and loads concentrates for SelectedInstitue, SelectedStudyLevel and this
        /// major, so both must be set. An empty result is not an error: no alert appears and
        /// Concentrates keeps its previous items, since a concentrate is optional in both payloads.
        /// </summary>
        private async Task SelectedMajorsChanged(LookupsUiModel major)
        {
            try
            {
                if (major == null || major.id == "0")
                    return;

                CallApi.Show();

                //Clear the other selected values
                Majors.ForEach(x =>
                    x.IsSelected = false);

                major.IsSelected = true;
                var selectedInstitute = SelectedInstitue;

                var selectedStudyLevel = SelectedStudyLevel;

                var items = await AttestationHEController.GetConcentrates(selectedInstitute.id, selectedStudyLevel.id, major.id);

                if (items == null || !items.Any())
                {
                    CallApi.Hide();
                    return;
                }

                SelectedConcentrate = null;
                var orderedResult = LookupsUiModel.GetListUiFromJsonModel(items)
                    .OrderBy(x => x.Name);
                Concentrates = new ObservableCollection<LookupsUiModel>(orderedResult);
                CallApi.Hide();
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Single-select on Concentrates; no server call follows because concentrates are the last
        /// level of the cascade.
        /// </summary>
        private void SelectedConcentratesChanged(LookupsUiModel concentrate)
        {
            if (concentrate == null || concentrate.id == "0")
                return;

            CallApi.Show();

            Concentrates.ForEach(x => x.IsSelected = false);

            concentrate.IsSelected = true;
            CallApi.Hide();
        }

        /// <summary>
        /// Single-select on Nationalities. Unlike UpadateNationalityWithProfile it does not set
        /// SelectedNationality; validation and both payloads read the IsSelected flag.
        /// </summary>
        private void SelectedNationlityChanged(LookupsUiModel nationality)
        {
            if (nationality == null || nationality.id == "0")
                return;

            CallApi.Show();

            Nationalities.ForEach(x =>
                x.IsSelected = false);

            nationality.IsSelected = true;
            CallApi.Hide();
        }

        /// <summary>
        /// Single-select on StudyAreaCodes; ValidateStepOne reads the IsSelected flag set here.
        /// </summary>
        private void SelectedStudyAreaChanged(LookupsUiModel studyArea)
        {
            if (studyArea == null || studyArea.id == "0")
                return;

            CallApi.Show();

            StudyAreaCodes.ForEach(x => x.IsSelected = false);

            studyArea.IsSelected = true;
            CallApi.Hide();
        }

        /// <summary>
        /// Unlike the other selectors, this accepts any id including "0" and also assigns
        /// SelectedMobileCode, which ValidateStepTwo and the payloads read.
        /// </summary>
        void SelectedMobileCodeChanged(LookupsUiModel mobileCode)
        {
            if (mobileCode == null)
                return;

            MobileCodes.ForEach(x => x.IsSelected = false);

            mobileCode.IsSelected = true;
            SelectedMobileCode = mobileCode;
        }

        /// <summary>
        /// Loads what the wizard needs, in an order later steps rely on. Lookups and the profile
        /// come first, then service details, which build ServiceConfigs; a draft can be restored
        /// only after both, because its ids are matched against these lists. A Returned application
        /// then pushes the step two and step three pages without animation.
        /// </summary>
        public  async Task Initlize(string serviceId, string applicationId = null, string backendRequestId =null)
        {
            try
            {
                CallApi.Show();

                // A failed lookup load shows an alert but does not stop the method; the later
                // steps then work with empty lists.
                await LoadLookups();

                await GetServiceDetails(serviceId);

                if (!string.IsNullOrEmpty(applicationId))
                {
                    await LoadDraftData(applicationId);
                    // Runs after LoadDraftData because it needs the request kind that the draft
                    // selected.
                    await LoadAttachmentDrafts(applicationId);
                    // The backend id is captured only for Returned applications, where
                    // ResubmitCommandExecute needs it.
                    if (_applicationStatus == ServiceStatusEnum.Returned)
                    {
                        _backendRequestId = backendRequestId;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepTwoPage(this),false);
                    await Application.Current.MainPage.Navigation.PushModalAsync(new AttestationHE_StepThreePage(this),false);
                    }
                }

                // Hidden here and again in finally, which also covers exceptions.
                CallApi.Hide();
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Requires service subcodes and document configurations; otherwise it alerts and leaves
        /// ServiceDetails null, which keeps the Init condition true. On success it picks the
        /// localized name, resets Attachments to empty and builds ServiceConfigs from
        /// AttestationHEConfigConstant.AttestationHEConfigs.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            var response = await ServiceCatalogController.GetServiceDetails(serviceId);

            if (response == null || response.ServiceSubCodes == null || !response.ServiceSubCodes.Any() || response.DocumentServiceConfigurations == null || !response.DocumentServiceConfigurations.Any())
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            ServiceDetails = response;

            // Any saved language other than "ar" gets the English name.
            ServiceName = Settings.SavedLanguage == "ar" ? ServiceDetails.ServiceNameAr : ServiceDetails.ServiceNameEn;

            ServiceConfigs = new ObservableCollection<LookupsUiModel>();
            Attachments = new ObservableCollection<DocumentUIModel>();

            // Each id is a request-kind key that the switch statements and validators compare, and
            // it is also looked up as a resource name for the displayed label.
            foreach (var item in AttestationHEConfigConstant.AttestationHEConfigs)
            {
                ServiceConfigs.Add(new LookupsUiModel() { id = item, Name = ApplicationResource.ResourceManager.GetString(item, new CultureInfo(Settings.SavedLanguage)) });
            }
        }


        /// <summary>
        /// Loads the attestation lookups and the countries. If either is null an alert is shown and
        /// nothing is populated, not even the profile. Countries become Nationalities with
        /// localized names, and each lookup list is converted and sorted by Name into its
        /// collection. The profile is loaded last because it matches against MobileCodes and
        /// Nationalities.
        /// </summary>
        private async Task LoadLookups()
        {
            attestationLookups = await AttestationHEController.GetAttestationHELookups();

            var nationalityResult = await ConfigurationController.GetCountriesForAttestation();

            if (attestationLookups == null || nationalityResult == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            // An empty country list leaves Nationalities empty, which ValidateStepTwo will then
            // always reject.
            if (nationalityResult.Any())
            {

                ObservableCollection<LookupsUiModel> tempNationalities = new ObservableCollection<LookupsUiModel>();

                nationalityResult.ForEach(x => tempNationalities.Add(new LookupsUiModel()
                {
                    id = x.Id.ToString(),
                    Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn
                }));

                var orderedNationalities = tempNationalities.OrderBy(x => x.Name);

                Nationalities = new ObservableCollection<LookupsUiModel>(orderedNationalities);
            }

            //Lookups
            var institutesResult = LookupsUiModel.GetListUiFromJsonModel(attestationLookups.Institutes).OrderBy(x => x.Name);
            Institutes = new ObservableCollection<LookupsUiModel>(institutesResult);

            var studyAreasResutl = LookupsUiModel.GetListUiFromJsonModel(attestationLookups.StudyAreaCodes).OrderBy(x => x.Name);
            StudyAreaCodes = new ObservableCollection<LookupsUiModel>(studyAreasResutl);

            var emiratesResult = LookupsUiModel.GetListUiFromJsonModel(attestationLookups.Emirates).OrderBy(x => x.Name);
            Emirates = new ObservableCollection<LookupsUiModel>(emiratesResult);

            var mobileCodesResult = LookupsUiModel.GetListUiFromJsonModel(attestationLookups.MobileCodes).OrderBy(x => x.Name);
            MobileCodes = new ObservableCollection<LookupsUiModel>(mobileCodesResult);

            var prevStutyLevelResult = LookupsUiModel.GetListUiFromJsonModel(attestationLookups.PrevstudyLevels).OrderBy(x => x.Name);
            PrevStudyLevels = new ObservableCollection<LookupsUiModel>(prevStutyLevelResult);

            var reqTypesResult = LookupsUiModel.GetListUiFromJsonModel(attestationLookups.RequestTypes).OrderBy(x => x.Name);
            RequestTypes = new ObservableCollection<LookupsUiModel>(reqTypesResult);


            LoadUserProfileData();
        }

        /// <summary>
        /// Fills the personal fields from Settings.UserProfile; LoadDraftData overwrites them when
        /// the draft has an applicant profile.
        /// </summary>
        private void LoadUserProfileData()
        {
            var userProfile = Settings.UserProfile;

            Name = userProfile.FullName;
            // Hyphens are removed so that the ID can meet ValidateStepTwo's exact 15-character
            // rule.
            EmirateID = userProfile.EmiratesIdNumber?.Replace("-", string.Empty);
            PassportNumber = userProfile.PassportNumber;
            UnifiedNumber = userProfile.UnifiedNumber;
            Email = userProfile.Email;
            // Splits a leading mobile code off the stored number and, as a side effect, selects
            // that code.
            MobileNumber = UpdateMobileNumberWithCode(userProfile.MobileNumber);
            UpadateNationalityWithProfile(userProfile.NationalityId);
        }

        /// <summary>
        /// Restores a saved draft into the form. An empty DraftJson leaves everything as loaded and
        /// _serviceDraft without an id, so the next save creates a new draft. Otherwise it records
        /// the draft handle, freezes the request type and restores the applicant profile. It then
        /// selects the request kind by RequestTypeId, replays the cascading selections and
        /// snapshots the result.
        /// </summary>
        private async Task LoadDraftData(string applicationId)
        {
            var response = await ServiceCatalogController.GetDraft(applicationId);

            if (string.IsNullOrEmpty(response.DraftJson))
                return;

            var draftModel = JsonConvert.DeserializeObject<AttestationHE_SubmitModel>(response.DraftJson);

            if (draftModel == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            //Load model in properties
            _serviceDraft = new ServiceDraftResponse() { CRM_Id = applicationId, OrderNumber = response.OrderNumber };

            // Keeps the working model's id aligned with the restored draft for the payment and
            // attachment calls.
            attestationHE_Submit.CrmApplicationId = applicationId;

            // The request type is frozen for any restored draft, just as after the first page.
            EnableRequestType = false;

            // A draft without an applicant profile keeps the values taken from
            // Settings.UserProfile.
            if (draftModel.ApplicantProfile != null)
            {
                var profileModel = draftModel.ApplicantProfile;
                Name = profileModel.ApplicantFullName;
                EmirateID = profileModel.EidNumber;
                PassportNumber = profileModel.PassportNo;
                UnifiedNumber = profileModel.UnifiedNo;
                Email = profileModel.Email;
                MobileNumber = UpdateMobileNumberWithCode(profileModel.MobileNumber?.ToString());
                PhoneCode = profileModel.PhoneCode;
                PhoneNumber = profileModel.PhoneNumber;
                // Falls back to the code UpdateMobileNumberWithCode just selected when the draft's
                // MobileCode matches no list entry.
                SelectedMobileCode = MobileCodes.FirstOrDefault(x => x.id == profileModel.MobileCode?.ToString()) ?? SelectedMobileCode;

                if (SelectedMobileCode != null)
                {
                    SelectedMobileCodeChanged(SelectedMobileCode);
                }

                UpadateNationalityWithProfile(profileModel.NationalityId);
            }


            // Early returns in the branches below, for an unknown config or a missing detail
            // object, skip the snapshot at the end and leave _lastSavedDraftJson unchanged.
            if (draftModel.RequestTypeId == 1)
            {
                var config = ServiceConfigs.FirstOrDefault(x => x.id == "regenrolledAttestation");

                if (config == null)
                {
                    return;
                }

                SelectedConfig = config;
                // ChangeSelectedConfig clears the years, the job title and the Selected
                // properties, so it must run before the draft values are assigned below.
                ChangeSelectedConfig(config);

                if (draftModel.EnrolledCertificateDetail == null) return;

                var enrolledModel = draftModel.EnrolledCertificateDetail;


                // A stored 0 year means not set and restores as an empty field, mirroring
                // CreateDraftModel.
                YearOfStartStudy = enrolledModel.StartStudyYear == 0 ? string.Empty : enrolledModel.StartStudyYear.ToString();
                StudentId = enrolledModel.StudentNumber;

                //Prev StudyLevel
                if (enrolledModel.PreviousStudyLevel != 0)
                {
                    SelectedPrevStudyLevel =
                        PrevStudyLevels.FirstOrDefault(x => x.id == enrolledModel.PreviousStudyLevel.ToString());

                    if (SelectedPrevStudyLevel != null)
                    {
                        SelectedPrevStudyLevelChanged(SelectedPrevStudyLevel);
                    }
                }

                // SelectedInstitue is set before SelectedInstitutesChanged runs because the level
                // and major handlers read it for their requests.
                SelectedInstitue =
                    Institutes.FirstOrDefault(x => x.id == enrolledModel.InstituteId.ToString());

                if (SelectedInstitue != null)
                {
                    // Each level is awaited so that the next list is filled before its id is
                    // matched. The handlers null the dependent selections, which is why each one
                    // is assigned only after its call returns.
                    await SelectedInstitutesChanged(SelectedInstitue);

                    if (StudyLevels != null && StudyLevels.Any())
                    {
                        SelectedStudyLevel =
                            StudyLevels.FirstOrDefault(x => x.id == enrolledModel.StudyLevelId.ToString());

                        if (SelectedStudyLevel != null)
                        {
                            await SelectedStudyLevelChanged(SelectedStudyLevel);

                            if (Majors != null && Majors.Any())
                            {
                                SelectedMajor =
                                    Majors.FirstOrDefault(x => x.id == enrolledModel.MajorId.ToString());

                                if (SelectedMajor != null)
                                {
                                    await SelectedMajorsChanged(SelectedMajor);

                                    if (Concentrates != null && Concentrates.Any())
                                    {
                                        SelectedConcentrate = Concentrates.FirstOrDefault(x =>
                                            x.id == enrolledModel.ConcentrateId.ToString());

                                        if (SelectedConcentrate != null)
                                        {
                                            SelectedConcentratesChanged(SelectedConcentrate);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Ids are compared as strings against the draft's StudyAreaCode.
                if (!string.IsNullOrEmpty(enrolledModel.StudyAreaCode))
                {
                    SelectedStudyArea = StudyAreaCodes?.FirstOrDefault(x => x.id == enrolledModel.StudyAreaCode.ToString());
                }
            }
            else if (draftModel.RequestTypeId == 2)
            {
                // Graduate drafts also restore the end year; a stored 0 becomes an empty field.
                var config = ServiceConfigs.FirstOrDefault(x => x.id == "graduateAttestation");
                if (config == null)
                {
                    return;
                }

                SelectedConfig = config;
                ChangeSelectedConfig(config);

                if (draftModel.AttestationCertificateDetail == null) return;

                var graduateModel = draftModel.AttestationCertificateDetail;

                if (graduateModel == null) return;


                StudentId = graduateModel.StudentNumber;

                YearOfStartStudy = graduateModel.StartStudyYear == 0 ? string.Empty : graduateModel.StartStudyYear.ToString();
                YearOfEndStudy = graduateModel.GraduatedYear == 0 ? string.Empty : graduateModel.GraduatedYear.ToString();

                SelectedInstitue =
                    Institutes.FirstOrDefault(x => x.id == graduateModel.InstituteId.ToString());

                //Prev StudyLevel
                if (graduateModel.PreviousStudyLevel != 0)
                {
                    SelectedPrevStudyLevel =
                        PrevStudyLevels.FirstOrDefault(x => x.id == graduateModel.PreviousStudyLevel.ToString());

                    if (SelectedPrevStudyLevel != null)
                    {
                        SelectedPrevStudyLevelChanged(SelectedPrevStudyLevel);
                    }
                }


                if (SelectedInstitue != null)
                {
                    await SelectedInstitutesChanged(SelectedInstitue);

                    if (StudyLevels != null && StudyLevels.Any())
                    {
                        SelectedStudyLevel =
                            StudyLevels.FirstOrDefault(x => x.id == graduateModel.StudyLevelId.ToString());

                        if (SelectedStudyLevel != null)
                        {
                            await SelectedStudyLevelChanged(SelectedStudyLevel);

                            if (Majors != null && Majors.Any())
                            {
                                SelectedMajor =
                                    Majors.FirstOrDefault(x => x.id == graduateModel.MajorId.ToString());

                                if (SelectedMajor != null)
                                {
                                    await SelectedMajorsChanged(SelectedMajor);

                                    if (Concentrates != null && Concentrates.Any())
                                    {
                                        SelectedConcentrate = Concentrates.FirstOrDefault(x =>
                                            x.id == graduateModel.ConcentrateId.ToString());

                                        if (SelectedConcentrate != null)
                                        {
                                            SelectedConcentratesChanged(SelectedConcentrate);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                if (!string.IsNullOrEmpty(graduateModel.StudyAreaCode))
                {
                    SelectedStudyArea =
                        StudyAreaCodes?.FirstOrDefault(x => x.id == graduateModel.StudyAreaCode.ToString());
                }
            }
            else if (draftModel.RequestTypeId == 3)
            {
                var config = ServiceConfigs.FirstOrDefault(x => x.id == "staffAttestation");
                if (config == null)
                {
                    return;
                }

                SelectedConfig = config;
                ChangeSelectedConfig(config);

                // Staff drafts restore only the job title and SelectedInstitue; no lookup cascade
                // follows because staff requests use none of the study lists.
                if (draftModel.TeachingStaffCertificateDetail != null)
                {
                    JobTitle = draftModel.TeachingStaffCertificateDetail.JobTitle;
                    var institute = Institutes.FirstOrDefault(x => x.id == draftModel.TeachingStaffCertificateDetail.InstituteId.ToString());

                    if (institute != null)
                        SelectedInstitue = institute;
                }
            }

            // Snapshot of the restored state, so leaving without edits needs no confirmation.
            _lastSavedDraftJson = JsonConvert.SerializeObject(CreateDraftModel());
        }

        /// <summary>
        /// Loads attachment slots and documents for the request kind that LoadDraftData selected,
        /// using _serviceDraft.CRM_Id; when no kind is selected nothing is loaded.
        /// </summary>
        private async Task LoadAttachmentDrafts(string applicationId)
        {
            var serviceConfigId = ServiceConfigs.FirstOrDefault(x => x.IsSelected)?.id;
            if (serviceConfigId != null)
            {
                await GetAttachmentConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id, serviceConfigId);
            }
        }

        /// <summary>
        /// Separates a code from a stored mobile number. Null, empty or shorter-than-7 numbers come
        /// back unchanged. Every entry in MobileCodes is tried against the original number, by Name
        /// and then by id; each match strips that prefix and selects the code. For example, a code
        /// whose Name is "12" turns "12345678" into "345678". Any exception returns the input
        /// unchanged.
        /// </summary>
        private string UpdateMobileNumberWithCode(string mobileNumber)
        {
            string extractCode = default;
            try
            {
                if (string.IsNullOrEmpty(mobileNumber)||mobileNumber.Length<7)
                    return mobileNumber;

                extractCode = mobileNumber;
                // ForEach keeps going after a match, so the last matching entry in the Name-sorted
                // list wins, and each cut is taken from the original number, not from an earlier
                // result.
                MobileCodes.ForEach(x =>
                {
                    if (mobileNumber.StartsWith(x.Name))
                    {
                        extractCode = mobileNumber.Substring(x.Name.Length);
                        SelectedMobileCode = x;
                    }
                    else if (mobileNumber.StartsWith(x.id))
                    {
                        extractCode = mobileNumber.Substring(x.id.Length);
                        SelectedMobileCode = x;
                    }
                });

                return extractCode;
            }
            catch (Exception)
            {
                return mobileNumber;
            }
        }

        /// <summary>
        /// Selects the nationality whose id equals the given one, clears the others and sets
        /// SelectedNationality. An empty id, or one not in Nationalities, leaves the selection
        /// unchanged.
        /// </summary>
        private void UpadateNationalityWithProfile(string nationalityId)
        {
            if (string.IsNullOrEmpty(nationalityId))
                return;

            // Ids are compared as strings, matching the id strings that LoadLookups builds with
            // ToString.
            var nationality = Nationalities.FirstOrDefault(x => x.id == nationalityId);

            if (nationality != null)
            {
                Nationalities.ForEach(x => x.IsSelected = false);
                nationality.IsSelected = true;
                this.SelectedNationality = nationality;
            }
        }

    }
}
