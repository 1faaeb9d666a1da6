/*
 * Drives a three-step modal form that collects an applicant's identity and contact details, the
 * details of a certificate studied abroad, and its attachments, then saves it as a server draft
 * and submits or resubmits it. Initlize loads lookups, then service details (which prefill the
 * applicant from the user profile), then any existing draft and its attachment list; the order
 * matters because each stage reads collections filled by the one before. The same view model
 * instance is handed to every step page, so all steps share its fields, the draft response in
 * _serviceDraft and the JSON snapshot in _lastSavedDraftJson. Continue saves, validates the
 * current step and advances, while GoBack and CloseServiceMethod compare a fresh draft
 * serialization with that snapshot to decide whether to warn about unsaved changes.
 */
using Flurl;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services.ConfirmationPage;
using JaldeZo.Views.Services.GE_Service.GEOutsideCountry;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static JaldeZo.Helpers.Settings;
namespace JaldeZo.ViewModels.Equivalency
{
    public class GEStudyCertificateOutsideViewModel : EquivalencyGE_BaseViewModel
    {
        /// <summary>
        /// Each command property is expression-bodied, so every read builds a new handler instance.
        /// The parameter is a step name; an empty one makes GoBack pop without checking for unsaved
        /// edits. On error only the loading indicator is hidden.
        /// </summary>
        public ICommand BackCommand =>
            new BaseCommandHandler<string>(
                async (obj) =>
                {
                    await GoBack(obj);
                },
                error: error => CallApi.Hide()
            );

        /// <summary>
        /// Runs Continue with the step key ("step1", "step2" or "step3"), which saves, validates
        /// and advances. The can-execute delegate returns CommonUtils.IsNavigating as it stands.
        /// </summary>
        public DelegateCommand<object> ContinueCommand =>
            new BaseCommandHandler<object>(
                obj =>
                {
                    return Continue(obj);
                },
                () => CommonUtils.IsNavigating,
                error: error => CallApi.Hide()
            );

        /// <summary>
        /// Unlike ContinueCommand, this moves between steps with no saving and no validation, so it
        /// suits read-only review of an existing application.
        /// </summary>
        public DelegateCommand<object> ViewNextCommand =>
            new BaseCommandHandler<object>(
                obj =>
                {
                    return ViewNextCommandExecute(obj);
                },
                () => CommonUtils.IsNavigating,
                error: error => CallApi.Hide()
            );

        /// <summary>
        /// Resubmission path for an existing application; it sends an update carrying
        /// _backendRequestId instead of a new submission.
        /// </summary>
        public DelegateCommand<object> ResubmitCommand =>
            new BaseCommandHandler<object>(
                obj =>
                {
                    return ResubmitCommandExecute(obj);
                },
                () => CommonUtils.IsNavigating,
                error: error => CallApi.Hide()
            );

        /// <summary>
        /// The parameter matters: "PayLater" saves with PendingPayment status once a draft exists,
        /// and any non-null value makes a success alert appear after saving.
        /// </summary>
        public ICommand SaveDraftCommand =>
            new BaseCommandHandler<object>(
                async (obj) =>
                {
                    await SaveDraftCommandExecute(obj);
                },
                () => CommonUtils.IsNavigating,
                error: error => CallApi.Hide()
            );

        /// <summary>
        /// Bound to the request-type picker; the chosen item decides whether applicant fields are
        /// filled from the profile or cleared.
        /// </summary>
        public DelegateCommand<object> ChangeSelectRequestTypeCommand =>
            new BaseCommandHandler<object>(
                 obj => ChangeSelectedRequestType(obj),
                 error: error => CallApi.Hide()
                );

        /// <summary>
        /// Each picker command forwards the tapped LookupsUiModel to a handler that keeps the
        /// IsSelected flags in step with the Selected property.
        /// </summary>
        public ICommand SelectedNationlityChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
                obj => SelectedNationlityChanged(obj),
                error: error => CallApi.Hide()
                );

