/*
 * Runs a three-step application form for certificate equivalency. Step one holds the applicant's
 * identity and contact details, step two the school and certificate details, and step three the
 * attachments. Each step page is pushed as a modal with this same view model as its data source.
 * Initlize loads the lookup lists and the service details, and then an existing draft and its
 * attachment slots when an application id is given. Each Continue saves a draft first and records
 * its JSON in _lastSavedDraftJson. GoBack and CloseServiceMethod compare a fresh snapshot against
 * that JSON to decide whether to warn about unsaved changes. Submission builds a
 * GeEquivalencySubmitModel from the current fields.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services.ConfirmationPage;
using JaldeZo.Views.Services.GE_Service;
using Newtonsoft.Json;
using Prism.Commands;
using Plugin.Media;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.ViewModels.Equivalency
{
    /// <summary>
    /// Every step page holds this same instance, so its fields, selections and draft state are
    /// shared across steps. State such as _serviceDraft, _equivalencySubmitModel,
    /// _applicationStatus, _documentsConfig and _lastSavedDraftJson comes from
    /// EquivalencyGE_BaseViewModel.
    /// </summary>
    public class GEInside12GradeViewModel : EquivalencyGE_BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Each command getter builds a new BaseCommandHandler every time it is read. The last
        /// delegate receives an exception and hides the loading indicator, so a throwing action
        /// does not leave the busy overlay on screen.
        /// </summary>
        public ICommand BackCommand { get => new BaseCommandHandler<string>((obj) => GoBack(obj), null, (ex) => CallApi.Hide()); }
        /// <summary>
        /// The step and draft commands pass CommonUtils.IsNavigating as their second delegate. The
        /// selection-changed commands below pass null there instead.
        /// </summary>
        public DelegateCommand<object> ContinueCommand { get => new BaseCommandHandler<object>((obj) => Continue(obj), () => CommonUtils.IsNavigating, (ex) => CallApi.Hide()); }
        public DelegateCommand<object> ViewNextCommand { get => new BaseCommandHandler<object>((obj) => ViewNextCommandExecute(obj), () => CommonUtils.IsNavigating, (ex) => CallApi.Hide()); }
        public DelegateCommand<object> ResubmitCommand { get => new BaseCommandHandler<object>((obj) => ResubmitCommandExecute(obj), () => CommonUtils.IsNavigating, (ex) => CallApi.Hide()); }
        /// <summary>
        /// When the command parameter is the string "PayLater", SaveDraftCommandExecute validates
        /// the attachments and saves with PendingPayment status instead of Draft.
        /// </summary>
        public ICommand SaveDraftCommand { get => new BaseCommandHandler<object>(async (obj) => await SaveDraftCommandExecute(obj), () => CommonUtils.IsNavigating, (ex) => CallApi.Hide()); }
        public DelegateCommand<object> ChangeSelectRequestTypeCommand { get => new BaseCommandHandler<object>((obj) => ChangeSelectedRequestType(obj), null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedNationlityChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedNationlityChanged(obj), null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedMobileCodeChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedMobileCodeChanged(obj), null, (ex) => { CallApi.Hide(); }); }
        /// <summary>
        /// SelectedEmirateChanged returns a Task, but this block lambda discards it. The school
        /// list is therefore fetched without the command awaiting it.
        /// </summary>
        public ICommand SelectedEmirateChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => { SelectedEmirateChanged(obj); }, null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedCountryOfStudyChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedCountryOfStudyChanged(obj), null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedLanguageChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedLanguageChanged(obj), null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedCurriculumChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedCurriculumChanged(obj), null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedSchoolChangedCommand { get => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedSchoolChanged(obj), null, (ex) => { CallApi.Hide(); }); }
        /// <summary>
        /// This is a plain Xamarin.Forms Command, so it has no exception callback like the handlers
        /// above.
        /// </summary>
        public ICommand CloseServiceCommand { get => new Command(() => CloseServiceMethod()); }
        /// <summary>
        /// Lookup lists are usually replaced as whole collections through SetProperty rather than
        /// mutated, so bindings get a change notification for the new list.
        /// </summary>
        public ObservableCollection<LookupsUiModel> Nationalities { get => nationalities; set => SetProperty(ref nationalities, value); }
        public ObservableCollection<LookupsUiModel> Emirates { get => emirates; set => SetProperty(ref emirates, value); }
        public ObservableCollection<LookupsUiModel> MobileCodes { get => mobileCodes; set => SetProperty(ref mobileCodes, value); }




        public ObservableCollection<LookupsUiModel> RequestTypes { get => requestTypes; set => SetProperty(ref requestTypes, value); }
        public ObservableCollection<LookupsUiModel> Curriculums { get => curriculums; set => SetProperty(ref curriculums, value); }
        public ObservableCollection<LookupsUiModel> Languages { get => languages; set => SetProperty(ref languages, value); }
        public ObservableCollection<LookupsUiModel> Schools { get => schools; set => SetProperty(ref schools, value); }
        public ObservableCollection<LookupsUiModel> CountriesOfStudy { get => countriesOfStudy; set => SetProperty(ref countriesOfStudy, value); }




        /// <summary>
        /// Step-one applicant fields. LoadUserProfileData fills them when the request is for
        /// oneself, and ChangeSelectedRequestType clears them otherwise.
        /// </summary>
        public string CertificateHolderName { get => certificateHolderName; set => SetProperty(ref certificateHolderName, value); }
        public string EmirateID { get => emirateID; set => SetProperty(ref emirateID, value); }

        public string PassportNumber { get => passportNumber; set => SetProperty(ref passportNumber, value); }
        public string Email { get => email; set => SetProperty(ref email, value); }
        public string MobileNumber { get => mobileNumber; set => SetProperty(ref mobileNumber, value); }
        /// <summary>
        /// Besides user selection, UpdateMobileNumberWithCode also sets this when a stored number
        /// starts with a known code.
        /// </summary>
        public LookupsUiModel SelectedMobileCode { get => selectedMobileCode; set => SetProperty(ref selectedMobileCode, value); }
        public string PhoneNumber { get => phoneNumber; set => SetProperty(ref phoneNumber, value); }
        public string PhoneCode { get => phoneCode; set => SetProperty(ref phoneCode, value); }
        public LookupsUiModel SelectedEmirate { get => selectedEmirate; set => SetProperty(ref selectedEmirate, value); }
        public LookupsUiModel SelectedNationality { get => selectedNationality; set => SetProperty(ref selectedNationality, value); }
        public LookupsUiModel SelectedCurriculum { get => selectedCurriculum; set => SetProperty(ref selectedCurriculum, value); }
        public LookupsUiModel SelectedLanguage { get => selectedLanguage; set => SetProperty(ref selectedLanguage, value); }
        public LookupsUiModel SelectedRequestType { get => selectedRequestType; set => SetProperty(ref selectedRequestType, value); }
        public LookupsUiModel SelectedSchool { get => selectedSchool; set => SetProperty(ref selectedSchool, value); }
        public LookupsUiModel SelectedCountryOfStudy { get => selectedCountryOfStudy; set => SetProperty(ref selectedCountryOfStudy, value); }



        /// <summary>
        /// Years are kept as strings and only parsed in ValidateStepTwo. That check requires a
        /// start year strictly before the end year.
        /// </summary>
        public string CertificateTitle { get => certificateTitle; set => SetProperty(ref certificateTitle, value); }
        public string YearOfStudyFromKG { get => yearOfStudyFromKG; set => SetProperty(ref yearOfStudyFromKG, value); }
        public string YearOfStudyEndGrade { get => yearOfStudyEndGrade; set => SetProperty(ref yearOfStudyEndGrade, value); }

        public string StudentId { get => studentId; set => SetProperty(ref studentId, value); }
        public string OtherCurriculum { get => otherCurriculum; set => SetProperty(ref otherCurriculum, value); }
        /// <summary>
        /// ShowOtherCurriculum is true only while the chosen curriculum has id "4".
        /// ShowOtherShcoolName is true while the chosen school's name equals
        /// ApplicationResource.Other.
        /// </summary>
        public bool ShowOtherCurriculum { get => showOtherCurriculum; set => SetProperty(ref showOtherCurriculum, value); }
        public bool ShowOtherShcoolName { get => showOtherShcoolName; set => SetProperty(ref showOtherShcoolName, value); }


        /// <summary>
        /// Nationalities and CountriesOfStudy start as empty collections because LoadLookups adds
        /// items to them before re-sorting them into new ones.
        /// </summary>
        private ObservableCollection<LookupsUiModel> nationalities = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Unlike the other lookup lists, this one starts null. Only LoadLookups assigns it, and
        /// only when the emirates call returns at least one item.
        /// </summary>
        private ObservableCollection<LookupsUiModel> emirates;
        private ObservableCollection<LookupsUiModel> mobileCodes = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> requestTypes = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> curriculums = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> languages = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> schools = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> countriesOfStudy = new ObservableCollection<LookupsUiModel>();





        private string certificateHolderName;
        private string emirateID;
        private string passportNumber;
        private string email;
        private string mobileNumber;
        private LookupsUiModel selectedMobileCode;
        private string phoneNumber;
        private string phoneCode;
        private LookupsUiModel selectedEmirate;
        private LookupsUiModel selectedNationality;
        private LookupsUiModel selectedCurriculum;
        private LookupsUiModel selectedLanguage;
        private LookupsUiModel selectedRequestType;
        private LookupsUiModel selectedSchool;
        private LookupsUiModel selectedCountryOfStudy;




        private string certificateTitle;
        private string yearOfStudyFromKG;
        private string yearOfStudyEndGrade;
        private string studentId;
        private string otherCurriculum;
        private bool showOtherCurriculum;
        private bool showOtherShcoolName;
        #endregion
        /// <summary>
        /// The constructor only stores values and wires Init. No data loads until Init runs
        /// Initlize.
        /// </summary>
        public GEInside12GradeViewModel(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null)
            : base(serviceId, serviceStatus, applicationId, backendRequestId, title)
        {
            Title = title;
            // Kept so ResubmitCommandExecute can attach it to the update request.
            _backendRequestId = backendRequestId;
            #region Initilization

            // The second delegate is true only while equivalencyLookups or ServiceDetails is null.
            // That holds until LoadLookups and GetServiceDetails have both stored a result.
            Init = new BaseCommandHandler(() => Initlize(serviceId, applicationId, backendRequestId),
                () => equivalencyLookups == null || ServiceDetails == null, (ex) => CallApi.Hide());
            #endregion
        }

        #region Commands Implementation        
        /// <summary>
        /// Keeps single selection in MobileCodes. All flags are cleared before the chosen item is
        /// flagged. A null argument changes nothing.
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
            // An item with id "0" is ignored like null, so it never becomes the selected
            // nationality.
            if (nationality == null || nationality.id == "0")
                return;
            CallApi.Show();
            Nationalities.ForEach(x => x.IsSelected = false);
            nationality.IsSelected = true;
            SelectedNationality = nationality;

            CallApi.Hide();
        }
        /// <summary>
        /// The request type decides whose data fills step one. Id "1" is the first entry built in
        /// GetServiceDetails, and it reloads the signed-in user's profile. Any other id is for
        /// another person, so the identity, contact and nationality fields are cleared for manual
        /// entry. The flag updates assume RequestTypes holds exactly the two entries in that order.
        /// </summary>
        private void ChangeSelectedRequestType(object obj)
        {
            if (obj == null)
                return;
            LookupsUiModel requestType = (LookupsUiModel)obj;
            SelectedRequestType = requestType;
            if (requestType.id == "1")
            {
                RequestTypes[0].IsSelected = true;
                RequestTypes[1].IsSelected = false;
                LoadUserProfileData();
            }
            else
            {
                RequestTypes[0].IsSelected = false;
                RequestTypes[1].IsSelected = true;
                // The chained assignment sets all six text fields to the empty string in one
                // statement.
                CertificateHolderName = EmirateID = PassportNumber = Email = MobileNumber = PhoneNumber = string.Empty;
                MobileNumber = string.Empty;
                Nationalities.ForEach(x => x.IsSelected = false);
                SelectedNationality = null;
                SelectedMobileCode = null;
            }

        }
        /// <summary>
        /// Loads the schools of the chosen emirate by its id. LoadDraftData awaits this method so
        /// that Schools is filled before the draft's school is looked up.
        /// </summary>
        private async Task SelectedEmirateChanged(LookupsUiModel obj)
        {
            if (obj == null)
                return;
            CallApi.Show();
            SelectedEmirate = obj;
            SelectedEmirate.IsSelected = true;
            // The fetch happens before the old school is cleared, so SelectedSchool still holds
            // the previous emirate's school while the call is pending.
            var schools = await EquivalencyGEController.GetEquivalencyGESchools(SelectedEmirate.id);
            SelectedSchool = null;
            // A null or empty reply still replaces Schools with an empty list, so schools from a
            // previous emirate do not stay selectable.
            if (schools == null || !schools.Any())
            {
                Schools = new ObservableCollection<LookupsUiModel>();
                CallApi.Hide();
                return;
            }

            Schools = new ObservableCollection<LookupsUiModel>(schools);
            CallApi.Hide();
        }
        private void SelectedCountryOfStudyChanged(LookupsUiModel selected)
        {

        }
        private void SelectedLanguageChanged(LookupsUiModel obj)
        {

        }
        /// <summary>
        /// The localized name is compared with ApplicationResource.Other to decide whether the
        /// free-text school name is shown. When it is shown, SchoolName is reset for fresh input.
        /// CreateDraftModel and CreateSubmitModel then send SchoolName instead of the list name.
        /// </summary>
        private void SelectedSchoolChanged(LookupsUiModel selected)
        {
            if (selected == null)
                return;
            ShowOtherShcoolName = selected.Name == ApplicationResource.Other;
            if (ShowOtherShcoolName)
                SchoolName = string.Empty;

        }
        /// <summary>
        /// Curriculum id "4" reveals the free-text curriculum field. Any other id hides it and
        /// empties OtherCurriculum, so a stale typed value is not sent in the Curriculum field of a
        /// draft.
        /// </summary>
        private void SelectedCurriculumChanged(LookupsUiModel selected)
        {
            if (selected.id == "4")
                ShowOtherCurriculum = true;
            else
            {
                ShowOtherCurriculum = false;
                OtherCurriculum = string.Empty;
            }

        }
        /// <summary>
        /// Stores the status and sets edit flags. Submitted disables both form editing and
        /// attachment editing. Returned allows attachment changes only. Other statuses leave both
        /// flags as they were.
        /// </summary>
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
        /// With no step given, or for Submitted and PendingPayment applications, the page closes at
        /// once. Otherwise a fresh draft snapshot is compared with the last saved JSON, and the
        /// user is only asked to confirm leaving when the two differ.
        /// </summary>
        async Task GoBack(string stepNum)
        {
            if (StringHelper.IsNullOrWhiteSpace(stepNum) || _applicationStatus == ServiceStatusEnum.Submitted || _applicationStatus == ServiceStatusEnum.PendingPayment)
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
            else
            {
                var shouldLeave = true;
                // For example, if Email is edited after the last save, the serialized snapshot
                // differs from _lastSavedDraftJson. The exit alert is shown, and choosing Yes
                // returns true and pops the page.
                if (!(CommonUtils.CompareJson(JsonConvert.SerializeObject(CreateDraftModel()), _lastSavedDraftJson)))
                    shouldLeave = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

                if (shouldLeave)
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
            }
        }

        /// <summary>
        /// Like GoBack, but it leaves the whole flow through App.PopToLastModel, and only a
        /// Submitted status skips the unsaved-change check. The body runs on the main thread
        /// because it navigates and shows alerts.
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
                if (CommonUtils.CompareJson(JsonConvert.SerializeObject(CreateDraftModel()), _lastSavedDraftJson))
                {
                    App.PopToLastModel();
                    return;
                }
                if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    App.PopToLastModel();
            });


        }
        /// <summary>
        /// The first save creates a server draft and copies its CRM id into
        /// _equivalencySubmitModel. Any later save updates that draft. A null parameter, as passed
        /// by Continue, saves without the success alert.
        /// </summary>
        private async Task SaveDraftCommandExecute(object obj)
        {
            CallApi.Show();
            // A request type must be chosen before anything is sent.
            if (!RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }
            ServiceDraftResponse saveDraftResponse;
            if (string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                saveDraftResponse = await SaveAsDraft(ServiceDetails.ServiceId, _equivalencySubmitModel);
                // If the call returns null, the previous _serviceDraft is kept, so CRM_Id stays
                // empty and the next call tries to create the draft again.
                _serviceDraft = saveDraftResponse ?? _serviceDraft;
                _equivalencySubmitModel.CrmApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                ServiceStatusEnum status = ServiceStatusEnum.Draft;
                var reqrestType = obj as string;
                // A "PayLater" save first requires valid attachments. It then marks the draft
                // PendingPayment, which GoBack treats like a submitted application.
                if (reqrestType != null && reqrestType.Equals("PayLater"))
                {
                    if (!await ValidateAttachmentsdStep())
                        return;
                    status = ServiceStatusEnum.PendingPayment;
                }
                saveDraftResponse = await UpdateDraft(_serviceDraft.CRM_Id, ServiceDetails.ServiceId, _serviceDraft.OrderNumber, _equivalencySubmitModel, status);
                _serviceDraft = saveDraftResponse ?? _serviceDraft;
            }
            // The success alert needs both a CRM id and a non-null parameter.
            if (!string.IsNullOrEmpty(_serviceDraft.CRM_Id) && obj != null)
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage, ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
            CallApi.Hide();

        }
        /// <summary>
        /// Builds the final submission from the current fields. It differs from CreateDraftModel in
        /// three ways: it parses the school, language and curriculum ids directly, has no fallback
        /// birth date and carries no documentsConfig. The birth date is formatted "dd-MMM-yyyy"
        /// with en-US month names, so 5 March 2001 becomes "05-Mar-2001". The other certificate
        /// fields are copied as they stand, with SchoolName replacing the list name while the Other
        /// school is chosen.
        /// </summary>
        private GeEquivalencySubmitModel CreateSubmitModel()
        {
            var user = Settings.UserProfile;
            return new GeEquivalencySubmitModel
            {
                ApplicantFullName = this.CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = user.Birthday?.Date.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")),
                EidNumber = this.EmirateID,
                Email = this.Email,
                GenderId = user.Gender,
                MobileCode = SelectedMobileCode?.id,
                MobileNumber = this.MobileNumber,
                PassportNumber = this.PassportNumber,
                PhoneCode = this.PhoneCode,
                NationalityId = SelectedNationality?.id,
                PhoneNumber = this.PhoneNumber,
                UserName = user.UserName,
                UnifiedNumber = "",
                ResidencyStatus = "0",
                CertificateDetail = new CertificateDetailModel
                {
                    Emirate = SelectedEmirate?.id,
                    InstituteId = int.Parse(SelectedSchool.id),
                    CertificateLanguage = int.Parse(SelectedLanguage.id),
                    StudyStartYear = this.YearOfStudyFromKG,
                    GraduationYear = this.YearOfStudyEndGrade,
                    CurriculumId = int.Parse(SelectedCurriculum?.id),
                    Title = this.CertificateTitle,
                    StudentNo = this.StudentId,
                    StudyCountryId = SelectedCountryOfStudy?.id,
                    EducationalInstituteName = ShowOtherShcoolName ? SchoolName : SelectedSchool?.Name,
                    StudyLevelId = 30,
                    InstituteTypeId = "1",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum
                }
            };
        }
        /// <summary>
        /// Builds the draft snapshot. A missing selection becomes id 0, a missing birthday becomes
        /// "01-Jan-1990", and _documentsConfig is included. The same snapshot is serialized for the
        /// unsaved-change checks in GoBack and CloseServiceMethod, so any field added here also
        /// affects when the exit warning appears.
        /// </summary>
        private GeEquivalencySubmitModel CreateDraftModel()
        {
            var user = Settings.UserProfile;
            return new GeEquivalencySubmitModel
            {
                ApplicantFullName = this.CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = user.Birthday == null ? "01-Jan-1990" : user.Birthday?.Date.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")),
                EidNumber = this.EmirateID,
                Email = this.Email,
                GenderId = user.Gender,
                MobileCode = SelectedMobileCode?.id,
                MobileNumber = this.MobileNumber,
                PassportNumber = this.PassportNumber,
                PhoneCode = this.PhoneCode,
                NationalityId = SelectedNationality?.id,
                PhoneNumber = this.PhoneNumber,
                UserName = user.UserName,
                UnifiedNumber = "",
                ResidencyStatus = "0",
                CertificateDetail = new CertificateDetailModel
                {
                    Emirate = SelectedEmirate?.id,
                    InstituteId = SelectedSchool == null ? 0 : int.Parse(SelectedSchool.id),
                    CertificateLanguage = SelectedLanguage == null ? 0 : int.Parse(SelectedLanguage.id),
                    StudyStartYear = this.YearOfStudyFromKG,
                    GraduationYear = this.YearOfStudyEndGrade,
                    CurriculumId = SelectedCurriculum == null ? 0 : int.Parse(SelectedCurriculum.id),
                    Title = this.CertificateTitle,
                    StudentNo = this.StudentId,
                    StudyCountryId = SelectedCountryOfStudy?.id,
                    EducationalInstituteName = ShowOtherShcoolName ? SchoolName : SelectedSchool?.Name,
                    StudyLevelId = 30,
                    InstituteTypeId = "1",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum
                },
                documentsConfig = _documentsConfig
            };
        }
        /// <summary>
        /// The draft sent to the server is always built fresh from the current fields, because the
        /// model argument is replaced before it is serialized.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(string serviceId, GeEquivalencySubmitModel model)
        {
            model = CreateDraftModel();
            var serviceModel = JsonConvert.SerializeObject(model);
            var serviceDraft = await ServiceCatalogController.SaveDraft(serviceId, serviceModel);
            // Before the first save, _serviceDraft has no CRM id, so the sent JSON lacks one.
            // Adding the returned id before storing _lastSavedDraftJson makes it match later
            // snapshots, which read the id from the stored _serviceDraft.
            model.CrmApplicationId = serviceDraft?.CRM_Id;
            _lastSavedDraftJson = JsonConvert.SerializeObject(model);
            return serviceDraft;
        }
        /// <summary>
        /// Serializes one snapshot and uses it both as the last-saved reference and as the request
        /// body. The status enum is sent as its integer value.
        /// </summary>
        async Task<ServiceDraftResponse> UpdateDraft(string crmId, string serviceId, string orderNumber, GeEquivalencySubmitModel model, ServiceStatusEnum status)
        {
            var draftJson = JsonConvert.SerializeObject(CreateDraftModel());
            _lastSavedDraftJson = draftJson;
            return await ServiceCatalogController.UpdateDraft(crmId, serviceId, orderNumber, draftJson, (int)status);

        }
        /// <summary>
        /// Moves between steps without saving or validating. "step3" leaves the flow through
        /// App.PopToLastModel on the main thread, and any exception there is reported rather than
        /// rethrown.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {

            if (obj == null)
                return;

            switch ((string)obj)
            {
                case "step1":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep2(this));
                    break;
                case "step2":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep3(this));
                    break;
                case "step3":
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            App.PopToLastModel();
                        }
                        catch (Exception ex) { CommonUtils.ReportException(ex); }
                    });
                    break;
            }
        }
        /// <summary>
        /// Resubmits an application through EquivalencyGEController.UpdateEquivalencyGE. The checks
        /// run in order: attachments, accepted terms, then returned documents. The first failure
        /// stops the command. The finally block hides the loading indicator on every path,
        /// including the early returns.
        /// </summary>
        private async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                CallApi.Show();
                if (!await ValidateAttachmentsdStep())
                    return;
                if (!await CheckAcceptedTerms())
                    return;
                if (!(await ValidateReturnedDocument()))
                    return;
                var model = CreateSubmitModel();
                // The backend request id from the constructor or from Initlize is attached so the
                // update is matched to the existing request.
                model.BackendRequestId = _backendRequestId;
                var result = await EquivalencyGEController.UpdateEquivalencyGE(model);
                // A null result or an empty applicationId counts as failure and shows the server
                // error. The confirmation page then receives the CRM id and the StepNumber set by
                // LoadDraftData.
                if (string.IsNullOrEmpty(result?.applicationId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }
                await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(model.CrmApplicationId, StepNumber));
            }
            finally { CallApi.Hide(); }
        }
        /// <summary>
        /// The parameter names the current step ("step1", "step2" or "step3"). Each call first
        /// checks that a request type is chosen, then saves the draft silently and then runs that
        /// step's validation. Any other parameter value only saves.
        /// </summary>
        private async Task Continue(object obj)
        {
            CallApi.Show();
            if (obj == null || !RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }
            var nav = (string)obj;
            // The save runs before validation, so partly filled or invalid input is still stored
            // in the draft.
            await SaveDraftCommandExecute(null);
            switch (nav)
            {
                case "step1":
                    if (!await ValidateStepOne())
                        break;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep2(this));
                    break;
                case "step2":
                    if (!await ValidateStepTwo())
                        return;
                    // Attachment slots depend on the curriculum and language chosen in step two,
                    // so they are loaded only after ValidateStepTwo succeeds. They are loaded for
                    // the CRM id that the preceding save produced.
                    await GetAttachmentConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id);
                    await Application.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep3(this));
                    break;
                case "step3":
                    if (!await ValidateAttachmentsdStep())
                        return;
                    if (!await CheckAcceptedTerms())
                        return;
                    // The last step submits the full model only after the attachment and terms
                    // checks pass.
                    await SubmitInitialVerification(CreateSubmitModel());
                    break;
                default:
                    break;
            }
            CallApi.Hide();

        }
        /// <summary>
        /// Loads the attachment slots for the given CRM application id.
        /// </summary>
        async Task GetAttachmentConfig(string serviceId, string crmApplicationId)
        {
            await LoadAttachmentDrafts(crmApplicationId);
        }
        /// <summary>
        /// Handles the payment result on the main thread. A failed payment only shows an error. A
        /// successful one submits the application and, when the submission succeeds, opens
        /// HappinessMeterView with the returned application id and the draft's CRM id. Any
        /// exception is shown as a server error and reported, and the finally block hides the
        /// loading indicator.
        /// </summary>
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
                    var application = await SubmitApplication(CreateSubmitModel());
                    if (application.isSuccess)
                        await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(8531.ToString(), application.applicationId, false, false, _serviceDraft.CRM_Id));
                    else
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);

                }
                catch (Exception ex)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    CommonUtils.ReportException(ex);
                }
                finally { CallApi.Hide(); }
            });
        }

        /// <summary>
        /// Checks step one in a fixed order and stops at the first failure with its own alert. The
        /// Emirates ID must be exactly 15 characters, so "123-4567-1234567-8" fits once
        /// LoadUserProfileData has stripped its dashes. The passport number needs at least 5
        /// characters, and the email must pass ValidationUtils.isEmail.
        /// </summary>
        private async Task<bool> ValidateStepOne()
        {
            if (string.IsNullOrEmpty(CertificateHolderName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.CertificateHolderName, ApplicationResource.OK);
                return false;
            }
            // The IsSelected flags are checked rather than SelectedNationality, so the
            // single-selection flag set by the change handlers matters.
            if (!Nationalities.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseSelect + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrEmpty(EmirateID) || EmirateID.Length != 15)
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

            // Phone code and phone number are optional but must be given together. Both empty
            // passes, while either one alone fails.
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
        /// Checks step two in a fixed order and stops at the first failure. For school, language
        /// and curriculum, both the Selected property and an IsSelected flag in the matching list
        /// must be set.
        /// </summary>
        private async Task<bool> ValidateStepTwo()
        {
            if (SelectedCountryOfStudy == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.CountryofStudy, ApplicationResource.OK);
                return false;
            }
            if (!Emirates.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.EmirateValidationMessage, ApplicationResource.OK);
                return false;
            }
            if (SelectedSchool == null || !Schools.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.SchoolValidationMessage, ApplicationResource.OK);
                return false;
            }
            if (ShowOtherShcoolName && string.IsNullOrEmpty(SchoolName))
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
            // Curriculum id "4" is the choice that shows the free-text field, so its text becomes
            // mandatory here.
            if (SelectedCurriculum.id == "4" && string.IsNullOrEmpty(OtherCurriculum))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.Curriculum, ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrEmpty(StudentId))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.StudentID, ApplicationResource.OK);
                return false;
            }
            if (string.IsNullOrEmpty(YearOfStudyFromKG))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.YearOfStartStudy, ApplicationResource.OK);
                return false;
            }
            // Years are bounded by the device clock's current year and by 1900. For example, in a
            // year where the clock reads 2024, "2025" fails and "1899" fails.
            var cYear = DateTime.Now.Year;
            if (int.TryParse(YearOfStudyFromKG, out int y))
            {
                if (y > cYear || y < 1900)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyFromKGValidationMessage, ApplicationResource.OK);
                    return false;
                }
            }

            if (string.IsNullOrEmpty(YearOfStudyEndGrade))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.YearOfEndStudy, ApplicationResource.OK);
                return false;
            }
            if (int.TryParse(YearOfStudyEndGrade, out int y2))
            {
                if (y2 > cYear || y2 < 1900)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyEndGradeValidationMessage, ApplicationResource.OK);
                    return false;
                }
            }
            // The start year must come strictly before the end year. "2008" to "2008" fails the
            // Equals test, "2010" to "2008" fails the comparison, and "2008" to "2020" passes.
            if (YearOfStudyFromKG.Equals(YearOfStudyEndGrade) || int.Parse(YearOfStudyFromKG) > int.Parse(YearOfStudyEndGrade))
            {

                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyStartCanNotBeGraterThanGraduationYear, ApplicationResource.OK);
                return false;
            }
            return true;
        }
        #endregion
        #region Api Implemenattion
        /// <summary>
        /// loading all required service details and prepare it for the user.
        /// </summary>
        public async Task Initlize(string serviceId, string applicationId = null, string backendRequestId = null)
        {
            // The order matters. Lookups load first because GetServiceDetails selects the first
            // request type, which fills the profile fields against Nationalities and MobileCodes.
            // The draft loads next because it looks up RequestTypes and Languages, which
            // GetServiceDetails builds. Attachments load last because they need the draft's
            // curriculum, language and CRM id.
            CallApi.Show();
            await LoadLookups();
            await GetServiceDetails(serviceId);
            if (!string.IsNullOrEmpty(applicationId))
            {
                await LoadDraftData(applicationId);
                await LoadAttachmentDrafts(applicationId);
                // Returned and pending-payment applications open straight on the attachments step.
                // Steps two and three are pushed without animation above step one.
                if (_applicationStatus == ServiceStatusEnum.Returned || _applicationStatus == ServiceStatusEnum.PendingPayment)
                {
                    _backendRequestId = backendRequestId;
                    await Application.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep2(this),false);
                    await Application.Current.MainPage.Navigation.PushModalAsync(new GEInside12GradeStep3(this),false);
                }
            }

            CallApi.Hide();
        }
        /// <summary>
        /// load the detials of service from server by send ServiceId parameter.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            // A reply without document configurations counts as failure. ServiceDetails then stays
            // null, which keeps Init's condition true.
            var serviceDetails = await ServiceCatalogController.GetServiceDetails(serviceId);
            if (serviceDetails == null || serviceDetails.DocumentServiceConfigurations == null || !serviceDetails.DocumentServiceConfigurations.Any())
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            ServiceDetails = serviceDetails;
            Attachments = new ObservableCollection<Model.UiModels.DocumentUIModel>();
            // RequestTypes ids "1" and "2" are what ChangeSelectedRequestType and LoadDraftData
            // compare against.
            RequestTypes = new ObservableCollection<LookupsUiModel>()
            {
                new LookupsUiModel(){id=1.ToString(),Name=ApplicationResource.Self},
                new LookupsUiModel(){id=2.ToString(),Name=ApplicationResource.ChlidSibling}
            };
            // Language ids are compared with CertificateLanguage in LoadDraftData and cast to
            // EquivalencyLanguageEnum in LoadAttachmentDrafts, so they must stay consistent with
            // that enum.
            Languages = new ObservableCollection<LookupsUiModel>()
            {
                new LookupsUiModel(){id=2.ToString(),Name=ApplicationResource.Arabic},
                new LookupsUiModel(){id=1.ToString(),Name=ApplicationResource.English},
                new LookupsUiModel(){id=3.ToString(),Name=ApplicationResource.Other}
            };


            // Starts with the first request type selected, so step one is pre-filled from the
            // user's profile.
            ChangeSelectedRequestType(RequestTypes[0]);
        }
        /// <summary>
        /// load all lookups that get from server for equivalency service
        /// </summary>
        private async Task LoadLookups()
        {
            // The three lookups are fetched one after another. If any of them returns null, an
            // alert is shown and every list keeps its previous contents.
            equivalencyLookups = await EquivalencyGEController.GetLookups();
            var countries = await ConfigurationController.GetCountriesForEquivalency();
            var emirates = await ConfigurationController.GetEmirates();
            if (equivalencyLookups == null || countries == null || emirates == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            if (countries.Any())
            {
                // The same LookupsUiModel instance is added to both Nationalities and
                // CountriesOfStudy. An IsSelected flag set through one list is therefore visible
                // on the matching entry of the other.
                countries.ForEach(x =>
                {
                    // The display name follows the saved app language: Arabic names for "ar" and
                    // English names otherwise. Sorting below uses the same names.
                    LookupsUiModel l = new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn, IsArabicCountry = x.IsArabic };
                    Nationalities.Add(l);
                    CountriesOfStudy.Add(l);
                });
                // Both lists are rebuilt as new collections sorted by display name, which replaces
                // the collections filled just above.
                Nationalities = new ObservableCollection<LookupsUiModel>(Nationalities.OrderBy(x => x.Name));
                CountriesOfStudy = new ObservableCollection<LookupsUiModel>(CountriesOfStudy.OrderBy(x => x.Name));
                // The country of study is preselected by comparing each id with one fixed id, and
                // that entry is flagged and made the selected country.
                var selected = CountriesOfStudy.FirstOrDefault((x) => x.id.Equals("1483e18d-6d27-ec11-a4bb-0050560105ba"));
                selected.IsSelected = true;
                SelectedCountryOfStudy = selected;
            }
            if (emirates.Any())
            {
                ObservableCollection<LookupsUiModel> e = new ObservableCollection<LookupsUiModel>();
                emirates.ForEach(x =>
                {
                    e.Add(new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn });
                });
                Emirates = new ObservableCollection<LookupsUiModel>(e.OrderBy(x => x.Name));
            }
            // Mobile codes and curriculums come from the equivalency lookups and are sorted by
            // name. MobileCodes must be filled before LoadUserProfileData runs, because
            // UpdateMobileNumberWithCode matches against them.
            MobileCodes = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(equivalencyLookups.MobileCodes).OrderBy(x => x.Name));

            Curriculums = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(equivalencyLookups.SecondaryCurriculums).OrderBy(x => x.Name));


            LoadUserProfileData();


            return;
        }
        /// <summary>
        /// Copies identity fields from the stored user profile into step one. Dashes are removed
        /// from the Emirates ID so the 15-character check in ValidateStepOne applies. The stored
        /// mobile number is split into a selected code and the remaining digits.
        /// </summary>
        private void LoadUserProfileData()
        {
            var user = Settings.UserProfile;
            CertificateHolderName = user.FullName;
            EmirateID = user.EmiratesIdNumber?.Replace("-", string.Empty);
            PassportNumber = user.PassportNumber;
            Email = user.Email;
            this.MobileNumber = UpdateMobileNumberWithCode(user.MobileNumber);
            UpadateNationalityWithProfile(user.NationalityId);

        }

        /// <summary>
        /// Restores a saved draft into the form. An empty DraftJson leaves the fields as they are.
        /// Each stored lookup id is only applied when a matching entry exists in the current lists.
        /// </summary>
        private async Task LoadDraftData(string applicationId)
        {
            var draft = await ServiceCatalogController.GetDraft(applicationId);
            if (string.IsNullOrEmpty(draft.DraftJson))
                return;
            var model = JsonConvert.DeserializeObject<GeEquivalencySubmitModel>(draft.DraftJson);
            if (model == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            // _serviceDraft is rebuilt with the application id as CRM_Id. Later saves therefore
            // take the update path in SaveDraftCommandExecute instead of creating a new draft.
            _serviceDraft = new ServiceDraftResponse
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
            // A paid application gets step number 4 and an unpaid one gets 5.
            // ResubmitCommandExecute passes this value on to ServiceConfirmationPage.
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
                var request = RequestTypes.FirstOrDefault(x => x.id == model.ApplySelf);
                if (request != null)
                {
                    request.IsSelected = true;
                    SelectedRequestType = request;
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
            // Splitting the stored number may already set SelectedMobileCode. The draft's own
            // MobileCode replaces it when that id exists in MobileCodes, and the split result is
            // kept otherwise.
            MobileNumber = UpdateMobileNumberWithCode(model.MobileNumber);
            SelectedMobileCode = MobileCodes.FirstOrDefault(x => x.id == model.MobileCode?.ToString()) ?? SelectedMobileCode;
            // Re-running the handler syncs the IsSelected flags in MobileCodes with the restored
            // code.
            if (SelectedMobileCode != null)
                SelectedMobileCodeChanged(SelectedMobileCode);
            if (model.CertificateDetail == null)
                return;
            YearOfStudyFromKG = model.CertificateDetail.StudyStartYear;
            YearOfStudyEndGrade = model.CertificateDetail.GraduationYear;
            StudentId = model.CertificateDetail.StudentNo;
            CertificateTitle = model.CertificateDetail.Title;
            OtherCurriculum = model.CertificateDetail.Curriculum;
            if (!string.IsNullOrEmpty(model.CertificateDetail.Emirate))
            {
                SelectedEmirate = Emirates.FirstOrDefault(x => x.id == model.CertificateDetail.Emirate);
                if (SelectedEmirate != null)
                {
                    SelectedEmirate.IsSelected = true;
                    // Awaiting the emirate handler fills Schools for that emirate before the
                    // InstituteId lookup below. The handler also clears SelectedSchool first.
                    await SelectedEmirateChanged(SelectedEmirate);
                }
            }

            if (model.CertificateDetail.CertificateLanguage != 0)
            {
                var language = Languages.FirstOrDefault(x => x.id == model.CertificateDetail.CertificateLanguage.ToString());
                if (language != null)
                {
                    language.IsSelected = true;
                    SelectedLanguage = language;
                }
            }
            if (!string.IsNullOrEmpty(model.CertificateDetail.StudyCountryId))
            {
                var countryOfStudy = CountriesOfStudy.FirstOrDefault(x => x.id == model.CertificateDetail.StudyCountryId);
                if (countryOfStudy != null)
                {
                    SelectedCountryOfStudy = countryOfStudy;
                    countryOfStudy.IsSelected = true;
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
                    // Running the handler shows the Other curriculum field for id "4". For other
                    // ids it empties OtherCurriculum, which was restored just above.
                    SelectedCurriculumChanged(SelectedCurriculum);
                }
            }

            if (model.CertificateDetail.InstituteId != 0 && Schools != null && Schools.Any())
            {
                var school = Schools.FirstOrDefault(x => x.id == model.CertificateDetail.InstituteId.ToString());
                if (school != null)
                {
                    SelectedSchool = school;
                    school.IsSelected = true;
                    ShowOtherShcoolName = SelectedSchool.Name == ApplicationResource.Other;
                    // SchoolName takes the stored institute name, which is the typed name when the
                    // Other school was chosen.
                    SchoolName = model.CertificateDetail.EducationalInstituteName;
                }
            }
            // The loaded state becomes the saved reference, so a draft that has just been opened
            // does not trigger the exit warning.
            _lastSavedDraftJson = JsonConvert.SerializeObject(CreateDraftModel());
        }
        /// <summary>
        /// Needs both curriculum and language, since their ids pick the document set through
        /// EquGEAttachmentConfigConstants.GEInsdide12Config. That set is stored in
        /// _documentsConfig, which CreateDraftModel includes in every draft. Returned applications
        /// load returned documents instead of the regular ones. An empty or null server config
        /// leaves Attachments unchanged.
        /// </summary>
        private async Task LoadAttachmentDrafts(string applicationId)
        {
            if (SelectedCurriculum == null || SelectedLanguage == null)
                return;
            var curriculumId = int.Parse(SelectedCurriculum.id);
            var languageId = int.Parse(SelectedLanguage.id);
            var documents = EquGEAttachmentConfigConstants.GEInsdide12Config((EquivalencyCurriculumsEnum)curriculumId, (EquivalencyLanguageEnum)languageId);
            _documentsConfig = documents;
            var config = await ServiceCatalogController.GetAttachmentsConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id, documents);
            if (config != null && config.Any())
            {
                Attachments = _applicationStatus == ServiceStatusEnum.Returned ? new ObservableCollection<DocumentUIModel>(await DocumentController.GetReturnedDocuments(_serviceDraft.CRM_Id, config)) : new ObservableCollection<DocumentUIModel>(await DocumentController.GetDocuments(_serviceDraft.CRM_Id, config));
            }

        }

        /// <summary>
        /// Splits a stored number into a code and the rest. Null, empty or numbers shorter than 7
        /// characters are returned unchanged. Each code is tested first by its Name and then by its
        /// id against the original number. A later match in the list overrides an earlier one, so
        /// the last matching code wins.
        /// </summary>
        private string UpdateMobileNumberWithCode(string mobileNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(mobileNumber) || mobileNumber.Length < 7)
                    return mobileNumber;
                var extractCode = mobileNumber;
                MobileCodes.ForEach(x =>
                {
                    if (mobileNumber.StartsWith(x.Name))
                    {
                        // For example, with a code named "+12" and the number "+12555000111", this
                        // yields "555000111" and selects that code.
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
            catch (Exception) { return mobileNumber; }
        }

        /// <summary>
        /// Selects the profile's nationality by id. An empty id, or one missing from Nationalities,
        /// leaves the current selection untouched.
        /// </summary>
        private void UpadateNationalityWithProfile(string nationalityId)
        {
            if (string.IsNullOrEmpty(nationalityId))
                return;
            var nationality = this.Nationalities.FirstOrDefault(x => x.id == nationalityId);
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
