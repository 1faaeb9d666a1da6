/*
 * Drives a three-page equivalency request form in which every page is bound to this one view
 * model, so all entered values, selections and draft state live here across the pages. Initlize
 * must run first: it loads lookup lists, then service details, then, when an application id is
 * given, the saved draft and its attachments, because restoring a draft matches stored ids against
 * those lists. Continue validates the current page, persists progress through the draft save and
 * update endpoints, and pushes the next page or submits. The JSON of the last saved draft is kept
 * and compared with a freshly built draft when the user leaves, so the user is asked to confirm
 * only when there are unsaved edits. Resubmission of a returned application and the payment
 * callback build a stricter submit model from the same fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.Views.Services.GE_Service.TransfereInside;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace JaldeZo.ViewModels.Equivalency
{
    /// <summary>
    /// The Step2 and Step3 pages are built with this same instance, so moving between pages keeps
    /// every field, selection flag and the shared _serviceDraft, _lastSavedDraftJson and
    /// _documentsConfig state.
    /// </summary>
    public class EquivalencyTransfereInsideViewModel : EquivalencyGE_BaseViewModel
    {
        /// <summary>
        /// Each command getter builds a new handler on every read. The parameter is a step key, and
        /// the error callback only hides the loader so that it does not stay on screen after a
        /// failure.
        /// </summary>
        public ICommand BackCommand => new BaseCommandHandler<string>(async (obj) => await GoBack(obj), null, (ex) => { CallApi.Hide(); });
        /// <summary>
        /// The parameter is a step key ("step1", "step2" or "step3") that Continue switches on.
        /// Whether the command can run is left to CommonUtils.IsNavigating.
        /// </summary>
        public Prism.Commands.DelegateCommand<object> ContinueCommand => new BaseCommandHandler<object>((obj) => Continue(obj), () => CommonUtils.IsNavigating, (ex) => { CallApi.Hide(); });
        public Prism.Commands.DelegateCommand<object> ResubmitCommand => new BaseCommandHandler<object>((obj) => ResubmitCommandExecute(obj), () => CommonUtils.IsNavigating, (ex) => { CallApi.Hide(); });
        public Prism.Commands.DelegateCommand<object> ViewNextCommand => new BaseCommandHandler<object>((obj) => ViewNextCommandExecute(obj), () => CommonUtils.IsNavigating, (ex) => { CallApi.Hide(); });
        /// <summary>
        /// A non-null parameter makes a successful save show a confirmation alert, and the value
        /// "PayLater" changes the saved status. Continue calls the same method with null to save
        /// without an alert.
        /// </summary>
        public ICommand SaveDraftCommand => new BaseCommandHandler<object>(async (obj) => await SaveDraftCommandExecute(obj), () => CommonUtils.IsNavigating, (ex) => { CallApi.Hide(); });
        public Prism.Commands.DelegateCommand<object> ChangeSelectRequestTypeCommand { get => new BaseCommandHandler<object>((obj) => ChangeSelectedRequestType(obj), null, (ex) => { CallApi.Hide(); }); }
        public ICommand SelectedNationlityChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedNationlityChanged(obj), null, (ex) => { CallApi.Hide(); });
        public ICommand SelectedMobileCodeChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedMobileCodeChanged(obj), null, (ex) => { CallApi.Hide(); });
        /// <summary>
        /// SelectedEmirateChanged returns a Task, so this command starts the school reload and
        /// returns without waiting for it to finish.
        /// </summary>
        public ICommand SelectedEmirateChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => { SelectedEmirateChanged(obj); }, null, (ex) => { CallApi.Hide(); });
        public ICommand SelectedCountryOfStudyChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedCountryOfStudyChanged(obj), null, (ex) => { CallApi.Hide(); });
        public ICommand SelectedLanguageChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedLanguageChanged(obj), null, (ex) => { CallApi.Hide(); });
        public ICommand SelectedCurriculumChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedCurriculumChanged(obj), null, (ex) => { CallApi.Hide(); });
        public ICommand SelectedSchoolChangedCommand => new BaseCommandHandler<LookupsUiModel>((obj) => SelectedSchoolChanged(obj), null, (ex) => { CallApi.Hide(); });
        /// <summary>
        /// A plain Xamarin command, so there is no can-execute check and no error callback here.
        /// The work itself is posted to the main thread inside CloseServiceMethod.
        /// </summary>
        public ICommand CloseServiceCommand => new Xamarin.Forms.Command(() => CloseServiceMethod());

        /// <summary>
        /// Filled from the country lookup in LoadLookups and then replaced by a copy sorted by
        /// Name.
        /// </summary>
        ObservableCollection<LookupsUiModel> nationalities = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Nationalities { get => nationalities; set => SetProperty(ref nationalities, value); }

        /// <summary>
        /// Stays null until LoadLookups receives at least one emirate. ValidateStepTwo reads the
        /// IsSelected flags of this list.
        /// </summary>
        ObservableCollection<LookupsUiModel> emirates;

        public ObservableCollection<LookupsUiModel> Emirates { get => emirates; set => SetProperty(ref emirates, value); }

        ObservableCollection<LookupsUiModel> mobileCodes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodes { get => mobileCodes; set => SetProperty(ref mobileCodes, value); }

        /// <summary>
        /// Replaced in GetServiceDetails by exactly two entries, with id "1" first.
        /// ChangeSelectedRequestType depends on that order because it sets the flags through index
        /// 0 and index 1.
        /// </summary>
        ObservableCollection<LookupsUiModel> requestTypes = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> RequestTypes { get => requestTypes; set => SetProperty(ref requestTypes, value); }

        ObservableCollection<LookupsUiModel> curriculums = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Curriculums { get => curriculums; set => SetProperty(ref curriculums, value); }

        ObservableCollection<LookupsUiModel> languages = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Languages { get => languages; set => SetProperty(ref languages, value); }
        /// <summary>
        /// Rebuilt for every emirate choice from the school lookup of that emirate, so its contents
        /// depend on SelectedEmirate.
        /// </summary>
        ObservableCollection<LookupsUiModel> schools = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> Schools { get => schools; set => SetProperty(ref schools, value); }
        /// <summary>
        /// Built from the same country data as Nationalities, but with separate objects, so that
        /// selection flags on one list never show up in the other.
        /// </summary>
        ObservableCollection<LookupsUiModel> countriesOfStudy = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> CountriesOfStudy { get => countriesOfStudy; set => SetProperty(ref countriesOfStudy, value); }

        #region Properties
        private string certificateHolderName;
        private string emirateID;
        private string passportNumber;
        private string email;
        private string mobileNumber;
        private LookupsUiModel selectedMobileCode;
        /// <summary>
        /// ValidateStepOne requires PhoneNumber and PhoneCode either both filled or both empty.
        /// </summary>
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
        /// <summary>
        /// Set only by SelectedCurriculumChanged, which shows it for curriculum id "4".
        /// ValidateStepTwo then requires OtherCurriculum.
        /// </summary>
        private bool showOtherCurriculum;
        /// <summary>
        /// True when the chosen school's Name equals the localized "Other" label. The typed
        /// SchoolName is then sent as the institute name instead of the school's Name.
        /// </summary>
        private bool showOtherShcoolName;

        public string CertificateHolderName { get => certificateHolderName; set => SetProperty(ref certificateHolderName, value); }
        public string EmirateID { get => emirateID; set => SetProperty(ref emirateID, value); }
        public string PassportNumber { get => passportNumber; set => SetProperty(ref passportNumber, value); }
        public string Email { get => email; set => SetProperty(ref email, value); }
        public string MobileNumber { get => mobileNumber; set => SetProperty(ref mobileNumber, value); }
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
        public string CertificateTitle { get => certificateTitle; set => SetProperty(ref certificateTitle, value); }
        public string YearOfStudyFromKG { get => yearOfStudyFromKG; set => SetProperty(ref yearOfStudyFromKG, value); }
        public string YearOfStudyEndGrade { get => yearOfStudyEndGrade; set => SetProperty(ref yearOfStudyEndGrade, value); }
        public string StudentId { get => studentId; set => SetProperty(ref studentId, value); }
        public string OtherCurriculum { get => otherCurriculum; set => SetProperty(ref otherCurriculum, value); }
        public bool ShowOtherCurriculum { get => showOtherCurriculum; set => SetProperty(ref showOtherCurriculum, value); }
        public bool ShowOtherShcoolName { get => showOtherShcoolName; set => SetProperty(ref showOtherShcoolName, value); }
        #endregion

        /// <summary>
        /// Only stores values here. All loading is deferred to the Init command.
        /// </summary>
        public EquivalencyTransfereInsideViewModel(string serviceId, ServiceStatusEnum serviceStatus, string applicationId = null, string backendRequestId = null, string title = null) : base(serviceId, serviceStatus, applicationId, backendRequestId, title)
        {
            Title = title;
            _backendRequestId = backendRequestId;
            // The can-execute check makes Init run only while the lookups or the service details
            // are still missing. Once both have loaded, running the command again does nothing,
            // and a failed load leaves it able to run again.
            Init = new BaseCommandHandler(() => Initlize(serviceId, applicationId, backendRequestId), () => equivalencyLookups == null || ServiceDetails == null, (ex) => { CallApi.Hide(); });
        }

        /// <summary>
        /// Keeps at most one mobile code flagged: every flag in MobileCodes is cleared before the
        /// chosen entry is marked and stored. A null argument leaves the current selection
        /// untouched.
        /// </summary>
        private void SelectedMobileCodeChanged(LookupsUiModel mobileCode)
        {
            if (mobileCode == null) return;
            MobileCodes.ForEach(x => x.IsSelected = false);
            mobileCode.IsSelected = true;
            SelectedMobileCode = mobileCode;
        }

        /// <summary>
        /// An entry with id "0" is ignored, just like null, so the current nationality stays
        /// selected. Otherwise the method does the same single-selection flag reset as the mobile
        /// code handler.
        /// </summary>
        private void SelectedNationlityChanged(LookupsUiModel nationality)
        {
            if (nationality == null || nationality.id == "0")
                return;

            CallApi.Show();
            Nationalities.ForEach(x => x.IsSelected = false);
            nationality.IsSelected = true;
            SelectedNationality = nationality;
            CallApi.Hide();
        }

        /// <summary>
        /// Request type id "1" marks the first entry and reloads the personal fields from the
        /// stored user profile. Any other id marks the second entry and blanks the personal fields
        /// so they can be typed in by hand.
        /// </summary>
        private void ChangeSelectedRequestType(object obj)
        {
            if (obj == null)
                return;
            var requestType = (LookupsUiModel)obj;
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
                // Only the fields typed into the form are blanked. CreateSubmitModel and
                // CreateDraftModel still take birth date, gender and user name from
                // Settings.UserProfile whichever request type is chosen.
                CertificateHolderName = MobileNumber = MobileNumber = Email = PassportNumber = EmirateID = PhoneNumber = string.Empty;
                Nationalities.ForEach(x => x.IsSelected = false);
                SelectedNationality = null;
                SelectedMobileCode = null;
            }
        }

        /// <summary>
        /// Fetches the schools for the chosen emirate id and replaces the Schools list. An empty or
        /// null result gives an empty list, so a school from another emirate cannot stay
        /// selectable.
        /// </summary>
        async Task SelectedEmirateChanged(LookupsUiModel obj)
        {
            if (obj == null) return;
            CallApi.Show();
            SelectedEmirate = obj;
            SelectedEmirate.IsSelected = true;
            var schoolsResult = await EquivalencyGEController.GetEquivalencyGESchools(SelectedEmirate.id);
            // Cleared before the list is swapped, so a school id from the previous emirate is
            // never kept with the new school list.
            SelectedSchool = null;
            if (schoolsResult == null || !schoolsResult.Any())
            {
                Schools = new ObservableCollection<LookupsUiModel>();
                CallApi.Hide();

                return;
            }
            Schools = new ObservableCollection<LookupsUiModel>(schoolsResult);
            CallApi.Hide();
        }

        void SelectedCountryOfStudyChanged(LookupsUiModel selected)
        {

        }

        void SelectedLanguageChanged(LookupsUiModel obj)
        {
        }

        /// <summary>
        /// The school name field is shown by comparing the localized display name with
        /// ApplicationResource.Other. Choosing "Other" empties SchoolName so the user types a fresh
        /// name.
        /// </summary>
        void SelectedSchoolChanged(LookupsUiModel selected)
        {
            if (selected == null) return;
            ShowOtherShcoolName = selected.Name == ApplicationResource.Other;
            if (ShowOtherShcoolName)
                SchoolName = string.Empty;
        }

        /// <summary>
        /// Curriculum id "4" shows the free-text curriculum field. Any other id hides it and
        /// empties OtherCurriculum, so text typed earlier is not sent with the draft or the submit
        /// model.
        /// </summary>
        void SelectedCurriculumChanged(LookupsUiModel selected)
        {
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

        /// <summary>
        /// Submitted turns off both form editing and attachment editing. Returned allows only
        /// attachment edits. Any other status stores _applicationStatus and leaves both flags as
        /// they were.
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
        /// An empty step key, or an application that is Submitted or PendingPayment, closes the
        /// page at once. Otherwise the user is asked to confirm leaving only when the current draft
        /// differs from the last saved one.
        /// </summary>
        private async Task GoBack(string stepNum)
        {
            if (stepNum.IsNullOrWhiteSpace()
                || _applicationStatus == ServiceStatusEnum.Submitted || _applicationStatus == ServiceStatusEnum.PendingPayment)
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync(false);
                return;
            }

            var flag = true;
            // Builds the draft model fresh and serializes it, so the comparison covers every field
            // CreateDraftModel includes. Adding a field there changes when this prompt appears.
            if (!CommonUtils.CompareJson(Newtonsoft.Json.JsonConvert.SerializeObject(CreateDraftModel()), _lastSavedDraftJson))
            {
                flag = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
            }

            if (flag)
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync(false);
            }
        }
        /// <summary>
        /// Posts the work to the main thread and pops back to the last modal page instead of just
        /// this page. A Submitted application closes at once. Unlike GoBack, a PendingPayment
        /// application still goes through the unsaved-changes check.
        /// </summary>
        private void CloseServiceMethod()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (_applicationStatus == ServiceStatusEnum.Submitted)
                {
                    App.PopToLastModel();
                    return;
                }

                var flag = true;
                // If nothing changed since the last save, the page closes without a prompt.
                if (CommonUtils.CompareJson(Newtonsoft.Json.JsonConvert.SerializeObject(CreateDraftModel()), _lastSavedDraftJson))
                {
                    App.PopToLastModel();
                    return;
                }

                flag = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);

                if (flag)
                {
                    App.PopToLastModel();
                }
            });
        }

        /// <summary>
        /// The first save creates the draft and keeps the CRM id it gets back. Later saves update
        /// that draft, as Draft, or as PendingPayment when the parameter is "PayLater" and the
        /// attachments pass validation. If a call returns null, the previous _serviceDraft is kept.
        /// </summary>
        private async Task SaveDraftCommandExecute(object obj)
        {
            CallApi.Show();
            // A request type must be chosen before anything is saved. GetServiceDetails normally
            // selects the first type, so this fails only when neither entry is flagged.
            if (!RequestTypes.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Attention, ApplicationResource.PleaseSelect, ApplicationResource.EquivalencyRequestType, ApplicationResource.OK);
                return;
            }


            ServiceDraftResponse result;
            if (string.IsNullOrEmpty(_serviceDraft.CRM_Id))
            {
                result = await SaveAsDraft(ServiceDetails.ServiceId, _equivalencySubmitModel);
                // If SaveAsDraft returns null, the old _serviceDraft is kept and its CRM id stays
                // empty, so the next save tries to create the draft again.
                _serviceDraft = result ?? _serviceDraft;
                // The CRM id is copied into _equivalencySubmitModel as well, keeping it in line
                // with the id stored in _serviceDraft.
                _equivalencySubmitModel.CrmApplicationId = _serviceDraft.CRM_Id;
            }
            else
            {
                var status = ServiceStatusEnum.Draft;
                if (obj is string str && str.Equals("PayLater"))
                {
                    // Paying later needs the attachment page to be valid first. On failure the
                    // method returns before the update call, and no draft is written.
                    if (!await ValidateAttachmentsdStep()) return;
                    status = ServiceStatusEnum.PendingPayment;
                }
                result = await UpdateDraft(_serviceDraft.CRM_Id, ServiceDetails.ServiceId, _serviceDraft.OrderNumber, _equivalencySubmitModel, status);
                _serviceDraft = result ?? _serviceDraft;
            }

            // The success alert appears only for a direct save command, which passes a parameter,
            // and only when a CRM id exists. The silent save from Continue passes null and never
            // shows it.
            if (!string.IsNullOrEmpty(_serviceDraft.CRM_Id) && obj != null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage, ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
            }
            CallApi.Hide();
        }

        /// <summary>
        /// A strict builder for final submission. School, language and curriculum ids go through
        /// int.Parse with no null check, so it is called only after ValidateStepTwo has required
        /// those selections. Birth date is formatted with the en-US culture as dd-MMM-yyyy, so 5
        /// March 2001 becomes "05-Mar-2001", and a missing birthday gives a null DateOfBirth.
        /// </summary>
        private GeEquivalencySubmitModel CreateSubmitModel()
        {
            var userProfile = Settings.UserProfile;

            var model = new GeEquivalencySubmitModel
            {
                ApplicantFullName = CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = userProfile.Birthday?.Date.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")),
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
                    Emirate = SelectedEmirate?.id,
                    InstituteId = int.Parse(SelectedSchool.id),
                    CertificateLanguage = int.Parse(selectedLanguage.id),
                    StudyStartYear = YearOfStudyFromKG,
                    GraduationYear = YearOfStudyEndGrade,
                    CurriculumId = int.Parse(SelectedCurriculum.id),
                    Title = CertificateTitle,
                    StudentNo = StudentId,
                    StudyCountryId = SelectedCountryOfStudy?.id,
                    EducationalInstituteName = ShowOtherShcoolName ? SchoolName : SelectedSchool?.Name,
                    StudyLevelId = 30,
                    InstituteTypeId = "1",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum,
                }
            };


            return model;
        }

        /// <summary>
        /// A lenient builder used both to save drafts and to detect unsaved changes. A missing
        /// school, language or curriculum maps to 0, and a missing birthday maps to the fixed
        /// "01-Jan-1990", so an incomplete form can still be serialized. Unlike the submit model,
        /// it also carries _documentsConfig.
        /// </summary>
        private GeEquivalencySubmitModel CreateDraftModel()
        {
            var userProfile = Settings.UserProfile;
            // The value is computed only when Birthday has a value, so the fallback string is used
            // only for profiles without a birthday.
            var birthday = userProfile.Birthday.HasValue
                ? userProfile.Birthday?.Date.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"))
                : "01-Jan-1990";

            var model = new GeEquivalencySubmitModel
            {
                ApplicantFullName = CertificateHolderName,
                ApplySelf = SelectedRequestType?.id,
                CrmApplicationId = _serviceDraft?.CRM_Id,
                DateOfBirth = birthday,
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
                    Emirate = SelectedEmirate?.id,
                    InstituteId = SelectedSchool == null ? 0 : int.Parse(SelectedSchool.id),
                    CertificateLanguage = SelectedLanguage == null ? 0 : int.Parse(SelectedLanguage.id),
                    StudyStartYear = YearOfStudyFromKG,
                    GraduationYear = YearOfStudyEndGrade,
                    CurriculumId = SelectedCurriculum == null ? 0 : int.Parse(SelectedCurriculum.id),
                    Title = CertificateTitle,
                    StudentNo = StudentId,
                    StudyCountryId = SelectedCountryOfStudy?.id,
                    EducationalInstituteName = ShowOtherShcoolName ? SchoolName : SelectedSchool?.Name,
                    StudyLevelId = 30,
                    InstituteTypeId = "1",
                    Notes = "Notes",
                    Curriculum = OtherCurriculum,

                },
                documentsConfig = _documentsConfig
            };
            return model;
        }

        /// <summary>
        /// The model argument is replaced by a fresh draft model, so the caller's object is never
        /// sent.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft(string serviceId, GeEquivalencySubmitModel model)
        {
            model = CreateDraftModel();
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            var response = await ServiceCatalogController.SaveDraft(serviceId, json);
            // The returned CRM id is put into the model before the baseline JSON is recorded.
            // After the caller stores the response in _serviceDraft, CreateDraftModel produces the
            // same CRM id, so an unchanged form compares equal.
            model.CrmApplicationId = response?.CRM_Id;
            _lastSavedDraftJson = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            return response;
        }

        /// <summary>
        /// The JSON sent is built from the current form, not from the model argument. The status
        /// goes to the server as its integer value.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft(string crmId, string serviceId, string orderNumber, GeEquivalencySubmitModel model, ServiceStatusEnum status)
        {
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(CreateDraftModel());
            // The baseline is recorded before the server call, so it changes even when the update
            // fails or returns null.
            _lastSavedDraftJson = json;
            return await ServiceCatalogController.UpdateDraft(crmId, serviceId, orderNumber, json, (int)status);
        }

        /// <summary>
        /// Moves between pages without validating or saving, unlike Continue. A non-string
        /// parameter fails the cast.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            if (obj == null) return;
            var key = (string)obj;

            switch (key)
            {
                case "step1":
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep2(this));
                    break;
                case "step2":
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep3(this));
                    break;
                case "step3":
                    // From the last page, the user returns to the last modal page. The call is
                    // posted to the main thread, and any exception is reported instead of being
                    // thrown back into the command.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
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
        /// Resubmits a returned application. The checks run in order: attachments, accepted terms,
        /// returned documents. The first failure stops the method. The finally block hides the
        /// loader on every path, the early returns included.
        /// </summary>
        private async Task ResubmitCommandExecute(object obj)
        {
            try
            {
                CallApi.Show();
                if (!await ValidateAttachmentsdStep()) return;
                if (!await CheckAcceptedTerms()) return;
                if (!await ValidateReturnedDocument()) return;
                var model = CreateSubmitModel();
                model.BackendRequestId = _backendRequestId;
                // Success is judged only by a non-empty applicationId in the response. A null
                // response or an empty id shows the server error alert and keeps the user on the
                // page.
                var result = await EquivalencyGEController.UpdateEquivalencyGE(model);
                if (string.IsNullOrEmpty(result?.applicationId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.TryAgain);
                    return;
                }
                // The confirmation page gets the CRM id from the submit model and the StepNumber
                // chosen when the draft was loaded.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new Views.Services.ConfirmationPage.ServiceConfirmationPage(model.CrmApplicationId, StepNumber));
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Shows the loader, checks that a step key and a request type exist, saves the draft
        /// silently, and then validates and advances for that step. The draft is saved before the
        /// step is validated, so progress is kept even when validation fails.
        /// </summary>
        async Task Continue(object obj)
        {
            CallApi.Show();
            // This error path returns with the loader still showing.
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
                    // A failed step-one check breaks out of the switch instead of returning, so
                    // the loader is hidden below. The step-two and step-three failures return
                    // early.
                    if (!await ValidateStepOne()) break;
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep2(this));
                    break;
                case "step2":
                    if (!await ValidateStepTwo()) return; //Return to avoid hide loader
                    // Attachments are loaded only after step two passes, because their document
                    // configuration depends on the certificate language chosen on that page.
                    await GetAttachmentConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id);
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep3(this));
                    break;
                case "step3":
                    if (!await ValidateAttachmentsdStep()) return;
                    if (!await CheckAcceptedTerms()) return;
                    // The submit model is built only after the attachment and terms checks, and
                    // those come after ValidateStepTwo has already passed on the earlier page.
                    await SubmitInitialVerification(CreateSubmitModel());
                    break;
            }

            CallApi.Hide();
        }

        /// <summary>
        /// Forwards to LoadAttachmentDrafts, which reads the CRM id from _serviceDraft itself.
        /// </summary>
        private async Task GetAttachmentConfig(string serviceId, string crmApplicationId)
        {
            await LoadAttachmentDrafts(crmApplicationId);
        }


        /// <summary>
        /// Handles a payment result on the main thread. A failure shows a retry alert. A success
        /// submits the application and, when the submission succeeds, opens the happiness meter
        /// with the returned reference number. Exceptions are reported and shown as a server error,
        /// and the loader is hidden in every case.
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
                    var result = await SubmitApplication(CreateSubmitModel());
                    // Item1 of the tuple says whether the submission succeeded, and Item2 holds
                    // the reference number passed to the next page.
                    if (result.Item1)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(serviceId: 8531.ToString(), refNumber: result.Item2, false, false, _serviceDraft.CRM_Id, 4));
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
        /// Checks the step-one fields in a fixed order. The first failure shows its own alert and
        /// returns false, so only one message appears at a time.
        /// </summary>
        private async Task<bool> ValidateStepOne()
        {
            if (string.IsNullOrEmpty(CertificateHolderName))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseEnter + " " + ApplicationResource.CertificateHolderName, ApplicationResource.OK);
                return false;
            }

            if (!Nationalities.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseSelect + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                return false;
            }

            // The Emirates ID must be exactly 15 characters. Values loaded from the profile or a
            // draft have their dashes removed, so an ID stored as four dash-separated digit groups
            // of 3, 4, 7 and 1 digits becomes 15 characters and passes.
            if (string.IsNullOrEmpty(EmirateID) || EmirateID.Length != 15)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.EmiratesIdNumberValidationMessage, ApplicationResource.OK);
                return false;
            }

            // Only a minimum length of 5 is enforced for the passport number. The characters
            // themselves are not checked.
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

            // This check and the next one make PhoneNumber and PhoneCode both present or both
            // absent. An empty phone number with an empty code passes.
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
        /// Checks the step-two fields in the order the page shows them and stops at the first
        /// failure. It also ensures that CreateSubmitModel's int.Parse calls get a selected school,
        /// language and curriculum.
        /// </summary>
        private async Task<bool> ValidateStepTwo()
        {
            if (SelectedCountryOfStudy == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.PleaseSelect + " " + ApplicationResource.CountryofStudy, ApplicationResource.OK);
                return false;
            }

            // Relies on the IsSelected flags in the list, not on SelectedEmirate. The emirate
            // handler sets the flag on the chosen entry.
            if (!Emirates.Any(x => x.IsSelected))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.EmirateValidationMessage, ApplicationResource.OK);
                return false;
            }

            // Both the stored selection and a flag in the current Schools list are required. After
            // an emirate change clears SelectedSchool, the user must pick a school again.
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

            // Mirrors SelectedCurriculumChanged: curriculum id "4" needs the free-text curriculum.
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

            // Both years must lie between 1900 and the device's current year. Text that does not
            // parse as an integer skips these range checks.
            int currentYear = DateTime.Now.Year;
            if (int.TryParse(YearOfStudyFromKG, out int yearOfStudyFromKG))
            {
                if (yearOfStudyFromKG > currentYear || yearOfStudyFromKG < 1900)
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

            if (int.TryParse(YearOfStudyEndGrade, out int yearOfStudyEndGrade))
            {
                if (yearOfStudyEndGrade > currentYear || yearOfStudyEndGrade < 1900)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyEndGradeValidationMessage, ApplicationResource.OK);
                    return false;
                }
            }

            // The start year must come strictly before the graduation year. For example, 2010 and
            // 2022 pass, while 2022 and 2022 or 2023 and 2022 fail.
            if (YearOfStudyFromKG.Equals(YearOfStudyEndGrade) || (int.Parse(YearOfStudyFromKG) > int.Parse(YearOfStudyEndGrade)))
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.YearOfStudyStartCanNotBeGraterThanGraduationYear, ApplicationResource.OK);
                return false;
            }

            return true;
        }

        #region Load Data
        /// <summary>
        /// The order matters. Lookups come first, so profile and draft ids can be matched against
        /// the lists. Service details then create the request types and languages and select the
        /// first type. A draft, when present, overwrites those defaults.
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
                // A Returned or PendingPayment application opens straight on the attachment page,
                // with both later pages pushed without animation so back navigation still works.
                // _applicationStatus must already have been set before this check, because nothing
                // earlier in this method sets it.
                if (_applicationStatus == ServiceStatusEnum.Returned || _applicationStatus == ServiceStatusEnum.PendingPayment)
                {
                    _backendRequestId = backendRequestId;
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep2(this), false);
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new EquivalencyTransfereInsideStep3(this), false);
                }
            }
            CallApi.Hide();
        }

        /// <summary>
        /// A missing response, or one without document configurations, shows an error and leaves
        /// ServiceDetails null. The Init command can then run again.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            var serviceDetails = await ServiceCatalogController.GetServiceDetails(serviceId);
            if (serviceDetails == null || serviceDetails.DocumentServiceConfigurations == null || !serviceDetails.DocumentServiceConfigurations.Any())
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            ServiceDetails = serviceDetails;
            Attachments = new ObservableCollection<DocumentUIModel>();
            // The ids here are what ApplySelf stores in drafts. Id "1" is the entry that loads the
            // user's own profile data.
            RequestTypes = new ObservableCollection<LookupsUiModel>
            {
                new LookupsUiModel { id = "1", Name = ApplicationResource.Self},
                new LookupsUiModel { id = "2", Name = ApplicationResource.ChlidSibling},
            };

            // The language ids are cast to EquivalencyLanguageEnum in LoadAttachmentDrafts, so
            // they must match that enum's values.
            Languages = new ObservableCollection<LookupsUiModel> {
                new LookupsUiModel { id = "2", Name = ApplicationResource.Arabic},
                new LookupsUiModel { id = "1", Name = ApplicationResource.English},
                new LookupsUiModel { id = "3", Name = ApplicationResource.Other}
           };

            // Selecting the first request type loads the profile into the form again, after
            // LoadLookups has already done so.
            ChangeSelectedRequestType(RequestTypes[0]);
        }

        /// <summary>
        /// Makes three lookup calls. If any of them returns null, an error is shown and the lists
        /// are not filled, although equivalencyLookups keeps whatever value it received.
        /// </summary>
        private async Task LoadLookups()
        {
            equivalencyLookups = await EquivalencyGEController.GetLookups();
            var countries = await ConfigurationController.GetCountriesForEquivalency();
            var emiratesresult = await ConfigurationController.GetEmirates();
            if (equivalencyLookups == null || countries == null || emiratesresult == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }

            if (countries.Any())
            {
                countries.ForEach(x =>
                {
                    // The display name follows the saved app language: Arabic names when it is
                    // "ar", English names otherwise. The lists are then sorted by that localized
                    // name.
                    var lookup = new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn, IsArabicCountry = x.IsArabic };
                    Nationalities.Add(lookup);
                    CountriesOfStudy.Add(new LookupsUiModel { id = lookup.id, Name = lookup.Name, IsArabicCountry = lookup.IsArabicCountry });
                });
                Nationalities = new ObservableCollection<LookupsUiModel>(Nationalities.OrderBy(x => x.Name));
                CountriesOfStudy = new ObservableCollection<LookupsUiModel>(CountriesOfStudy.OrderBy(x => x.Name));
                // Preselects a fixed country of study by its id. FirstOrDefault gives null when
                // that id is not in the list.
                var selected = CountriesOfStudy.FirstOrDefault(x => x.id.Equals("1483e18d-6d27-ec11-a4bb-0050560105ba"));
                selected.IsSelected = true;
                SelectedCountryOfStudy = selected;
            }

            if (emiratesresult.Any())
            {
                var emirates = new ObservableCollection<LookupsUiModel>();
                emiratesresult.ForEach(x => emirates.Add(new LookupsUiModel { id = x.Id.ToString(), Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn }));
                Emirates = new ObservableCollection<LookupsUiModel>(emirates.OrderBy(x => x.Name));
            }

            // MobileCodes must be filled before LoadUserProfileData runs below, because splitting
            // the profile's mobile number looks for a code prefix in this list.
            MobileCodes = new ObservableCollection<LookupsUiModel>(equivalencyLookups.MobileCodes.GetListUiFromJsonModel().OrderBy(x => x.Name));
            Curriculums = new ObservableCollection<LookupsUiModel>(equivalencyLookups.SecondaryCurriculums.GetListUiFromJsonModel().OrderBy(x => x.Name));
            LoadUserProfileData();
        }

        /// <summary>
        /// Copies identity and contact fields from the stored profile. The Emirates ID loses its
        /// dashes, the mobile code prefix is split off the number and selected, and the nationality
        /// is matched by id.
        /// </summary>
        private void LoadUserProfileData()
        {
            var user = Settings.UserProfile;
            CertificateHolderName = user.FullName;
            EmirateID = user.EmiratesIdNumber?.Replace("-", string.Empty);
            PassportNumber = user.PassportNumber;
            Email = user.Email;
            MobileNumber = UpdateMobileNumberWithCode(user.MobileNumber);
            UpadateNationalityWithProfile(user.NationalityId);
        }

        /// <summary>
        /// Restores a saved draft into the form. Personal fields and the request type come first,
        /// then certificate details. Emirate and schools are restored before the school lookup so
        /// the school can be found by id. Finally the baseline JSON is recorded so that only later
        /// edits count as unsaved.
        /// </summary>
        private async Task LoadDraftData(string applicationId)
        {
            var draftResponse = await ServiceCatalogController.GetDraft(applicationId);
            // An empty draft JSON leaves the form as the profile and defaults filled it.
            if (string.IsNullOrEmpty(draftResponse.DraftJson)) return;

            var model = Newtonsoft.Json.JsonConvert.DeserializeObject<GeEquivalencySubmitModel>(draftResponse.DraftJson);
            if (model == null)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            // The CRM id is the application id this page was opened with, not a value read from
            // the response. Later saves therefore update this draft rather than create a new one.
            _serviceDraft = new ServiceDraftResponse
            {
                CRM_Id = applicationId,
                OrderNumber = draftResponse.OrderNumber,
                ApplicationPaid = draftResponse.ApplicationPaid,
                BackendRequestId = draftResponse.BackendRequestId,
                Status = draftResponse.Status,
                SubmitDate = draftResponse.SubmitDate,
                DraftJson = draftResponse.DraftJson,
                Service = draftResponse.Service
            };
            // ApplicationPaid picks StepNumber 4 and an unpaid application picks 5.
            // ResubmitCommandExecute later passes this value to the confirmation page.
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
                if(requestType != null)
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
            // A code stored in the draft takes priority. If its id is not found, the code taken
            // from the number's prefix is kept through the ?? fallback.
            SelectedMobileCode = MobileCodes.FirstOrDefault(x => x.id == model.MobileCode?.ToString()) ?? SelectedMobileCode;
            if(SelectedMobileCode != null)
            {
                SelectedMobileCodeChanged(SelectedMobileCode);
            }
            if (model.CertificateDetail == null) return;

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
                    // Awaited here so that Schools holds this emirate's schools before the school
                    // id is matched further down.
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
                var contryOfStudy = CountriesOfStudy.FirstOrDefault(x => x.id == model.CertificateDetail.StudyCountryId);

                if (contryOfStudy != null)
                {
                    SelectedCountryOfStudy = contryOfStudy;
                    contryOfStudy.IsSelected = true;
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

            // A school can be restored only when an emirate was restored and its school list came
            // back with entries.
            if (model.CertificateDetail.InstituteId != 0 && Schools != null && Schools.Any())
            {
                var school = Schools.FirstOrDefault(x => x.id == model.CertificateDetail.InstituteId.ToString());
                if (school != null)
                {
                    SelectedSchool = school;
                    school.IsSelected = true;
                    ShowOtherShcoolName = SelectedSchool.Name == ApplicationResource.Other;
                    // The institute name is copied from the draft even when the school is not
                    // "Other". In that case it is expected to equal the school's own name.
                    SchoolName = model.CertificateDetail.EducationalInstituteName;
                }
            }
            // Serializes the restored form the same way the exit checks do, so an unedited form
            // compares equal and leaving it causes no prompt.
            _lastSavedDraftJson = Newtonsoft.Json.JsonConvert.SerializeObject(CreateDraftModel());
        }

        /// <summary>
        /// Needs a selected language because the document configuration is chosen by language.
        /// Without one, the method does nothing and Attachments keep their previous contents.
        /// </summary>
        private async Task LoadAttachmentDrafts(string applicationId)
        {
            if(SelectedLanguage == null) return;

            // The language id string becomes an enum value. For example, "1" maps to the enum
            // member whose value is 1. The resulting config is stored so that CreateDraftModel
            // includes it in saved drafts.
            var documentsConfig = EquGEAttachmentConfigConstants.EquTransfereInsideConfig((EquivalencyLanguageEnum)int.Parse(SelectedLanguage.id));
            _documentsConfig = documentsConfig;

            var configs = await ServiceCatalogController.GetAttachmentsConfig(ServiceDetails.ServiceId, _serviceDraft.CRM_Id, documentsConfig);
            if (configs != null && configs.Any())
            {
                // A Returned application loads its returned documents instead of the regular
                // document list.
                var attachments = _applicationStatus == ServiceStatusEnum.Returned
                            ? await DocumentController.GetReturnedDocuments(_serviceDraft.CRM_Id, configs)
                            : await DocumentController.GetDocuments(_serviceDraft.CRM_Id, configs);
                Attachments = new ObservableCollection<DocumentUIModel>(attachments);
            }
        }

        #endregion
        #region Helper Methods

        /// <summary>
        /// Splits a stored mobile number into a selected code and the rest. A number shorter than 7
        /// characters comes back unchanged. Each code is tried by its Name prefix and then by its
        /// id prefix, and because the loop visits every code, the last match wins. If a code's Name
        /// were "971", "971500000000" would give "500000000". Any exception returns the input
        /// unchanged.
        /// </summary>
        string UpdateMobileNumberWithCode(string mobileNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(mobileNumber) || mobileNumber.Length < 7) return mobileNumber;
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
        /// Leaves the current selection alone when the id is empty or not found in Nationalities.
        /// Otherwise it applies the same clear-then-flag single selection as the nationality
        /// command.
        /// </summary>
        void UpadateNationalityWithProfile(string nationalityId)
        {
            if (string.IsNullOrEmpty(nationalityId)) return;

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