        public ICommand SelectedMobileCodeChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
                obj => SelectedMobileCodeChanged(obj),
                error: error => CallApi.Hide()
                );

        public ICommand SelectedCountryOfStudyChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
                obj => SelectedCountryOfStudyChanged(obj),
                error: error => CallApi.Hide()
                );

        public ICommand SelectedLanguageChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
                obj => SelectedLanguageChanged(obj),
                error: error => CallApi.Hide()
                );

        public ICommand SelectedCurriculumChangedCommand =>
            new BaseCommandHandler<LookupsUiModel>(
                obj => SelectedCurriculumChanged(obj),
                error: error => CallApi.Hide()
                );

        /// <summary>
        /// Plain Xamarin command with no can-execute check and no error handler, unlike the others
        /// above.
        /// </summary>
        public ICommand CloseServiceCommand => new Command(() => CloseServiceMethod());
        #region Bindable Properties
        /// <summary>
        /// The lookup collections start empty so Any and ForEach calls made before loading finishes
        /// see no items instead of null. LoadLookups and GetServiceDetails replace them wholesale,
        /// and SetProperty raises the change notice for each new instance.
        /// </summary>
        ObservableCollection<LookupsUiModel> nationalities = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Nationalities
        {
            get { return nationalities; }
            set { SetProperty(ref nationalities, value); }
        }

        ObservableCollection<LookupsUiModel> mobileCodes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodes
        {
            get { return mobileCodes; }
            set { SetProperty(ref mobileCodes, value); }
        }

        ObservableCollection<LookupsUiModel> requestTypes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> RequestTypes
        {
            get { return requestTypes; }
            set { SetProperty(ref requestTypes, value); }
        }

        ObservableCollection<LookupsUiModel> curriculums = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Curriculums
        {
            get { return curriculums; }
            set { SetProperty(ref curriculums, value); }
        }

        ObservableCollection<LookupsUiModel> languages = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Languages
        {
            get { return languages; }
            set { SetProperty(ref languages, value); }
        }

        ObservableCollection<LookupsUiModel> countriesOfStudy = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> CountriesOfStudy
        {
            get { return countriesOfStudy; }
            set { SetProperty(ref countriesOfStudy, value); }
        }

        private string certificateHolderName;
        public string CertificateHolderName
        {
            get { return certificateHolderName; }
            set { SetProperty(ref certificateHolderName, value); }
        }

        /// <summary>
        /// Held without dashes, since both the profile and draft loaders strip them;
        /// ValidateStepOne then demands exactly 15 characters when it is not empty.
        /// </summary>
        private string emirateID;
        public string EmirateID
        {
            get { return emirateID; }
            set { SetProperty(ref emirateID, value); }
        }

        private string passportNumber;
        public string PassportNumber
        {
            get { return passportNumber; }
            set { SetProperty(ref passportNumber, value); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        /// <summary>
        /// Holds the local part only; UpdateMobileNumberWithCode strips a matching code prefix and
        /// moves that code into SelectedMobileCode.
        /// </summary>
        private string mobileNumber;
        public string MobileNumber
        {
            get { return mobileNumber; }
            set { SetProperty(ref mobileNumber, value); }
        }

        /// <summary>
        /// Its id is what the submit and draft models send as MobileCode; a null value fails step
        /// one validation.
        /// </summary>
        private LookupsUiModel selectedMobileCode;
        public LookupsUiModel SelectedMobileCode
        {
            get { return selectedMobileCode; }
            set { SetProperty(ref selectedMobileCode, value); }
        }

        private string phoneNumber;
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }

        /// <summary>
        /// Free text that must be filled together with PhoneNumber or left empty with it;
        /// ValidateStepOne rejects either one alone.
        /// </summary>
        private string phoneCode;
        public string PhoneCode
        {
            get { return phoneCode; }
            set { SetProperty(ref phoneCode, value); }
        }

        /// <summary>
        /// Written as NationalityId; CreateSubmitModel reads its id directly, so submission relies
        /// on step one having required a nationality.
        /// </summary>
        private LookupsUiModel selectedNationality;
        public LookupsUiModel SelectedNationality
        {
            get { return selectedNationality; }
            set { SetProperty(ref selectedNationality, value); }
        }

        private LookupsUiModel selectedCurriculum;
        public LookupsUiModel SelectedCurriculum
        {
            get { return selectedCurriculum; }
            set { SetProperty(ref selectedCurriculum, value); }
        }

        private LookupsUiModel selectedLanguage;
        public LookupsUiModel SelectedLanguage
        {
            get { return selectedLanguage; }
            set { SetProperty(ref selectedLanguage, value); }
        }

        /// <summary>
        /// Its id goes out as ApplySelf. GetServiceDetails builds the two choices with ids "1"
        /// (Self) and "2", and id "1" is what triggers profile prefill.
        /// </summary>
        private LookupsUiModel selectedRequestType;
        public LookupsUiModel SelectedRequestType
        {
            get { return selectedRequestType; }
            set { SetProperty(ref selectedRequestType, value); }
        }

        /// <summary>
        /// Together with SelectedLanguage this decides which attachment configuration
        /// LoadAttachmentDrafts fetches, through the item's IsArabicCountry flag.
        /// </summary>
        private LookupsUiModel selectedCountryOfStudy;
        public LookupsUiModel SelectedCountryOfStudy
        {
            get { return selectedCountryOfStudy; }
            set { SetProperty(ref selectedCountryOfStudy, value); }
        }

        private string certificateTitle;
        public string CertificateTitle
        {
            get { return certificateTitle; }
            set { SetProperty(ref certificateTitle, value); }
        }

        /// <summary>
        /// Both year fields are strings bound to text entries; ValidateStepTwo parses them and
        /// keeps them between 1900 and the current year, with start strictly before end.
        /// </summary>
        private string yearOfStudyFromKG;
        public string YearOfStudyFromKG
        {
            get { return yearOfStudyFromKG; }
            set { SetProperty(ref yearOfStudyFromKG, value); }
        }

        private string yearOfStudyEndGrade;
        public string YearOfStudyEndGrade
        {
            get { return yearOfStudyEndGrade; }
            set { SetProperty(ref yearOfStudyEndGrade, value); }
        }

        /// <summary>
        /// Only meaningful when the curriculum id is "4"; SelectedCurriculumChanged empties it for
        /// any other choice so a stale value is not sent.
        /// </summary>
        private string otherCurriculum;
        public string OtherCurriculum
        {
            get { return otherCurriculum; }
            set { SetProperty(ref otherCurriculum, value); }
        }

        /// <summary>
        /// Drives the visibility of the free-text curriculum entry and is set only by
        /// SelectedCurriculumChanged.
        /// </summary>
        private bool showOtherCurriculum;
        public bool ShowOtherCurriculum
        {
            get { return showOtherCurriculum; }
            set { SetProperty(ref showOtherCurriculum, value); }
        }

        /// <summary>
        /// The base class receives the same arguments; the backend request id is kept here as well
        /// because ResubmitCommandExecute sends it with the update.
        /// </summary>
        public GEStudyCertificateOutsideViewModel(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null)
            : base(serviceId, serviceStatus, applicationId, backendRequestId, title)
        {
            Title = title;
            _backendRequestId = backendRequestId;
            // Init may run only while equivalencyLookups or ServiceDetails is still null, so after
            // both load it becomes inert, while a failed load leaves it able to retry.
            this.Init = new BaseCommandHandler(
                async () =>
                {
                    await Initlize(serviceId, applicationId, backendRequestId);
                },
                () =>
                {
                    return equivalencyLookups == null || ServiceDetails == null;
                },
                error: error => CallApi.Hide()
                );
        }

        /// <summary>
        /// Keeps single selection in MobileCodes by clearing every flag before setting the chosen
        /// one; a null argument changes nothing.
        /// </summary>
        private void SelectedMobileCodeChanged(LookupsUiModel mobileCode)
        {
            if (mobileCode == null)
            {
                return;
            }
            MobileCodes.ForEach(x => x.IsSelected = false);
            mobileCode.IsSelected = true;
            SelectedMobileCode = mobileCode;
        }

        private void SelectedNationlityChanged(LookupsUiModel nationality)
        {
            // A null item or one with id "0" is ignored, leaving the previous nationality in
            // place.
            if (nationality == null || nationality.id == "0" )
            {
                return;
            }
            // The indicator wraps only synchronous flag updates, so it shows and hides within the
            // same call.
            CallApi.Show();
            Nationalities.ForEach(x => x.IsSelected = false);
            nationality.IsSelected = true;
            SelectedNationality = nationality;
            CallApi.Hide();
        }

        /// <summary>
        /// Assumes RequestTypes holds exactly the two entries in the order GetServiceDetails
        /// builds, since it sets flags by index 0 and 1.
        /// </summary>
        private void ChangeSelectedRequestType(object obj)
        {
            if (obj == null)
            {
                return;
            }
            LookupsUiModel lookup = (LookupsUiModel)obj;
            SelectedRequestType = lookup;
            // Id "1" re-reads the signed-in profile into the applicant fields; any other id blanks
            // them so the applicant is entered by hand. PhoneCode is not part of the blanking, and
            // the other request type's flag is cleared in both branches.
            if(lookup.id == "1")
            {
                RequestTypes[0].IsSelected = true;
                RequestTypes[1].IsSelected = false;
                LoadUserProfileData();
            }
            else
            {
                RequestTypes[0].IsSelected = false;
                RequestTypes[1].IsSelected = true;
                // Chained assignment sets all six text properties to the empty string, each
                // raising its own change notice.
                CertificateHolderName = MobileNumber = EmirateID = PassportNumber = Email = PhoneNumber = string.Empty;
                Nationalities.ForEach(x => x.IsSelected = false);
                SelectedNationality = null;
                SelectedMobileCode = null;
            }
        }

        private void SelectedCountryOfStudyChanged(LookupsUiModel selected)
        {

        }

        private void SelectedLanguageChanged(LookupsUiModel obj)
        {
            
        }

        private void SelectedCurriculumChanged(LookupsUiModel selected)
        {
            // Example: picking the curriculum with id "4" shows the entry; then picking id "2"
            // hides it and empties OtherCurriculum.
            if (selected.id == "4")
            {
                ShowOtherCurriculum = true;
            }
            else
            {
                ShowOtherCurriculum = false;
                OtherCurriculum = string.Empty;
            }
        }
        #endregion

        private void CheckApplicationStatus(ServiceStatusEnum serviceStatus)
        {
            _applicationStatus = serviceStatus;
            if (serviceStatus == ServiceStatusEnum.Submitted)
            {
                EnableAttachmentEdit = IsEditMode = false;
            }
            if (serviceStatus == ServiceStatusEnum.Returned)
            {
                EnableAttachmentEdit = true;
                IsEditMode = false;
            }
        }

        /// <summary>
        /// Skips the unsaved-changes prompt when no step is given or the application is already
        /// Submitted or PendingPayment, since those forms are not edited further.
        /// </summary>
        async Task GoBack(string stepNum)
        {
            if (StringHelper.IsNullOrWhiteSpace(stepNum) ||
                _applicationStatus == ServiceStatusEnum.Submitted ||
                _applicationStatus == ServiceStatusEnum.PendingPayment)
            {

                await App.Current.MainPage.Navigation.PopModalAsync(false);
            }
            else
            {
                var exitResult = true;
                // The current state is serialized through CreateDraftModel, the same builder that
                // produced _lastSavedDraftJson, so an untouched form compares equal and exits
                // without a prompt.
                var currentModelJson = JsonConvert.SerializeObject(CreateDraftModel());
                if (!CommonUtils.CompareJson(currentModelJson, _lastSavedDraftJson))
                {
                    // The Yes answer returns true and lets the page close; No keeps the user on
                    // the step.
                    exitResult = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                }
                if (exitResult)
                {
                    await App.Current.MainPage.Navigation.PopModalAsync(false);
                }
            }
        }

        /// <summary>
        /// Same dirty check as GoBack but pops back to the last modal root via App.PopToLastModel,
        /// and only Submitted skips the check here, so PendingPayment still compares. It runs on
        /// the main thread because it shows an alert and navigates.
        /// </summary>
        void CloseServiceMethod()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (_applicationStatus == ServiceStatusEnum.Submitted)
                {
                    App.PopToLastModel();
                    return;
                }
                var currentModelJson = JsonConvert.SerializeObject(CreateDraftModel());
                if (CommonUtils.CompareJson(currentModelJson, _lastSavedDraftJson))
                {
                    App.PopToLastModel();
                    return;
                }
                bool userResponse = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (userResponse)
                {
                    App.PopToLastModel();
                }
            });
        }

        /// <summary>
        /// Creates the server draft on first save and updates it afterwards; _serviceDraft.CRM_Id
        /// being empty is what marks the first save.
        /// </summary>
        async Task SaveDraftCommandExecute(object obj)
        {
            CallApi.Show();
            // Saving needs a request type, because CreateDraftModel's ApplySelf comes from it.
            if (!RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }
            ServiceDraftResponse result;
            if (string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                // The model argument is rebuilt inside SaveAsDraft, so what is sent is always the
                // current form state.
                result = await SaveAsDraft(ServiceDetails.ServiceId, _equivalencySubmitModel);
                if (result == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    return;
                }
                // The returned response becomes the draft record, and its id is copied into
                // _equivalencySubmitModel so later draft and submit models carry it.
                _serviceDraft = result;
                _equivalencySubmitModel.CrmApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                var serviceStatus = ServiceStatusEnum.Draft;
                //Save And PayLater
                if (obj is string stepNum && stepNum.Equals("PayLater"))
                {
                    if (!await ValidateAttachmentsdStep())
                    {
                        return;
                    }
                    serviceStatus = ServiceStatusEnum.PendingPayment;
                }

                result = await UpdateDraft(_serviceDraft.CRM_Id, ServiceDetails.ServiceId, _serviceDraft.OrderNumber, _equivalencySubmitModel, serviceStatus);
                if (result == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    return;
                }
                _serviceDraft = result;
            }
            // Continue calls this with null, so automatic saves between steps stay silent and only
            // an explicit save shows the success alert.
            if (!string.IsNullOrEmpty(_serviceDraft.CRM_Id) && obj != null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage, ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
            }
            CallApi.Hide();
        }

        /// <summary>
        /// Builds the model for submission and resubmission. It dereferences the request type,
        /// nationality, language, curriculum and country of study without null checks, and
        /// int.Parse on their ids, so it relies on steps one and two having passed validation.
        /// Birthday is formatted as dd-MMM-yyyy with US culture, for example 5 March 2001 becomes
        /// "05-Mar-2001". Unlike the draft model it carries no documentsConfig.
        /// </summary>
        private GeEquivalencySubmitModel CreateSubmitModel()
        {
            var profile = Settings.UserProfile;
            var model = new GeEquivalencySubmitModel()
            {
                ApplicantFullName = CertificateHolderName,
                ApplySelf = SelectedRequestType.id,
                CrmApplicationId = _serviceDraft.CRM_Id,
                DateOfBirth = profile.Birthday?.Date.ToString("dd-MMM-yyyy", CultureInfo.CreateSpecificCulture("en-US")),
                EidNumber = EmirateID,
                Email = Email,
                GenderId = profile.Gender,
                MobileCode = SelectedMobileCode?.id,
                MobileNumber = MobileNumber,
                PassportNumber = PassportNumber,
                PhoneCode = PhoneCode,
                NationalityId = SelectedNationality.id,
                PhoneNumber = PhoneNumber,
                UserName = profile.UserName,
                UnifiedNumber = "",
                ResidencyStatus = "0",
                CertificateDetail = new CertificateDetailModel()
                {
                    CertificateLanguage = int.Parse(selectedLanguage.id),
                    StudyStartYear = YearOfStudyFromKG,
                    GraduationYear = YearOfStudyEndGrade,
                    CurriculumId = int.Parse(SelectedCurriculum.id),
                    Title = CertificateTitle,
                    StudentNo = "0",
                    StudyCountryId = SelectedCountryOfStudy.id,
                    EducationalInstituteName = SchoolName,
                    StudyLevelId = 30,
                    InstituteTypeId = "2",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum
                }
            };
            return model;
        }

        /// <summary>
        /// Null-tolerant twin of CreateSubmitModel used both for server drafts and for the
        /// unsaved-changes comparison; a field missing here is neither saved nor tracked as dirty.
        /// </summary>
        private GeEquivalencySubmitModel CreateDraftModel()
        {
            var profile = Settings.UserProfile;
            // A missing profile birthday falls back to a fixed date string so the draft always has
            // a DateOfBirth value.
            var dateOfBirth = profile.Birthday?.Date.ToString("dd-MMM-yyyy", CultureInfo.CreateSpecificCulture("en-US")) ?? "01-Jan-1990";
            var model = new GeEquivalencySubmitModel()
            {
                ApplicantFullName = CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = dateOfBirth,
                EidNumber = EmirateID,
                Email = Email,
                GenderId = profile.Gender,
                MobileCode = SelectedMobileCode?.id,
                MobileNumber = MobileNumber,
                PassportNumber = PassportNumber,
                PhoneCode = PhoneCode,
                NationalityId = SelectedNationality?.id,
                PhoneNumber = PhoneNumber,
                UserName = profile.UserName,
                UnifiedNumber = "",
                ResidencyStatus = "0",
                CertificateDetail = new CertificateDetailModel()
                {
                    CertificateLanguage = SelectedLanguage == null? 0 : int.Parse(selectedLanguage.id),
                    StudyStartYear = YearOfStudyFromKG,
                    GraduationYear = YearOfStudyEndGrade,
                    CurriculumId = SelectedCurriculum == null? 0 : int.Parse(SelectedCurriculum.id),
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
            return model;
        }

        /// <summary>
        /// Ignores the passed model and rebuilds it so the snapshot and the payload match the form
        /// exactly.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(string serviceId, GeEquivalencySubmitModel model)
        {
            model = CreateDraftModel();
            var modelJson = JsonConvert.SerializeObject(model);
            var result = await ServiceCatalogController.SaveDraft(serviceId, modelJson, 1);
            // The snapshot is taken after the new CRM id is set, so once the caller stores the
            // response in _serviceDraft a fresh CreateDraftModel carries the same id and compares
            // equal.
            model.CrmApplicationId = result?.CRM_Id;
            _lastSavedDraftJson = JsonConvert.SerializeObject(model);
            return result;
        }

        /// <summary>
        /// The snapshot is recorded from the same JSON string that is sent, before the server call
        /// returns; the model parameter is not read.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft(string crmId, string serviceId, string orderNumber, GeEquivalencySubmitModel model, ServiceStatusEnum status)
        {
            var modelJson = JsonConvert.SerializeObject(CreateDraftModel());
            _lastSavedDraftJson = modelJson;
            var result = await ServiceCatalogController.UpdateDraft(crmId, serviceId, orderNumber, modelJson, (int)status);
            return result;
        }

        /// <summary>
        /// Navigation without validation: "step1" opens step two, "step2" opens step three, each
        /// page bound to this same instance, and "step3" closes back to the last modal root. Other
        /// strings do nothing, and a non-string argument throws on the cast.
        /// </summary>
        async Task ViewNextCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            switch ((string)obj)
            {
                case "step1":
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep2(this));
                    break;
                case "step2":
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep3(this));
                    break;
                case "step3":
                    // PopToLastModel runs on the main thread, and any exception it throws is
                    // reported instead of surfacing to the command.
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
        /// The finally block hides the loading indicator on every path, including the early returns
        /// after a failed check.
        /// </summary>
        async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                CallApi.Show();
                // Checks run in a fixed order: attachments, then accepted terms, then returned
                // documents; the first failure stops the resubmission, and each check is assumed
                // to show its own message.
                if (!await ValidateAttachmentsdStep())
                {
                    return;
                }
                if (!await CheckAcceptedTerms())
                {
                    return;
                }
                if(!await ValidateReturnedDocument())
                {
                    return;
                }
                var submitModel = CreateSubmitModel();
                // The backend id lets the server match this update to the returned request.
                submitModel.BackendRequestId = _backendRequestId;
                var res = (await EquivalencyGEController.UpdateEquivalencyGE(submitModel))?.applicationId;
                // Success is judged only by a non-empty applicationId in the response; null or
                // empty shows a retry alert and keeps the user on the page.
                if (string.IsNullOrEmpty(res))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }
                // The confirmation page gets the CRM id and StepNumber, which LoadDraftData set
                // from whether the application was paid.
                await App.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(submitModel.CrmApplicationId, StepNumber));
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Every step first saves the draft silently and only then validates, so partly filled data
        /// is stored even when the step is rejected.
        /// </summary>
        async Task Continue(object obj)
        {
            CallApi.Show();
            // A missing step key is reported with the request-type message as well.
            if (obj == null || !RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }
            var key = (string)obj;
            await SaveDraftCommandExecute(null);
            switch (key)
            {
                case "step1":
                    if (await ValidateStepOne())
                    {
                        await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep2(this));
                    }
                    break;
                case "step2":
                    if (!await ValidateStepTwo())
                    {
                        return;
                    }
                    // Attachment configuration is loaded only after step two validates, because it
                    // depends on the chosen country of study and certificate language.
                    await GetAttachmentConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id);
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep3(this));
                    break;
                case "step3":
                    if (!await ValidateAttachmentsdStep())
                    {
                        return;
                    }
                    if (!await CheckAcceptedTerms())
                    {
                        return;
                    }
                    // Final submission uses CreateSubmitModel, which is reached only after steps
                    // one and two have validated during this flow or a restored draft.
                    await SubmitInitialVerification(CreateSubmitModel());
                    break;
            }
            CallApi.Hide();
        }

        /// <summary>
        /// Only the CRM id is forwarded; LoadAttachmentDrafts reads the service id from
        /// ServiceDetails itself.
        /// </summary>
        async Task GetAttachmentConfig(string serviceId, string crmApplicationId)
        {
            await LoadAttachmentDrafts(crmApplicationId);
        }
        void PaymentCallBack(bool isSuccess)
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
                    var (status, url) = await SubmitApplication(CreateSubmitModel());
                    if (status)
                    {
                        await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(8531.ToString(), url, false, false, _serviceDraft.CRM_Id, 4));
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
        /// Checks fields in on-screen order and stops at the first failure, showing one alert; true
        /// means every check passed.
        /// </summary>
        async Task<bool> ValidateStepOne()
        {
            if (string.IsNullOrEmpty(CertificateHolderName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.CertificateHolderName}", ApplicationResource.OK);
                return false;
            }
            if (!Nationalities.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseSelect} {ApplicationResource.Nationality}", ApplicationResource.OK);
                return false;
            }
            // The Emirates ID is optional, but when present it must be exactly 15 characters, for
            // example "784123456789012" passes while "784-1234" fails.
            if (!string.IsNullOrEmpty(EmirateID) && EmirateID.Length != 15)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.EmiratesIdNumberValidationMessage, ApplicationResource.OK);
                return false;
            }
            // The passport number is mandatory and must be at least 5 characters.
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
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.MobileCode}", ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrEmpty(MobileNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.MobileNumber}", ApplicationResource.OK);
                return false;
            }
            // These two checks make the landline pair all-or-nothing: "04" with an empty number
            // fails, as does a number without a code.
            if (!string.IsNullOrEmpty(PhoneNumber) && string.IsNullOrEmpty(PhoneCode))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.PhoneCode}", ApplicationResource.OK);
                return false;
            }
            if (!string.IsNullOrEmpty(PhoneCode) && string.IsNullOrEmpty(PhoneNumber))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.PhoneNumber}", ApplicationResource.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates the certificate step in on-screen order and stops at the first failure with a
        /// single alert.
        /// </summary>
        async Task<bool> ValidateStepTwo()
        {
            if (SelectedCountryOfStudy == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseSelect} {ApplicationResource.CountryofStudy}", ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrEmpty(SchoolName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.SchoolName}", ApplicationResource.OK);
                return false;
            }
            // Needs both a SelectedLanguage and a flagged item in Languages, since the two are set
            // separately by different code paths.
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
            // The curriculum with id "4" requires the free-text name, matching what
            // SelectedCurriculumChanged shows.
            if (SelectedCurriculum.id == "4" && string.IsNullOrEmpty(OtherCurriculum))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.Curriculum}", ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrEmpty(YearOfStudyFromKG))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.YearOfStartStudy}", ApplicationResource.OK);
                return false;
            }
            // The upper bound is the device's current year, so a year later than this one is
            // rejected.
            var now = DateTime.Now.Year;
            if (int.TryParse(YearOfStudyFromKG, out int yearOfStu))
            {
                if(yearOfStu > now || yearOfStu < 1900)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyFromKGValidationMessage, ApplicationResource.OK);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(YearOfStudyEndGrade))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, $"{ApplicationResource.PleaseEnter} {ApplicationResource.YearOfEndStudy}", ApplicationResource.OK);
                return false;
            }
            if (int.TryParse(YearOfStudyEndGrade, out int yearOfEnd))
            {
                if(yearOfEnd > now || yearOfEnd < 1900)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyEndGradeValidationMessage, ApplicationResource.OK);
                    return false;
                }
            }
            // Start must be strictly earlier than graduation: 2010 and 2010 fail on the string
            // equality, 2012 and 2010 fail on the numeric comparison, and 2008 and 2020 pass.
            if(YearOfStudyFromKG.Equals(YearOfStudyEndGrade)  || int.Parse(YearOfStudyFromKG) > int.Parse(YearOfStudyEndGrade))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyStartCanNotBeGraterThanGraduationYear, ApplicationResource.OK);
                return false;
            }
            return true;
        }

        #region Initlize
        /// <summary>
        /// Lookups load before service details because GetServiceDetails selects the first request
        /// type, which prefills from the profile and so needs MobileCodes and Nationalities filled.
        /// A draft then overwrites that prefill, and attachments load last because they need the
        /// restored country and language.
        /// </summary>
        public async Task Initlize(string serviceId, string applicationId = null, string backendRequestId = null)
        {
            CallApi.Show();
            await LoadLookups();
            await GetServiceDetails(serviceId);
            if (!string.IsNullOrEmpty(applicationId))
            {
                await LoadDraftData(applicationId);
                await LoadAttachmentDrafts(applicationId);
                // For Returned or PendingPayment applications steps two and three are pushed
                // without animation, so the user lands on the attachments step with the earlier
                // steps behind it.
                if(_applicationStatus == ServiceStatusEnum.Returned || _applicationStatus == ServiceStatusEnum.PendingPayment)
                {
                    _backendRequestId = backendRequestId;
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep2(this), false);
                    await App.Current.MainPage.Navigation.PushModalAsync(new GEStudyCertificateOutsideStep3(this), false);
                }
            }
            CallApi.Hide();
        }

        /// <summary>
        /// A service with no document configurations is treated as a load failure: ServiceDetails
        /// stays null, which keeps Init able to run again.
        /// </summary>
        async Task GetServiceDetails(string serviceId)
        {
            var service = await ServiceCatalogController.GetServiceDetails(serviceId);
            if (service == null || service.DocumentServiceConfigurations == null || !service.DocumentServiceConfigurations.Any())
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            ServiceDetails = service;
            Attachments = new ObservableCollection<DocumentUIModel>();
            // Request types and languages are built here instead of coming from the server
            // lookups.
            RequestTypes = new ObservableCollection<LookupsUiModel>()
            {
                new LookupsUiModel()
                {
                    id = 1.ToString(),
                    Name = ApplicationResource.Self
                },
                new LookupsUiModel()
                {
                    id = 2.ToString(),
                    Name = ApplicationResource.ChlidSibling
                },
            };
            // Display order differs from id order: Arabic is "2", English "1" and Other "3"; these
            // ids are cast to EquivalencyLanguageEnum when choosing the attachment configuration
            // and stored as CertificateLanguage in drafts.
            Languages = new ObservableCollection<LookupsUiModel>()
            {
                new LookupsUiModel()
                {
                    id = 2.ToString(),
                    Name = ApplicationResource.Arabic
                },
                new LookupsUiModel()
                {
                    id = 1.ToString(),
                    Name = ApplicationResource.English
                },
                new LookupsUiModel()
                {
                    id = 3.ToString(),
                    Name = ApplicationResource.Other
                }
            };
            // Selecting the first entry makes Self the default and fills the applicant from the
            // profile.
            ChangeSelectedRequestType(RequestTypes[0]);
        }

        /// <summary>
        /// A null lookup response leaves equivalencyLookups null, which keeps Init's can-execute
        /// true so the whole load can be tried again.
        /// </summary>
        async Task LoadLookups()
        {
            equivalencyLookups = await EquivalencyGEController.GetLookups();
            var countries = await ConfigurationController.GetCountriesForEquivalency();
            var countriesAll = await ConfigurationController.GetCountriesForEquivalency();
            if (equivalencyLookups == null || countries == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            // Nationalities come from the countriesAll result and countries of study from the
            // countries result; when the list is empty the previous collections are kept.
            if (countries.Any())
            {
                Nationalities = new ObservableCollection<LookupsUiModel>();
                CountriesOfStudy = new ObservableCollection<LookupsUiModel>();
                countriesAll.ForEach(x =>
                {
                    Nationalities.Add(new LookupsUiModel
                    {
                        id = x.Id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn,
                        IsArabicCountry = x.IsArabic
                    });
                });
                countries.ForEach(x =>
                {
                    CountriesOfStudy.Add(new LookupsUiModel
                    {
                        id = x.Id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn,
                        IsArabicCountry = x.IsArabic
                    });
                });
                // Both lists are rebuilt as sorted copies, replacing the unsorted ones filled
                // above.
                Nationalities = new ObservableCollection<LookupsUiModel>(Nationalities.OrderBy(x => x.Name));
                CountriesOfStudy = new ObservableCollection<LookupsUiModel>(CountriesOfStudy.OrderBy(x => x.Name));
            }
            MobileCodes = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(equivalencyLookups.MobileCodes).OrderBy(x => x.Name));
            Curriculums = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(equivalencyLookups.SecondaryCurriculums).OrderBy(x => x.Name));
            // Profile prefill runs here once the mobile codes exist, so the code prefix can be
            // split from the profile's mobile number.
            LoadUserProfileData();
        }

        /// <summary>
        /// Copies the signed-in profile into the applicant fields, dropping dashes from the
        /// Emirates ID and splitting the mobile code from the number.
        /// </summary>
        void LoadUserProfileData()
        {
            var userprofile = Settings.UserProfile;
            CertificateHolderName = userprofile.FullName;
            EmirateID = userprofile.EmiratesIdNumber?.Replace("-", string.Empty);
            PassportNumber = userprofile.PassportNumber;
            Email = userprofile.Email;
            MobileNumber = UpdateMobileNumberWithCode(userprofile.MobileNumber);
            UpadateNationalityWithProfile(userprofile.NationalityId);
        }

        /// <summary>
        /// Restores a saved draft into the form. An empty DraftJson returns before _serviceDraft is
        /// replaced, so later saves still take the first-save branch.
        /// </summary>
        async Task LoadDraftData(string applicationId)
        {
            var draft = await ServiceCatalogController.GetDraft(applicationId);
            if (string.IsNullOrEmpty(draft.DraftJson)) { return; }
            var model = JsonConvert.DeserializeObject<GeEquivalencySubmitModel>(draft.DraftJson);
            if (model == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            _serviceDraft = new ServiceDraftResponse()
            {
                CRM_Id = applicationId,
                OrderNumber = draft.OrderNumber,
                ApplicationPaid = draft.ApplicationPaid,
                BackendRequestId = draft.BackendRequestId,
                Status = draft.Status,
                SubmitDate = draft.SubmitDate,
                DraftJson = draft.DraftJson,
                Service = draft.Service
            };
            // StepNumber is 4 for a paid application and 5 otherwise; it is only passed on to the
            // confirmation page.
            StepNumber = _serviceDraft.ApplicationPaid ? 4 : 5;
            _equivalencySubmitModel.CrmApplicationId = applicationId;
            CertificateHolderName = model.ApplicantFullName;
            EmirateID = model.EidNumber?.Replace("-", string.Empty);
            PassportNumber = model.PassportNumber;
            Email = model.Email;
            PhoneCode = model.PhoneCode;
            PhoneNumber = model.PhoneNumber;
            if (!string.IsNullOrEmpty(model.ApplySelf))
            {
                var requestType = RequestTypes.FirstOrDefault(x => x.id == model.ApplySelf);
                if (requestType != null)
                {
                    requestType.IsSelected = true;
                    SelectedRequestType = requestType;
                }
            }
            if (!string.IsNullOrEmpty(model.NationalityId))
            {
                var nationality = Nationalities.FirstOrDefault(x => x.id == model.NationalityId);
                if (nationality != null)
                {
                    nationality.IsSelected = true;
                    SelectedNationality = nationality;
                }
            }
            MobileNumber = UpdateMobileNumberWithCode(model.MobileNumber);
            // The code stored in the draft wins; if it matches no known code, the one picked while
            // splitting the number is kept.
            SelectedMobileCode = MobileCodes.FirstOrDefault(x => x.id == model.MobileCode?.ToString()) ?? SelectedMobileCode;
            if (SelectedMobileCode != null)
            {
                // Called again so that only this code carries the IsSelected flag in MobileCodes.
                SelectedMobileCodeChanged(SelectedMobileCode);
            }
            if (model.CertificateDetail == null)
            {
                return;
            }
            YearOfStudyFromKG = model.CertificateDetail.StudyStartYear;
            YearOfStudyEndGrade = model.CertificateDetail.GraduationYear;
            CertificateTitle = model.CertificateDetail.Title;
            SchoolName = model.CertificateDetail.EducationalInstituteName;
            OtherCurriculum = model.CertificateDetail.Curriculum;
            // A language id of 0 means none was chosen when the draft was saved, so nothing is
            // selected.
            if (model.CertificateDetail.CertificateLanguage != 0)
            {
                var languages = Languages.FirstOrDefault(x => x.id == model.CertificateDetail.CertificateLanguage.ToString());
                if (languages != null)
                {
                    languages.IsSelected = true;
                    SelectedLanguage = languages;
                }
            }
            if (!string.IsNullOrEmpty(model.CertificateDetail.StudyCountryId))
            {
                var studyCountry = CountriesOfStudy.FirstOrDefault(x => x.id == model.CertificateDetail.StudyCountryId);
                if (studyCountry != null)
                {
                    SelectedCountryOfStudy = studyCountry;
                    studyCountry.IsSelected = true;
                    SelectedCountryOfStudyChanged(SelectedCountryOfStudy);
                }
            }
            if (model.CertificateDetail.CurriculumId != 0)
            {
                var curriculum = Curriculums.FirstOrDefault(x => x.id == model.CertificateDetail.CurriculumId.ToString());
                if (curriculum != null)
                {
                    SelectedCurriculum = curriculum;
                    curriculum.IsSelected = true;
                    SelectedCurriculumChanged(SelectedCurriculum);
                }
            }
            // The snapshot is taken after every field is restored, so a form that is reopened and
            // left untouched counts as unchanged.
            _lastSavedDraftJson = JsonConvert.SerializeObject(CreateDraftModel());
        }

        /// <summary>
        /// Needs both a country of study and a certificate language, because the configuration name
        /// comes from the country's IsArabicCountry flag and the language id; without either it
        /// returns and Attachments stays as it was.
        /// </summary>
        async Task LoadAttachmentDrafts(string applicationId)
        {
            if (SelectedCountryOfStudy == null || SelectedLanguage == null)
            {
                return;
            }
            var languageId = int.Parse(SelectedLanguage.id);
            var configNameEn = EquGEAttachmentConfigConstants.GEStudyCertificateOutSideConfig(SelectedCountryOfStudy.IsArabicCountry, (EquivalencyLanguageEnum)languageId);
            var config = await ServiceCatalogController.GetAttachmentsConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id, configNameEn, true);
            // Stored so CreateDraftModel writes the configuration name into the draft.
            _documentsConfig = configNameEn;
            if (config != null && config.Any())
            {
                ObservableCollection<DocumentUIModel> draftdocs;
                // A Returned application loads the documents flagged as returned; otherwise the
                // saved draft documents for the configuration are loaded.
                if (_applicationStatus == ServiceStatusEnum.Returned)
                {
                    draftdocs = new ObservableCollection<DocumentUIModel>(await DocumentController.GetReturnedDocuments(_serviceDraft.CRM_Id, config));
                }
                else
                {
                    draftdocs = new ObservableCollection<DocumentUIModel>(await DocumentController.GetDocuments(_serviceDraft.CRM_Id, config, true));
                }
                Attachments = draftdocs;
            }
        }

        /// <summary>
        /// Splits a mobile code prefix from a stored number. Numbers shorter than 7 characters come
        /// back unchanged, and any exception returns the input as it was.
        /// </summary>
        string UpdateMobileNumberWithCode(string mobileNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(mobileNumber) || mobileNumber.Length < 7)
                {
                    return mobileNumber;
                }
                var extractCode = mobileNumber;
                // Every code is tried and a later match overrides an earlier one; a prefix may
                // match the code's Name or its id. Example: a code named "123" and the number
                // "1234567890" give "4567890" and select that code.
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
        /// Selects the nationality whose id matches the profile's; an empty or unknown id leaves
        /// the current selection untouched.
        /// </summary>
        void UpadateNationalityWithProfile(string nationalityId)
        {
            if (string.IsNullOrEmpty(nationalityId))
            {
                return;
            }
            var nationality = Nationalities.FirstOrDefault(x => x.id == nationalityId);
            if (nationality != null)
            {
                Nationalities.ForEach(x => x.IsSelected = false);
                nationality.IsSelected = true;
                SelectedNationality = nationality;
            }
        }
        #endregion
    }
}
