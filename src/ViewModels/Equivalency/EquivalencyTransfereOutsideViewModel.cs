/*
 * Drives a three-step form for an equivalency request. Step one collects the applicant's identity
 * and contact details, step two collects certificate and study details, and step three handles
 * attachments and final submission. Initlize loads the lookup lists and service details and
 * prefills fields from the user profile. When an application id is given, it also restores the
 * saved draft and its attachments. Moving forward saves a server draft before the step is
 * validated, and the JSON of the last saved draft is kept so that leaving asks for confirmation
 * only when fields changed.
 */
using System;
using JaldeZo.Views.Services.GE_Service.TransfereOutside;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views.Services.ConfirmationPage;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace JaldeZo.ViewModels.Equivalency
{
    /// <summary>
    /// The same instance is passed to every step page, so all pages bind to one set of properties.
    /// State such as _serviceDraft, _applicationStatus and _lastSavedDraftJson is read and written
    /// across all steps.
    /// </summary>
    public class EquivalencyTransfereOutsideViewModel : EquivalencyGE_BaseViewModel
    {
        #region Commands

        /// <summary>
        /// Each command property is expression-bodied, so every read builds a new handler. The
        /// third argument hides the loading indicator when the handler reports an exception. The
        /// step key passed in decides whether GoBack checks for unsaved changes.
        /// </summary>
        public ICommand BackCommand
            => new BaseCommandHandler<string>(
                  async (obj) => await GoBack(obj), null,
                exMessage => { CallApi.Hide(); }
                );

        /// <summary>
        /// Continue, resubmit, view-next and save-draft use CommonUtils.IsNavigating as their
        /// can-execute check. Their parameter is a step key string from "step1" to "step3", or for
        /// save an optional mode marker.
        /// </summary>
        public DelegateCommand<object> ContinueCommand => new BaseCommandHandler<object>(
                       (obj) => Continue(obj), () => CommonUtils.IsNavigating,
               exMessage => { CallApi.Hide(); }
               );

        public DelegateCommand<object> ResubmitCommand => new BaseCommandHandler<object>(
                       (obj) => ResubmitCommandExecute(obj), () => CommonUtils.IsNavigating,
               exMessage => { CallApi.Hide(); }
               );

        public DelegateCommand<object> ViewNextCommand => new BaseCommandHandler<object>(
                       (obj) => ViewNextCommandExecute(obj), () => CommonUtils.IsNavigating,
               exMessage => { CallApi.Hide(); }
               );

        public ICommand SaveDraftCommand => new BaseCommandHandler<object>(
                       async (obj) => await SaveDraftCommandExecute(obj), () => CommonUtils.IsNavigating,
               exMessage => { CallApi.Hide(); });

        /// <summary>
        /// Receives the tapped item as object; ChangeSelectedRequestType casts it to
        /// LookupsUiModel.
        /// </summary>
        public DelegateCommand<object> ChangeSelectRequestTypeCommand => new BaseCommandHandler<object>(
                       ChangeSelectedRequestType, null,
               exMessage => { CallApi.Hide(); }
               );

        public ICommand SelectedNationlityChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
           SelectedNationlityChanged, null,
    exMessage => { CallApi.Hide(); }
    );

        public ICommand SelectedMobileCodeChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
            SelectedMobileCodeChanged, null,
    exMessage => { CallApi.Hide(); }
    );

        /// <summary>
        /// The country-of-study and language handlers have empty bodies, so these commands change
        /// no view-model state. LoadDraftData sets SelectedCountryOfStudy and SelectedLanguage
        /// directly when it restores a draft.
        /// </summary>
        public ICommand SelectedCountryOfStudyChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
            SelectedCountryOfStudyChanged, null,
    exMessage => { CallApi.Hide(); }
    );

        public ICommand SelectedLanguageChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
            SelectedLanguageChanged, null,
    exMessage => { CallApi.Hide(); }
    );

        public ICommand SelectedCurriculumChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
            SelectedCurriculumChanged, null,
    exMessage => { CallApi.Hide(); }
    );

        /// <summary>
        /// Uses a plain Command instead of BaseCommandHandler, so it has no can-execute check and
        /// no exception hook.
        /// </summary>
        public ICommand CloseServiceCommand => new Command(() => CloseServiceMethod());

        #endregion

        #region Properties

        /// <summary>
        /// Nationalities and CountriesOfStudy are replaced with new sorted instances in
        /// LoadLookups. Going through SetProperty raises the change, so bound lists pick up the new
        /// collection.
        /// </summary>
        private ObservableCollection<LookupsUiModel> nationalities = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Nationalities
        {
            get => nationalities;
            set => SetProperty(ref nationalities, value);
        }

        private ObservableCollection<LookupsUiModel> mobileCodes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodes
        {
            get => mobileCodes;
            set => SetProperty(ref mobileCodes, value);
        }

        /// <summary>
        /// Holds two items built in GetServiceDetails, id 1 then id 2. ChangeSelectedRequestType
        /// relies on that order by indexing 0 and 1.
        /// </summary>
        private ObservableCollection<LookupsUiModel> requestTypes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> RequestTypes
        {
            get => requestTypes;
            set => SetProperty(ref requestTypes, value);
        }

        private ObservableCollection<LookupsUiModel> curriculums = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Curriculums
        {
            get => curriculums;
            set => SetProperty(ref curriculums, value);
        }

        /// <summary>
        /// Language ids are cast to EquivalencyLanguageEnum in LoadAttachmentDrafts, so they decide
        /// which attachment configuration is used.
        /// </summary>
        private ObservableCollection<LookupsUiModel> languages = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Languages
        {
            get => languages;
            set => SetProperty(ref languages, value);
        }

        private ObservableCollection<LookupsUiModel> countriesOfStudy = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> CountriesOfStudy
        {
            get => countriesOfStudy;
            set => SetProperty(ref countriesOfStudy, value);
        }

        /// <summary>
        /// Step-one fields are filled from the user profile for request type 1, cleared for the
        /// other type, and overwritten when a draft is restored.
        /// </summary>
        private string certificateHolderName;
        public string CertificateHolderName
        {
            get => certificateHolderName;
            set => SetProperty(ref certificateHolderName, value);
        }

        /// <summary>
        /// Dashes are removed when this is filled from the profile or a draft. ValidateStepOne
        /// accepts it empty or at exactly 15 characters.
        /// </summary>
        private string emirateID;
        public string EmirateID
        {
            get => emirateID;
            set => SetProperty(ref emirateID, value);
        }

        private string passportNumber;
        public string PassportNumber
        {
            get => passportNumber;
            set => SetProperty(ref passportNumber, value);
        }

        private string email;
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        /// <summary>
        /// Holds the number without its code. UpdateMobileNumberWithCode strips a leading code and
        /// selects it in SelectedMobileCode.
        /// </summary>
        private string mobileNumber;
        public string MobileNumber
        {
            get => mobileNumber;
            set => SetProperty(ref mobileNumber, value);
        }

        private LookupsUiModel selectedMobileCode;
        public LookupsUiModel SelectedMobileCode
        {
            get => selectedMobileCode;
            set => SetProperty(ref selectedMobileCode, value);
        }

        private string phoneNumber;
        public string PhoneNumber
        {
            get => phoneNumber;
            set => SetProperty(ref phoneNumber, value);
        }

        /// <summary>
        /// PhoneCode and PhoneNumber are optional but must be given together.
        /// </summary>
        private string phoneCode;
        public string PhoneCode
        {
            get => phoneCode;
            set => SetProperty(ref phoneCode, value);
        }

        private LookupsUiModel selectedNationality;
        public LookupsUiModel SelectedNationality
        {
            get => selectedNationality;
            set => SetProperty(ref selectedNationality, value);
        }

        private LookupsUiModel selectedCurriculum;
        public LookupsUiModel SelectedCurriculum
        {
            get => selectedCurriculum;
            set => SetProperty(ref selectedCurriculum, value);
        }

        private LookupsUiModel selectedLanguage;
        public LookupsUiModel SelectedLanguage
        {
            get => selectedLanguage;
            set => SetProperty(ref selectedLanguage, value);
        }

        private LookupsUiModel selectedRequestType;
        public LookupsUiModel SelectedRequestType
        {
            get => selectedRequestType;
            set => SetProperty(ref selectedRequestType, value);
        }

        private LookupsUiModel selectedCountryOfStudy;
        public LookupsUiModel SelectedCountryOfStudy
        {
            get => selectedCountryOfStudy;
            set => SetProperty(ref selectedCountryOfStudy, value);
        }

        private string certificateTitle;
        public string CertificateTitle
        {
            get => certificateTitle;
            set => SetProperty(ref certificateTitle, value);
        }

        /// <summary>
        /// Years stay as strings for binding and are parsed only in ValidateStepTwo. Both models
        /// send them as entered.
        /// </summary>
        private string yearOfStudyFromKG;
        public string YearOfStudyFromKG
        {
            get => yearOfStudyFromKG;
            set => SetProperty(ref yearOfStudyFromKG, value);
        }

        private string yearOfStudyEndGrade;
        public string YearOfStudyEndGrade
        {
            get => yearOfStudyEndGrade;
            set => SetProperty(ref yearOfStudyEndGrade, value);
        }

        /// <summary>
        /// Shown and required only when the selected curriculum has id "4". Choosing any other
        /// curriculum clears it.
        /// </summary>
        private string otherCurriculum;
        public string OtherCurriculum
        {
            get => otherCurriculum;
            set => SetProperty(ref otherCurriculum, value);
        }

        private bool showOtherCurriculum;
        public bool ShowOtherCurriculum
        {
            get => showOtherCurriculum;
            set => SetProperty(ref showOtherCurriculum, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Init's can-execute is true only while the lookups or the service details are still null.
        /// A load that stopped at either point can run again, and a completed load is not repeated.
        /// </summary>
        public EquivalencyTransfereOutsideViewModel(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null)
            : base(serviceId, serviceStatus, applicationId, backendRequestId, title)
        {
            Title = title;
            _backendRequestId = backendRequestId;
            Init = new BaseCommandHandler(() => Initlize(serviceId, applicationId, backendRequestId), () => equivalencyLookups == null || ServiceDetails == null, ex => { CallApi.Hide(); });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Keeps a single mobile code marked IsSelected. A null item is ignored, so the current
        /// selection stays.
        /// </summary>
        private void SelectedMobileCodeChanged(LookupsUiModel mobileCode)
        {
            if (mobileCode == null)
                return;
            MobileCodes.ForEach(x => x.IsSelected = false);
            mobileCode.IsSelected = true;

            SelectedMobileCode = mobileCode;
        }

        private void SelectedNationlityChanged(LookupsUiModel nationality)
        {
            // Null and the item with id "0" are ignored, which leaves the previous nationality in
            // place.
            if (nationality == null || nationality.id == "0")
                return;
            CallApi.Show();

            Nationalities.ForEach(x => x.IsSelected = false);
            nationality.IsSelected = true;

            SelectedNationality = nationality;
            CallApi.Hide();
        }

        /// <summary>
        /// Switches between the two request types. For id "1", the first item is marked and the
        /// applicant fields are refilled from the stored user profile. For any other id, the second
        /// item is marked, and the applicant fields, nationality marks, nationality and mobile code
        /// are cleared for manual entry.
        /// </summary>
        private void ChangeSelectedRequestType(object obj)
        {
            if (obj == null)
                return;
            var data = (LookupsUiModel)obj;

            SelectedRequestType = data;
            // Lookup ids are strings, so the comparison is against "1".
            if (data.id == 1.ToString())
            {
                RequestTypes[0].IsSelected = true;
                RequestTypes[1].IsSelected = false;
                LoadUserProfileData();
                return;
            }

            RequestTypes[0].IsSelected = false;
            RequestTypes[1].IsSelected = true;

            PhoneNumber = PassportNumber = Email = EmirateID = CertificateHolderName = MobileNumber = MobileNumber = string.Empty;
            Nationalities.ForEach(x => x.IsSelected = false);
            SelectedNationality = null;
            SelectedMobileCode = null;
        }

        private void SelectedCountryOfStudyChanged(LookupsUiModel selected)
        {
        }

        private void SelectedLanguageChanged(LookupsUiModel obj)
        {
        }

        /// <summary>
        /// Id "4" reveals the free-text curriculum field, which ValidateStepTwo then requires. Any
        /// other id hides it and clears the text, so the text is not sent in either model.
        /// </summary>
        private void SelectedCurriculumChanged(LookupsUiModel selected)
        {
            if (selected.id == "4")
            {
                ShowOtherCurriculum = true;
                return;
            }
            ShowOtherCurriculum = false;
            OtherCurriculum = string.Empty;
        }

        /// <summary>
        /// Records the status and sets the edit flags. Submitted turns off both attachment editing
        /// and edit mode. Returned enables attachment editing but keeps edit mode off. Other
        /// statuses leave the flags unchanged.
        /// </summary>
        private void CheckApplicationStatus(ServiceStatusEnum serviceStatus)
        {
           _applicationStatus = serviceStatus;
            if (serviceStatus == ServiceStatusEnum.Submitted)
                EnableAttachmentEdit = IsEditMode = false;
            if (serviceStatus == ServiceStatusEnum.Returned)
            {
                EnableAttachmentEdit = true;
                IsEditMode = false;
            }
        }

        /// <summary>
        /// Closes the current step page. With no step key, or when the application is Submitted or
        /// PendingPayment, it pops at once. Otherwise it serializes CreateDraftModel and compares
        /// the result with _lastSavedDraftJson. Equal JSON pops without asking, and different JSON
        /// pops only after the user answers Yes. The || short-circuits, so the prompt appears only
        /// when the JSON differs.
        /// </summary>
        private async Task GoBack(string stepNum)
        {
            if (StringHelper.IsNullOrWhiteSpace(stepNum) || _applicationStatus == ServiceStatusEnum.Submitted || _applicationStatus == ServiceStatusEnum.PendingPayment)
            {
                await App.Current.MainPage.Navigation.PopModalAsync(false);
                return;
            }

            var returnResult = true;

            var saveDraftModel =
                    CreateDraftModel();

            returnResult = CommonUtils.CompareJson(JsonConvert.SerializeObject(saveDraftModel), _lastSavedDraftJson) || await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes,ApplicationResource.No);

            if (returnResult)
                await App.Current.MainPage.Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Leaves the whole service through App.PopToLastModel, on the main thread. Submitted
        /// applications leave without a check. Otherwise the same unsaved-change comparison as
        /// GoBack decides whether to ask first.
        /// </summary>
        private void CloseServiceMethod()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (_applicationStatus == ServiceStatusEnum.Submitted)
                {
                    App.PopToLastModel();
                    return;
                }

                var saveDraftModel =
                    CreateDraftModel();

                if (CommonUtils.CompareJson(JsonConvert.SerializeObject(saveDraftModel), _lastSavedDraftJson))
                    App.PopToLastModel();
                else
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes,ApplicationResource.No))
                        App.PopToLastModel();
                }
            });
        }

        /// <summary>
        /// Creates the server draft on the first save and updates it afterwards, but only after a
        /// request type is chosen. A null obj comes from Continue. The string "PayLater" first
        /// validates attachments and then updates with PendingPayment instead of Draft.
        /// </summary>
        private async Task SaveDraftCommandExecute(object obj)
        {
            CallApi.Show();

            if (!RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }

            ServiceDraftResponse serviceDraftResponse;

            // An empty CRM id means no server draft exists yet. The returned id is copied into
            // _equivalencySubmitModel so later updates address the same application. A null
            // response keeps the previous _serviceDraft.
            if (string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                serviceDraftResponse = await SaveAsDraft(ServiceDetails.ServiceId, _equivalencySubmitModel);
                _serviceDraft = serviceDraftResponse ?? _serviceDraft;

                _equivalencySubmitModel.CrmApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                // Holds the status sent with the update: Draft by default, PendingPayment on the
                // pay-later path.
                var isPayLater = ServiceStatusEnum.Draft;
                if (obj is string s && s.Equals("PayLater"))
                {
                    var alowContinue = await ValidateAttachmentsdStep();
                    if (!alowContinue)
                        return;
                    isPayLater = ServiceStatusEnum.PendingPayment;
                }

                serviceDraftResponse = await UpdateDraft(_serviceDraft.CRM_Id, ServiceDetails.ServiceId, _serviceDraft.OrderNumber, _equivalencySubmitModel, isPayLater);
                _serviceDraft = serviceDraftResponse ?? _serviceDraft;
            }

            // The success alert needs a CRM id, so a save that produced no draft stays silent. It
            // also needs a non-null obj, so saves made by Continue do not interrupt navigation.
            if (!string.IsNullOrEmpty(_serviceDraft.CRM_Id) && obj != null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage, ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
            CallApi.Hide();
        }

        /// <summary>
        /// Builds the final payload from the current fields and the stored profile. Unlike
        /// CreateDraftModel, it parses the language and curriculum ids directly, so it expects both
        /// to be selected, as ValidateStepTwo requires. It also has no birth-date fallback and no
        /// documentsConfig.
        /// </summary>
        private GeEquivalencySubmitModel CreateSubmitModel()
        {
            var userProfile = Settings.UserProfile;

            // The fixed en-US culture keeps the month abbreviation in English whatever the device
            // language, giving day, three-letter month and four-digit year.
            var equivalencySubmitModel = new GeEquivalencySubmitModel
            {
                ApplicantFullName = CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = userProfile.Birthday?.Date.ToString("dd-MMM-yyyy", CultureInfo.CreateSpecificCulture("en-US")),
                EidNumber = EmirateID,
                Email = Email,
                GenderId = userProfile.Gender,
                MobileCode = SelectedMobileCode?.id,
                MobileNumber = MobileNumber,
                PassportNumber = PassportNumber,
                PhoneCode = PhoneCode,
                NationalityId = SelectedNationality?.id,
                PhoneNumber = PhoneNumber,
                UserName = userProfile.UserName,
                UnifiedNumber = "",
                ResidencyStatus = "0",
                CertificateDetail = new CertificateDetailModel
                {
                    CertificateLanguage = int.Parse(selectedLanguage?.id),
                    StudyStartYear = YearOfStudyFromKG,
                    GraduationYear = YearOfStudyEndGrade,
                    CurriculumId = int.Parse(SelectedCurriculum?.id),
                    Title = CertificateTitle,
                    StudentNo = "0",
                    StudyCountryId = SelectedCountryOfStudy?.id,
                    EducationalInstituteName = SchoolName,
                    StudyLevelId = 30,
                    InstituteTypeId = "2",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum
                }
            };

            return equivalencySubmitModel;
        }

        /// <summary>
        /// Builds the payload that is saved as a draft and compared for unsaved changes. It
        /// tolerates an incomplete form: a missing language or curriculum becomes 0, a missing
        /// birthday uses a fixed fallback string, and the current _documentsConfig is included.
        /// GoBack, CloseServiceMethod and LoadDraftData all serialize this model, so any field
        /// added here changes what counts as an edit.
        /// </summary>
        private GeEquivalencySubmitModel CreateDraftModel()
        {
            var userProfile = Settings.UserProfile;

            var birthDate = userProfile.Birthday?.Date.ToString("dd-MMM-yyyy", CultureInfo.CreateSpecificCulture("en-US")) ?? "01-Jan-1990";

            var equivalencySubmitModel = new GeEquivalencySubmitModel
            {
                ApplicantFullName = CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = birthDate,
                EidNumber = EmirateID,
                Email = Email,
                GenderId = userProfile.Gender,
                MobileCode = SelectedMobileCode?.id,
                MobileNumber = MobileNumber,
                PassportNumber = PassportNumber,
                PhoneCode = PhoneCode,
                NationalityId = SelectedNationality?.id,
                PhoneNumber = PhoneNumber,
                UserName = userProfile.UserName,
                UnifiedNumber = "",
                ResidencyStatus = "0",
                CertificateDetail = new CertificateDetailModel
                {
                    CertificateLanguage = SelectedLanguage == null ? 0 : int.Parse(SelectedLanguage.id),
                    StudyStartYear = YearOfStudyFromKG,
                    GraduationYear = YearOfStudyEndGrade,
                    CurriculumId = SelectedCurriculum == null ? 0 : int.Parse(SelectedCurriculum.id),
                    Title = CertificateTitle,
                    StudentNo = "0",
                    StudyCountryId = SelectedCountryOfStudy?.id,
                    EducationalInstituteName = SchoolName,
                    StudyLevelId = 30,
                    InstituteTypeId = "2",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum
                },
                documentsConfig = _documentsConfig
            };

            return equivalencySubmitModel;
        }

        /// <summary>
        /// Rebuilds the passed model with CreateDraftModel and posts it as a new draft. It then
        /// stores the baseline JSON with the returned CRM id set. The next CreateDraftModel call
        /// reads the same id from the updated _serviceDraft, so an untouched form then compares
        /// equal.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(string serviceId, GeEquivalencySubmitModel model)
        {
            model = CreateDraftModel();
            var modelString = JsonConvert.SerializeObject(model);

            var serviceDraft = await ServiceCatalogController.SaveDraft(serviceId, modelString, 1);

            model.CrmApplicationId = serviceDraft?.CRM_Id;
            _lastSavedDraftJson = JsonConvert.SerializeObject(model);
            return serviceDraft;
        }

        /// <summary>
        /// The payload is rebuilt from the current fields rather than taken from model. The
        /// baseline is stored before the request, and the status enum is sent as its integer value.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft(string crmId, string serviceId, string orderNumber, GeEquivalencySubmitModel model, ServiceStatusEnum status)
        {
            var modelString = JsonConvert.SerializeObject(CreateDraftModel());
            _lastSavedDraftJson = modelString;
            return await ServiceCatalogController.UpdateDraft(crmId, serviceId, orderNumber, modelString, (int)status);
        }

        /// <summary>
        /// Moves between steps without validating or saving, using the same keys as Continue. Step
        /// three closes the service instead of opening a page, and a null key does nothing.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            if (obj == null)
                return;

            switch ((string)obj)
            {
                case "step1":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep2(this));
                    break;

                case "step2":
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep3(this));
                    break;

                case "step3":
                    // PopToLastModel runs on the main thread, and any exception it throws is
                    // reported instead of shown to the user.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            App.PopToLastModel();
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
        /// Resubmits an application. Attachments, accepted terms and returned documents must each
        /// pass, in that order, and the first failure stops it. The finally block hides the loading
        /// indicator on every exit, including those early returns.
        /// </summary>
        private async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                CallApi.Show();

                var alowContinue = await ValidateAttachmentsdStep();

                if (!alowContinue)
                    return;

                var acceptedTerms = await CheckAcceptedTerms();

                if (!acceptedTerms)
                    return;

                var returnedDocument = await ValidateReturnedDocument();

                if (!returnedDocument)
                    return;

                var model = CreateSubmitModel();

                // Links the update to the existing backend request; the value comes from the
                // constructor or from Initlize.
                model.BackendRequestId = _backendRequestId;
                var response = await EquivalencyGEController.UpdateEquivalencyGE(model);

                // An empty or missing applicationId in the response counts as failure.
                if (string.IsNullOrEmpty(response?.applicationId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }

                // StepNumber was set in LoadDraftData from whether the application is paid.
                await App.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(model.CrmApplicationId, StepNumber));
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Handles the forward button for each step. After the request-type check, the current
        /// fields are saved as a draft before the step is validated, so invalid input is still
        /// stored on the server. Step one pushes step two once valid. Step two loads attachment
        /// drafts before pushing step three. Step three checks attachments and terms, then submits
        /// CreateSubmitModel.
        /// </summary>
        private async Task Continue(object obj)
        {
            CallApi.Show();

            if (obj == null || !RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }

            var key = (string)obj;

            // This save also gives a new application its CRM id, which step two needs to load
            // attachment drafts.
            await SaveDraftCommandExecute(null);
            switch (key)
            {
                case "step1":
                    var validateStepOne = await ValidateStepOne();
                    if (validateStepOne)
                    {
                        await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep2(this));
                    }

                    break;

                case "step2":
                    var validateStepTwo = await ValidateStepTwo();
                    if (!validateStepTwo)
                        return;

                    // The attachment configuration depends on the language chosen in this step, so
                    // it loads only after ValidateStepTwo passes.
                    await GetAttachmentConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id);
                    await App.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep3(this));
                    break;

                case "step3":

                    var alowContinue = await ValidateAttachmentsdStep();
                    if (!alowContinue)
                        return;

                    var acceptedTerms = await CheckAcceptedTerms();
                    if (!acceptedTerms)
                        return;

                    await SubmitInitialVerification(CreateSubmitModel());
                    break;
            }

            CallApi.Hide();
        }

        /// <summary>
        /// serviceId is not used; LoadAttachmentDrafts reads ServiceDetails.ServiceId and
        /// _serviceDraft itself.
        /// </summary>
        private async Task GetAttachmentConfig(string serviceId, string crmApplicationId)
        {
            await LoadAttachmentDrafts(crmApplicationId);
        }

        /// <summary>
        /// Continues after a payment result, with all work on the main thread. A failed payment
        /// shows an error. A successful one submits the application, and when the result tuple's
        /// first item is true it opens HappinessMeterView with the second item and the draft's CRM
        /// id. Exceptions are reported and shown as a server error, and the indicator is hidden in
        /// every case.
        /// </summary>
        private void PaymentCallBack(bool isSuccess)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
                   {
                       try
                       {
                           if (!isSuccess)
                           {
                               await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                               return;
                           }

                           CallApi.Show();
                           var submirResponse = await SubmitApplication(CreateSubmitModel());

                           if (submirResponse.Item1)
                           {
                               await App.Current.MainPage.Navigation.PushModalAsync(new Views.HappinessMeterView(8531.ToString(), submirResponse.Item2, false, false, _serviceDraft.CRM_Id, 4));
                           }
                           else
                           {
                               await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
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
        /// Checks step one in a fixed order and stops at the first failure with its own alert. The
        /// order is: holder name, a marked nationality, an optional 15-character ID, a passport of
        /// at least 5 characters, a valid email, mobile code, mobile number, then phone code and
        /// number together. For example, "1234" as passport fails, while "12345" passes.
        /// </summary>
        private async Task<bool> ValidateStepOne()
        {
            if (string.IsNullOrEmpty(CertificateHolderName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.CertificateHolderName, ApplicationResource.OK);
                return false;
            }

            // Reads the IsSelected marks rather than SelectedNationality, so the marks must stay
            // in step with the selected item, as SelectedNationlityChanged keeps them.
            if (!Nationalities.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseSelect + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                return false;
            }

            if (!string.IsNullOrEmpty(EmirateID) && EmirateID.Length != 15)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.EmiratesIdNumberValidationMessage, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(PassportNumber) || PassportNumber.Length < 5)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PassportNumberValidationMessage, ApplicationResource.OK);
                return false;
            }

            if (!ValidationUtils.isEmail(Email))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.EmailValidationMessage, ApplicationResource.OK);
                return false;
            }

            if (SelectedMobileCode == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.MobileCode, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.MobileNumber, ApplicationResource.OK);
                return false;
            }

            if (!string.IsNullOrEmpty(PhoneNumber) && string.IsNullOrEmpty(PhoneCode))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.PhoneCode, ApplicationResource.OK);
                return false;
            }

            if (!string.IsNullOrEmpty(PhoneCode) && string.IsNullOrEmpty(PhoneNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.PhoneNumber, ApplicationResource.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks step two in order and stops at the first failure. Language and curriculum each
        /// need both a selected item and a marked list entry. Years must parse as integers from
        /// 1900 up to the current year, and the start year must come strictly before the graduation
        /// year.
        /// </summary>
        private async Task<bool> ValidateStepTwo()
        {
            if (SelectedCountryOfStudy == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseSelect + " " + ApplicationResource.CountryofStudy, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(SchoolName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.SchoolName, ApplicationResource.OK);
                return false;
            }

            if (SelectedLanguage == null || !Languages.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.CertificateIssuanceLanguageValidationMessage, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(CertificateTitle))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.CertificateTitleValidationMessage, ApplicationResource.OK);
                return false;
            }

            if (SelectedCurriculum == null || !Curriculums.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.CurriculumValidationMessage, ApplicationResource.OK);
                return false;
            }

            if (SelectedCurriculum.id == "4" && string.IsNullOrEmpty(OtherCurriculum))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.Curriculum, ApplicationResource.OK);
                return false;
            }

            if (string.IsNullOrEmpty(YearOfStudyFromKG))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.YearOfStartStudy, ApplicationResource.OK);
                return false;
            }

            // The upper bound comes from the device clock. A year above it or below 1900 fails
            // here, before the start and end years are compared.
            int year = DateTime.Now.Year;
            if ((!int.TryParse(YearOfStudyFromKG, out int yearOfStudyFromKG) || (yearOfStudyFromKG > year || yearOfStudyFromKG < 1900)))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyFromKGValidationMessage, ApplicationResource.OK);
                return false;
            }


            if (string.IsNullOrEmpty(YearOfStudyEndGrade))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.YearOfEndStudy, ApplicationResource.OK);
                return false;
            }

            if ((!int.TryParse(YearOfStudyEndGrade, out int yearOfStudyEndGrade) || (yearOfStudyEndGrade > year || yearOfStudyEndGrade < 1900)))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyEndGradeValidationMessage, ApplicationResource.OK);
                return false;
            }

            // Both values already parsed above, so these int.Parse calls cannot throw. Equal text
            // or a later start year fails.
            if (YearOfStudyFromKG.Equals(YearOfStudyEndGrade) || int.Parse(YearOfStudyFromKG) > int.Parse(YearOfStudyEndGrade))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyStartCanNotBeGraterThanGraduationYear, ApplicationResource.OK);
                return false;

            }
            return true;
        }

        /// <summary>
        /// Loads in a fixed order. Lookups come first, because profile prefill and draft restore
        /// search those lists. Service details come next, building request types and languages and
        /// selecting type 1. For an existing application, the draft fields and attachments follow.
        /// A Returned or PendingPayment application opens straight at step three by pushing steps
        /// two and three without animation.
        /// </summary>
        public async Task Initlize(string serviceId, string applicationId = null, string backendRequestId = null)
        {
            CallApi.Show();
            // get Lookups 
            await LoadLookups();

            // get service details
            await GetServiceDetails(serviceId);

            if (!string.IsNullOrEmpty(applicationId))
            {
                await LoadDraftData(applicationId);
                await LoadAttachmentDrafts(applicationId);
                if (_applicationStatus == ServiceStatusEnum.Returned || _applicationStatus == ServiceStatusEnum.PendingPayment)
                {
                    _backendRequestId = backendRequestId;
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep2(this), false);
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereOutsideStep3(this), false);
                }
            }

            CallApi.Hide();
        }

        /// <summary>
        /// Stops with an error when the service has no document configurations, leaving
        /// ServiceDetails unset so Init remains executable. On success it resets Attachments,
        /// builds the fixed request-type and language lists, and selects the first request type,
        /// which refills the applicant fields.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            var serviceDetail = await ServiceCatalogController.GetServiceDetails(serviceId);

            if (serviceDetail == null || serviceDetail.DocumentServiceConfigurations == null || !serviceDetail.DocumentServiceConfigurations.Any())
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            ServiceDetails = serviceDetail;
            Attachments = new System.Collections.ObjectModel.ObservableCollection<DocumentUIModel>();
            RequestTypes = new ObservableCollection<LookupsUiModel>
            {
                new LookupsUiModel {id = 1.ToString(), Name = ApplicationResource.Self },
                new LookupsUiModel {id = 2.ToString(), Name = ApplicationResource.ChlidSibling },
            };

            // Ids here are not in display order: the Arabic entry has id 2 and English id 1. They
            // are matched against a draft's CertificateLanguage and cast to
            // EquivalencyLanguageEnum.
            Languages = new ObservableCollection<LookupsUiModel>
            {
                new LookupsUiModel {id = 2.ToString(), Name = ApplicationResource.Arabic},
                new LookupsUiModel {id = 1.ToString(), Name = ApplicationResource.English},
                new LookupsUiModel {id = 3.ToString(), Name = ApplicationResource.Other},
            };

            ChangeSelectedRequestType(RequestTypes[0]);
        }

        /// <summary>
        /// Fetches the equivalency lookups and the country lists; a null lookup set or country list
        /// shows an error and builds nothing. Nationalities come from one country result and
        /// countries of study from the other. Names are Arabic or English by the saved language,
        /// then sorted into new collections. Profile prefill runs last because it searches
        /// MobileCodes and Nationalities.
        /// </summary>
        private async Task LoadLookups()
        {
            equivalencyLookups = await EquivalencyGEController.GetLookups();
            var allcountries = await ConfigurationController.GetCountriesForEquivalency();
            var arabicCountriess = await ConfigurationController.GetCountriesForEquivalency();

            if (equivalencyLookups == null || allcountries == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            if (allcountries.Any())
            {
                Nationalities = new ObservableCollection<LookupsUiModel>();
                CountriesOfStudy = new ObservableCollection<LookupsUiModel>();
                arabicCountriess.ForEach(x =>
                {
                    Nationalities.Add(new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn, IsArabicCountry = x.IsArabic });
                });
                allcountries.ForEach(x =>
                {
                    CountriesOfStudy.Add(new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn, IsArabicCountry = x.IsArabic });
                });

                Nationalities = new ObservableCollection<LookupsUiModel>(Nationalities.OrderBy(x => x.Name));
                CountriesOfStudy = new ObservableCollection<LookupsUiModel>(CountriesOfStudy.OrderBy(x => x.Name));
            }

            // Mobile codes and curricula are sorted by name, so list positions carry no meaning
            // and items are found by id.
            MobileCodes = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(equivalencyLookups.MobileCodes).OrderBy(x => x.Name));
            Curriculums = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(equivalencyLookups.SecondaryCurriculums).OrderBy(x => x.Name));
            LoadUserProfileData();
        }

        /// <summary>
        /// Copies the stored profile into the step-one fields. Dashes are removed from the ID and
        /// the mobile number is split from its code. The nationality is selected only when its id
        /// exists in Nationalities.
        /// </summary>
        private void LoadUserProfileData()
        {
            var userProfile = Settings.UserProfile;

            CertificateHolderName = userProfile.FullName;
            EmirateID = userProfile.EmiratesIdNumber?.Replace("-", string.Empty);
            PassportNumber = userProfile.PassportNumber;
            Email = userProfile.Email;
            MobileNumber = UpdateMobileNumberWithCode(userProfile.MobileNumber);
            UpadateNationalityWithProfile(userProfile.NationalityId);
        }

        /// <summary>
        /// Restores a saved draft into the form. An empty DraftJson leaves the prefilled form, and
        /// JSON that deserializes to null shows an error. It rebuilds _serviceDraft, sets
        /// StepNumber to 4 when paid and 5 otherwise, and matches each saved id against the loaded
        /// lists, skipping ids not found. The last step stores CreateDraftModel as the baseline, so
        /// a freshly restored form counts as unchanged.
        /// </summary>
        private async Task LoadDraftData(string applicationId)
        {
            var applicationDraft = await ServiceCatalogController.GetDraft(applicationId);

            if (string.IsNullOrEmpty(applicationDraft.DraftJson))
                return;

            var serviceDraftModel = JsonConvert.DeserializeObject<GeEquivalencySubmitModel>(applicationDraft.DraftJson);

            if (serviceDraftModel == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            _serviceDraft = new ServiceDraftResponse() { CRM_Id = applicationId, OrderNumber = applicationDraft.OrderNumber, ApplicationPaid = applicationDraft.ApplicationPaid, BackendRequestId = applicationDraft.BackendRequestId, Status = applicationDraft.Status, SubmitDate = applicationDraft.SubmitDate, DraftJson = applicationDraft.DraftJson, Service = applicationDraft.Service };
            StepNumber = _serviceDraft.ApplicationPaid ? 4 : 5;
            _equivalencySubmitModel.CrmApplicationId = applicationId;

            CertificateHolderName = serviceDraftModel.ApplicantFullName;
            EmirateID = serviceDraftModel.EidNumber?.Replace("-", string.Empty);
            PassportNumber = serviceDraftModel.PassportNumber;
            Email = serviceDraftModel.Email;

            PhoneCode = serviceDraftModel.PhoneCode;
            PhoneNumber = serviceDraftModel.PhoneNumber;

            if (!string.IsNullOrEmpty(serviceDraftModel.ApplySelf))
            {
                var selectedRequestType = RequestTypes.FirstOrDefault(x => x.id == serviceDraftModel.ApplySelf);

                if (selectedRequestType != null)
                {
                    selectedRequestType.IsSelected = true;
                    SelectedRequestType = selectedRequestType;
                }
            }

            if (!string.IsNullOrEmpty(serviceDraftModel.NationalityId))
            {
                var nationality = Nationalities.FirstOrDefault(x => x.id == serviceDraftModel.NationalityId);
                if (nationality != null)
                {
                    nationality.IsSelected = true;
                    SelectedNationality = nationality;
                }
            }

            // The code is first inferred from the number's prefix. It is then replaced by the
            // draft's saved MobileCode when that id exists; otherwise the inferred code stays.
            // SelectedMobileCodeChanged then marks it in the list.
            MobileNumber = UpdateMobileNumberWithCode(serviceDraftModel.MobileNumber);
            SelectedMobileCode = MobileCodes.FirstOrDefault(x => x.id == serviceDraftModel.MobileCode?.ToString()) ?? SelectedMobileCode;
            if (SelectedMobileCode != null)
            {
                SelectedMobileCodeChanged(SelectedMobileCode);
            }

            // Without certificate details, nothing further is restored.
            if (serviceDraftModel.CertificateDetail == null)
            {
                return;
            }

            YearOfStudyFromKG = serviceDraftModel.CertificateDetail.StudyStartYear;
            YearOfStudyEndGrade = serviceDraftModel.CertificateDetail.GraduationYear;
            CertificateTitle = serviceDraftModel.CertificateDetail.Title;

            SchoolName = serviceDraftModel.CertificateDetail.EducationalInstituteName;
            OtherCurriculum = serviceDraftModel.CertificateDetail.Curriculum;

            // CreateDraftModel writes 0 for no selection, so 0 is skipped here and for
            // CurriculumId below.
            if (serviceDraftModel.CertificateDetail.CertificateLanguage != 0)
            {
                var selectedLanguage = Languages.FirstOrDefault(x => x.id == serviceDraftModel.CertificateDetail.CertificateLanguage.ToString());

                if (selectedLanguage != null)
                {
                    selectedLanguage.IsSelected = true;
                    SelectedLanguage = selectedLanguage;
                }
            }

            if (!string.IsNullOrEmpty(serviceDraftModel.CertificateDetail.StudyCountryId))
            {
                var countryOfStudy = CountriesOfStudy.FirstOrDefault(x => x.id == serviceDraftModel.CertificateDetail.StudyCountryId);

                if (countryOfStudy != null)
                {
                    SelectedCountryOfStudy = countryOfStudy;
                    countryOfStudy.IsSelected = true;
                    SelectedCountryOfStudyChanged(SelectedCountryOfStudy);
                }
            }
            if (serviceDraftModel.CertificateDetail.CurriculumId != 0)
            {

                var curriculum = Curriculums.FirstOrDefault(x => x.id == serviceDraftModel.CertificateDetail.CurriculumId.ToString());

                if (curriculum != null)
                {
                    SelectedCurriculum = curriculum;
                    curriculum.IsSelected = true;
                    // Shows the free-text field again for id "4". For any other id, it clears the
                    // OtherCurriculum restored above.
                    SelectedCurriculumChanged(SelectedCurriculum);
                }
            }

            _lastSavedDraftJson = JsonConvert.SerializeObject(CreateDraftModel());
        }

        /// <summary>
        /// Needs a selected language, because the attachment configuration comes from casting its
        /// id to EquivalencyLanguageEnum; with none, nothing loads. The configuration is kept in
        /// _documentsConfig so drafts carry it. The CRM id comes from _serviceDraft rather than the
        /// parameter. Returned applications load returned documents and others load saved ones.
        /// Attachments is replaced only when at least one configured attachment comes back.
        /// </summary>
        private async Task LoadAttachmentDrafts(string applicationId)
        {
            if (SelectedLanguage == null)
                return;

            var config =
            EquGEAttachmentConfigConstants.EquTransfereOutsideConfig((EquivalencyLanguageEnum)int.Parse(SelectedLanguage.id));
            _documentsConfig = config;
            var serviceconfig = await ServiceCatalogController.GetAttachmentsConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id, config, true);

            if (serviceconfig != null && serviceconfig.Any())
            {
                ObservableCollection<DocumentUIModel> DraftedDocuments;

                if (_applicationStatus == ServiceStatusEnum.Returned)
                    DraftedDocuments = new ObservableCollection<DocumentUIModel>(await DocumentController.GetReturnedDocuments(_serviceDraft.CRM_Id, serviceconfig));
                else
                    DraftedDocuments = new ObservableCollection<DocumentUIModel>(await DocumentController.GetDocuments(_serviceDraft.CRM_Id, serviceconfig, true));

                Attachments = DraftedDocuments;
            }
        }

        /// <summary>
        /// Splits a leading mobile code off a stored number. Numbers that are null, empty or
        /// shorter than 7 characters come back unchanged. Each code is tried by Name, then by id,
        /// and every match overwrites the last, so the last matching code in the sorted list
        /// decides both the result and SelectedMobileCode. Example: with a code of id "12",
        /// "12345678" becomes "345678". Any exception returns the original number.
        /// </summary>
        private string UpdateMobileNumberWithCode(string mobileNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(mobileNumber) || mobileNumber.Length < 7)
                    return mobileNumber;
                string extractCode = mobileNumber;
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
        /// Changes nothing when the id is empty or not in Nationalities, so the existing marks and
        /// SelectedNationality stay.
        /// </summary>
        private void UpadateNationalityWithProfile(string nationalityId)
        {
            if (string.IsNullOrEmpty(nationalityId))
                return;

            var nationality = Nationalities.FirstOrDefault(x => x.id == nationalityId);
            if(nationality!=null)
            {
                Nationalities.ForEach(x => x.IsSelected = false);
                nationality.IsSelected = true;
                SelectedNationality = nationality;
            }
        }
        #endregion
    }
}
