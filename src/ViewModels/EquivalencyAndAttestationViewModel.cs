/*
 * Drives an application form for equivalency and attestation. When the page first appears, it
 * loads lookup lists and restores a saved draft if an application id was given. The institute,
 * study level, major and sub-major pickers form a cascade: each choice fetches the next list from
 * the server. ReadAllInputData is the one place where the bound properties become the JSON model,
 * and draft creation, draft update, the close-page change check and submission all go through it.
 * _serviceDraft.CRM_Id is shared state: it stays empty until the first draft save returns, and
 * picked attachments are only uploaded once it is set.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.ToWhomItMayConcernCertificate;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// View model for the whole form. Lookup lists, selections, draft ids and save state all live
    /// in its fields, and the command getters below build a new handler object on every read.
    /// </summary>
    public class EquivalencyAndAttestationViewModel : newBaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// The lambda that receives ex hides the loading overlay, so a failing handler doesn't
        /// leave the page blocked.
        /// </summary>
        public ICommand SelectedNationalityChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) => ChangedCommand(obj),
                 null,
                    (ex) => CallApi.Hide()        );
            }
        }

        public ICommand SelectedInstituteChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) => ChangedCommand(obj),
                 null,
                    (ex) => CallApi.Hide()        );
            }
        }

        public ICommand SelectedStudyLevelChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) => ChangedCommand(obj),
                 null,
                    (ex) => CallApi.Hide()        );
            }
        }

        public ICommand SelectedMajorChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) => ChangedCommand(obj),
                 null,
                    (ex) => CallApi.Hide()        );
            }
        }

        public ICommand SelectedSubMajorChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) => ChangedCommand(obj),
                 null,
                    (ex) => CallApi.Hide()        );
            }
        }

        public ICommand SelectedProgrameChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (obj) => ChangedCommand(obj),
                 null,
                    (ex) => CallApi.Hide()        );
            }
        }

        void ChangedCommand(LookupsUiModel selected)
        {
        }

        private bool _emirateIdVisibility;
        /// <summary>
        /// Set from the cached profile in GetUserProfileData: true only when the profile has a
        /// non-blank Emirates id number.
        /// </summary>
        public bool EmirateIdVisibility
        {
            get
            {
                return _emirateIdVisibility;
            }
            set
            {
                _emirateIdVisibility = value;
                NotifyPropertyChanged("EmirateIdVisibility");
            }
        }

        /// <summary>
        /// JSON of the last draft the server accepted, or of the draft loaded at start.
        /// CloseServiceMethod compares the current input against it to decide whether closing needs
        /// a confirmation. While it is empty, closing always asks.
        /// </summary>
        private string _lastSavedDraftJson;
        /// <summary>
        /// Reset to false at the start of every SaveOrUpdateDraft and set true only after a
        /// successful create or update. Submit reads it because silent saves show no alert of their
        /// own.
        /// </summary>
        private bool _draftSaved;
        private string _fullNameInArabic;
        public string FullNameInArabic
        {
            get { return _fullNameInArabic; }
            // A null value is ignored and the old text is kept. LoadDraft relies on this: a field
            // missing from the draft JSON leaves the property as it was instead of clearing it.
            set
            {
                if (value == null)
                {
                    return;
                }

                _fullNameInArabic = value;
                NotifyPropertyChanged("FullNameInArabic");
            }
        }

        private string _fullNameInEnglish;
        public string FullNameInEnglish
        {
            get { return _fullNameInEnglish; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _fullNameInEnglish = value;
                NotifyPropertyChanged("FullNameInEnglish");
            }
        }

        private ObservableCollection<LookupsUiModel> _StudytypeList;
        public ObservableCollection<LookupsUiModel> StudytypeList
        {
            get { return _StudytypeList; }
            set { _StudytypeList = value; NotifyPropertyChanged("StudytypeList"); }
        }

        /// <summary>
        /// Starts as an empty placeholder whose id is blank. Validate and ReadAllInputData treat a
        /// blank id as "nothing chosen", so the property is never null.
        /// </summary>
        private LookupsUiModel _selectstudytype = new LookupsUiModel();
        public LookupsUiModel Selectstudytype
        {
            get { return _selectstudytype; }
            set
            {
                // LoadDraft assigns the result of FirstOrDefault. When the drafted id is not in
                // the list, the placeholder or previous choice is kept.
                if (value == null)
                {
                    return;
                }

                _selectstudytype = value;
                NotifyPropertyChanged("Selectstudytype");
            }
        }

        private ObservableCollection<LookupsUiModel> _institutes;
        public ObservableCollection<LookupsUiModel> Institutes
        {
            get { return _institutes; }
            set { _institutes = value; NotifyPropertyChanged("Institutes"); }
        }

        /// <summary>
        /// Root of the selection cascade: institute, then study level, then major, then sub-major.
        /// Each level's list is fetched using the ids of all the levels above it.
        /// </summary>
        private LookupsUiModel _selectedInstitute = new LookupsUiModel();
        public LookupsUiModel SelectedInstitute
        {
            get { return _selectedInstitute; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedInstitute = value;
                NotifyPropertyChanged("SelectedInstitute");
                // Only a real institute id starts the cascade. For example, switching from
                // institute A to B empties StudyLevels, Majors and SubMajors, resets the three
                // child selections, then queues GetStudyLevels(B). Without the reset, a major
                // belonging to A could be submitted together with B.
                if (!string.IsNullOrWhiteSpace(SelectedInstitute.id))
                {
                    StudyLevels = new ObservableCollection<LookupsUiModel>();
                    Majors = new ObservableCollection<LookupsUiModel>();
                    SubMajors = new ObservableCollection<LookupsUiModel>();
                    // These placeholders have blank ids, so their own setters skip their cascade
                    // branches and start no extra fetches.
                    SelectedStudyLevel = new LookupsUiModel();
                    SelectedMajor = new LookupsUiModel();
                    SelectedSubMajor = new LookupsUiModel();
                    // Queued on the main thread instead of awaited, so the setter returns at once.
                    // GetStudyLevels reselects the drafted study level if draftedModel is set.
                    Device.BeginInvokeOnMainThread(async () => await GetStudyLevels(SelectedInstitute.id));
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _studyLevels;
        public ObservableCollection<LookupsUiModel> StudyLevels
        {
            get { return _studyLevels; }
            set { _studyLevels = value; NotifyPropertyChanged("StudyLevels"); }
        }

        private LookupsUiModel _selectedStudyLevel = new LookupsUiModel();
        public LookupsUiModel SelectedStudyLevel
        {
            get { return _selectedStudyLevel; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedStudyLevel = value;
                NotifyPropertyChanged("SelectedStudyLevel");
                // A real study level clears the major and sub-major lists, then fetches majors for
                // the current institute and this level. The ids are read when the queued action
                // runs.
                if (!string.IsNullOrWhiteSpace(SelectedStudyLevel.id))
                {
                    Majors = new ObservableCollection<LookupsUiModel>();
                    SubMajors = new ObservableCollection<LookupsUiModel>();
                    Device.BeginInvokeOnMainThread(async () => await GetMajors(SelectedInstitute.id, SelectedStudyLevel.id));
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _majors;
        public ObservableCollection<LookupsUiModel> Majors
        {
            get { return _majors; }
            set { _majors = value; NotifyPropertyChanged("Majors"); }
        }

        private LookupsUiModel _selectedMajor = new LookupsUiModel();
        public LookupsUiModel SelectedMajor
        {
            get { return _selectedMajor; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedMajor = value;
                NotifyPropertyChanged("SelectedMajor");
                // A real major clears the sub-major list and fetches sub-majors using all three
                // parent ids. Sub-major is the leaf of the cascade and triggers nothing further.
                if (!string.IsNullOrWhiteSpace(SelectedMajor.id))
                {
                    SubMajors = new ObservableCollection<LookupsUiModel>();
                    Device.BeginInvokeOnMainThread(async () => await GetSubMajors(SelectedInstitute.id, SelectedStudyLevel.id, SelectedMajor.id));
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _subMajors;
        public ObservableCollection<LookupsUiModel> SubMajors
        {
            get { return _subMajors; }
            set { _subMajors = value; NotifyPropertyChanged("SubMajors"); }
        }

        private LookupsUiModel _selectedSubMajor = new LookupsUiModel();
        public LookupsUiModel SelectedSubMajor
        {
            get { return _selectedSubMajor; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedSubMajor = value;
                NotifyPropertyChanged("SelectedSubMajor");
            }
        }

        private string _universityName;
        public string UniversityName
        {
            get { return _universityName; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _universityName = value;
                NotifyPropertyChanged("UniversityName");
            }
        }

        private string _creditHours;
        /// <summary>
        /// Bound to free text. ReadAllInputData keeps the value only when it parses as an int;
        /// otherwise the model field stays unset.
        /// </summary>
        public string CreditHours
        {
            get { return _creditHours; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _creditHours = value;
                NotifyPropertyChanged("CreditHours");
            }
        }

        private string _numberofYears;
        public string NumberofYears
        {
            get { return _numberofYears; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _numberofYears = value;
                NotifyPropertyChanged("NumberofYears");
            }
        }

        private string _numberofSemester;
        public string NumberofSemester
        {
            get { return _numberofSemester; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _numberofSemester = value;
                NotifyPropertyChanged("NumberofSemester");
            }
        }

        private ObservableCollection<LookupsUiModel> _studyPrograms;
        public ObservableCollection<LookupsUiModel> StudyPrograms
        {
            get { return _studyPrograms; }
            set { _studyPrograms = value; NotifyPropertyChanged("StudyPrograms"); }
        }

        private LookupsUiModel _selectedPrograme = new LookupsUiModel();
        public LookupsUiModel SelectedPrograme
        {
            get { return _selectedPrograme; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _selectedPrograme = value;
                NotifyPropertyChanged("SelectedPrograme");
            }
        }

        private string _details;
        public string Details
        {
            get { return _details; }
            set
            {
                if (value == null)
                {
                    return;
                }

                _details = value;
                NotifyPropertyChanged("Details");
            }
        }

        private ObservableCollection<DocumentUIModel> attachments;
        /// <summary>
        /// Filled in GetAttachmentments from the service's attachment configuration, merged with
        /// documents already on the draft. ValidateAttachments and UploadAttachment_Method both
        /// walk this list.
        /// </summary>
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get { return attachments; }
            set
            {
                SetProperty(ref attachments, value);
            }
        }

        /// <summary>
        /// True when the application was opened with Submitted status. In view mode saving does
        /// nothing and closing never asks for confirmation.
        /// </summary>
        private bool _isViewMode;

        public PESProfileModel UserProfileData
        {
            get
            {
                return _userProfileData;
            }
            set
            {
                _userProfileData = value;
                NotifyPropertyChanged("UserProfileData");
            }
        }

        public bool IsViewMode
        {
            get
            {
                return _isViewMode;
            }
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }

        private PESProfileModel _userProfileData = new PESProfileModel();
        private JaldeZo.API.Model.UserProfile _userProfile;
        /// <summary>
        /// Holds CRM_Id and OrderNumber for the server-side draft. SaveDraft replaces it with the
        /// server response; an empty CRM_Id means no draft exists yet.
        /// </summary>
        private ServiceDraftResponse _serviceDraft;
        private string _serviceid;
        /// <summary>
        /// Non-empty when an existing application is reopened. It decides whether LoadDraft and
        /// LoadDraftAttachments run.
        /// </summary>
        private string _applicationDraftId;
        public ServiceStatusEnum _serviceStatus;

        public JaldeZo.API.Model.UserProfile UserProfile
        {
            get
            {
                return _userProfile;
            }
            set
            {
                _userProfile = value;
                NotifyPropertyChanged("UserProfile");
            }
        }

        #endregion Public Properties

        /// <summary>
        /// The deserialized draft. It stays set after LoadDraft so that each Get* lookup fetch can
        /// reselect the drafted child item whenever its list is reloaded. That includes reloads
        /// caused later by the user, if the drafted id is present in the new list.
        /// </summary>
        private EquivalencyAndAttestationSubmitJsonModel draftedModel;
        /// <summary>
        /// Makes OnViewAppearing load lookups, the draft and attachments only on the first
        /// appearance.
        /// </summary>
        private bool _isLoaded;

        public bool _isClicked
        {
            get; internal set;
        }

        /// <summary>
        /// Only Submitted status switches the form to view mode. A non-empty applicationId is
        /// copied into CRM_Id, so SaveOrUpdateDraft updates that draft instead of creating a new
        /// one.
        /// </summary>
        public EquivalencyAndAttestationViewModel(string serviceId, string applicationId, bool isEdit = true, ServiceStatusEnum serviceStatus = ServiceStatusEnum.New, string title = null)
        {
            _serviceid = serviceId;

            this.Title = title;

            _applicationDraftId = applicationId;
            _serviceStatus = serviceStatus;
            if (_serviceStatus == ServiceStatusEnum.Submitted)
                IsViewMode = true;

            _serviceDraft = new ServiceDraftResponse();
            if (!string.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }

            // Both commands are created once here, unlike the getter-built commands, so BackButton
            // and CloseService keep the same instance for the life of the view model.
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
        }

        /// <summary>
        /// Runs on every appearance. The profile is re-read each time, but the server loading runs
        /// once. The order matters: LoadLookUpData must finish before LoadDraft, because LoadDraft
        /// looks up the drafted ids in StudytypeList, StudyPrograms and Institutes.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            GetUserProfileData();

            try
            {
                if (!_isLoaded)
                {
                    //loaded first time only
                    _isLoaded = true;
                    // _isLoaded is already true before the first await. A second appearance during
                    // a slow load therefore starts no parallel load, and a load that threw is not
                    // retried.
                    PageIsBusy = true;
                    CallApi.Show(null);
                    await LoadLookUpData();
                    if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                    {
                        await LoadDraft(_applicationDraftId);
                    }
                    await GetAttachmentments();
                }
            }
            catch (Exception e)
            {
                // Any failure in the load chain reports the exception and shows a generic server
                // error. The finally block hides the overlay again in both paths.
                PageIsBusy = false;
                CallApi.Hide();
                CommonUtils.ReportException(e);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK,null);
            }
            finally
            {
                PageIsBusy = false;
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Copies the cached profile from Settings. If the profile is null, reading
        /// EmiratesIdNumber throws, the catch swallows it, and EmirateIdVisibility keeps its
        /// previous value.
        /// </summary>
        public void GetUserProfileData()
        {
            try
            {
                this.UserProfile = Settings.UserProfile;

                EmirateIdVisibility = (!(string.IsNullOrWhiteSpace(UserProfile.EmiratesIdNumber))) ? true : false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Called after every draft save. The ToList snapshot is taken before ids are written, so
        /// changing documents in the loop doesn't disturb the enumeration.
        /// </summary>
        private async Task UploadAttachment_Method(object obj)
        {
            //files picked before the application existed are uploaded to it once the draft is saved
            foreach (var document in AttachmentList?.Where(x => string.IsNullOrEmpty(x.ApplicationId)).ToList() ?? new List<DocumentUIModel>())
            {
                // The current CRM_Id is stamped on every unsent document. Before the first
                // successful save that id is empty, so the upload condition below fails and the
                // document is picked up again on the next save.
                document.ApplicationId = _serviceDraft?.CRM_Id;
                if (document.File != null && string.IsNullOrEmpty(document.DocumentId) && !string.IsNullOrEmpty(document.ApplicationId))
                {
                    // Uploads only documents that have a picked File and no DocumentId yet. The
                    // returned id is stored as both DocumentId and ParentId, so the next save
                    // skips the document. For example, a file picked on a new form is held locally
                    // until SaveDraft returns a CRM_Id, then it is uploaded on that same save
                    // pass.
                    document.ParentId = document.DocumentId = await DocumentController.UploadDecument(document.ApplicationId, document.File, document.FileName, document.DocumentType, document.AttachmentConfigurationId);
                }
            }
        }

        /// <summary>
        /// Fetches the attachment configuration for this service and the current CRM_Id. When an
        /// application is being reopened, it merges in documents already stored on it. A failure is
        /// only reported, and AttachmentList keeps its previous value.
        /// </summary>
        private async Task GetAttachmentments()
        {
            try
            {
                IEnumerable<DocumentUIModel> documents = await ServiceCatalogController.GetAttachmentsConfig(_serviceid, _serviceDraft.CRM_Id, null, true);
                if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                {
                    documents = await LoadDraftAttachments(_applicationDraftId, documents);
                }
                AttachmentList = new ObservableCollection<DocumentUIModel>(documents);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Runs on the main thread because it may show alerts and pop the page. In view mode the
        /// page closes at once. In edit mode the user is asked to confirm unless the current input
        /// matches the last saved draft.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsViewMode)
                {
                    // Nothing has been saved or loaded yet, so any input might be lost. The user
                    // is always asked, and answering no keeps the page open.
                    if (String.IsNullOrWhiteSpace(_lastSavedDraftJson))
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            App.PopToLastModel();
                        }
                        return;
                    }
                    string newJson = JsonConvert.SerializeObject(ReadAllInputData());
                    // Example: the user reopens a draft, changes nothing and closes.
                    // ReadAllInputData produces the same values as the loaded JSON, CompareJson
                    // reports a match, and the page closes without a prompt. Any edit makes the
                    // comparison fail and brings up the confirmation.
                    if (CommonUtils.CompareJson(newJson, _lastSavedDraftJson))
                    {
                        App.PopToLastModel();
                        return;
                    }
                    else
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            App.PopToLastModel();
                            return;
                        }
                    }
                }
                else
                {
                    App.PopToLastModel();
                }
            });
        }

        /// <summary>
        /// Only the "FirstStep" parameter in edit mode asks before leaving the modal. Every other
        /// parameter, and view mode, pops straight away. A failed pop shows the generic server
        /// error dialog.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step != null && step.Equals("FirstStep"))
                {
                    if (!IsViewMode)
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            await Navigation.PopModalAsync();
                        }
                    }
                    else
                    {
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                newBaseViewModel.ShowDialog(ApplicationResource.servererror, true);
                return;
            }
        }

        private async Task ViewNextCommandExecute(object obj)
        {
            if (PageIsBusy)
                return;

            if (obj == null)
                return;

            var step = (string)obj;
            if (step == "step1")
            {
            }
        }

        /// <summary>
        /// Bound through ContinueCommand, and "Submit" is the only parameter acted on. The steps
        /// run in this order: validate the fields, validate the attachments, refuse an already
        /// submitted application, save the draft silently, submit, then show the follow-up page.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            ReceiveJsonModel result;
            try
            {
                if (PageIsBusy)
                {
                    return;
                }

                string str = string.Empty;
                switch (step)
                {
                    case "Submit":
                        // The || short-circuits, so the attachment check and its alert only appear
                        // once every required field has passed.
                        if (!await Validate(2) || !await ValidateAttachments())
                        {
                            return;
                        }
                        if (_serviceStatus == ServiceStatusEnum.Submitted)
                        {
                            return;
                        }
                        else
                        {
                            // Saving first ensures the server holds a draft with a CRM_Id and that
                            // pending attachments get uploaded with that id. The save is silent,
                            // so _draftSaved is the only sign of failure, and submission stops if
                            // it is false.
                            await SaveOrUpdateDraft(true);
                            if (!_draftSaved)
                            {
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain, null);
                                return;
                            }
                            // The input is read again after the save, so CrmApplicationId carries
                            // the id that SaveDraft may have just created.
                            var model = ReadAllInputData();
                            CallApi.Show(null);
                            result = await EquivalencyHEController.SubmitEquivalencyAndAttestationData(model);
                            CallApi.Hide();

                            // Only a non-null result with status 200 counts as success. The
                            // follow-up page receives both the returned application id and the
                            // draft's CRM_Id. Any other result shows the unknown-error alert and
                            // stays on the form.
                            if (result != null && result.status == 200)
                            {
                                Device.BeginInvokeOnMainThread(async () =>  await Navigation.PushModalAsync(new HappinessMeterView(7572.ToString(), result.applicationId, false, false, _serviceDraft.CRM_Id)));
                            }
                            else
                            {
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.UnknownError, ApplicationResource.OK, null);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Hides the overlay that may have been shown before the submit call threw, then
                // offers a retry message.
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain, null);
            }
        }

        /// <summary>
        /// Reports only the first Required attachment whose FileName is null or empty, naming it in
        /// the alert. For example, with two missing required documents, the user sees the first
        /// one's name, and the second is only reported on the next Submit.
        /// </summary>
        private async Task<bool> ValidateAttachments()
        {
            var documentRequired = AttachmentList.FirstOrDefault(p => p.Requirement == AttachmentRequirementEnum.Required && (p.FileName == null || p.FileName == string.Empty));
            if (documentRequired != null)
            {
                if (string.IsNullOrWhiteSpace(documentRequired.FileName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAttach + " " + documentRequired.Name, ApplicationResource.OK, null);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only step 2 has checks; any other step passes. The fields are checked in form order, and
        /// the first missing one produces a single alert and returns false. Sub-major, program,
        /// credit hours, years, semesters and details are optional.
        /// </summary>
        private async Task<bool> Validate(int step)
        {
            switch (step)
            {
                case 2:
                    if (string.IsNullOrWhiteSpace(FullNameInArabic))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.NameInArabic, ApplicationResource.OK, null);
                        return false;
                    }

                    if (string.IsNullOrWhiteSpace(FullNameInEnglish))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.NameInEnglish, ApplicationResource.OK, null);
                        return false;
                    }

                    // A null check and a blank-id check are both used, so the empty placeholder
                    // counts as "not selected" just like a missing value.
                    if (Selectstudytype == null || string.IsNullOrWhiteSpace(Selectstudytype.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.TypeofStudy, ApplicationResource.OK, null);
                        return false;
                    }

                    if (SelectedInstitute == null || string.IsNullOrWhiteSpace(SelectedInstitute.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.Institution, ApplicationResource.OK, null);
                        return false;
                    }

                    if (SelectedStudyLevel == null || string.IsNullOrWhiteSpace(SelectedStudyLevel.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.StudyLevel, ApplicationResource.OK, null);
                        return false;
                    }

                    if (SelectedMajor == null || string.IsNullOrWhiteSpace(SelectedMajor.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.Major, ApplicationResource.OK, null);
                        return false;
                    }

                    if (string.IsNullOrWhiteSpace(UniversityName))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.UniversityName, ApplicationResource.OK, null);
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Converts each lookup id to a string, because selections are matched later by comparing
        /// id strings, for example draftedModel.StudyTypeId 3 against "3". A missing or empty list
        /// from the server leaves the corresponding property unchanged.
        /// </summary>
        public async Task LoadLookUpData()
        {
            var lookups = await EquivalencyHEController.GetEquivalencyAndAttestationLookups();
            if (lookups != null)
            {
                if (lookups.institutes != null && lookups.institutes.Any())
                {
                    ObservableCollection<LookupsUiModel> _institutes = new ObservableCollection<LookupsUiModel>();
                    lookups.institutes.ForEach(x => { _institutes.Add(new LookupsUiModel { id = x.id.ToString(), Name = x.Name }); });
                    Institutes = new ObservableCollection<LookupsUiModel>(_institutes);
                }
                if (lookups.studyLevels != null && lookups.studyLevels.Any())
                {
                    ObservableCollection<LookupsUiModel> _studyLevels = new ObservableCollection<LookupsUiModel>();
                    lookups.studyLevels.ForEach(x => { _studyLevels.Add(new LookupsUiModel { id = x.id.ToString(), Name = x.Name }); });
                    // This initial, unfiltered study level list is replaced as soon as an
                    // institute with a real id is selected.
                    StudyLevels = new ObservableCollection<LookupsUiModel>(_studyLevels);
                }
                if (lookups.studyTypes != null && lookups.studyTypes.Any())
                {
                    ObservableCollection<LookupsUiModel> _studyTypes = new ObservableCollection<LookupsUiModel>();
                    lookups.studyTypes.ForEach(x => { _studyTypes.Add(new LookupsUiModel { id = x.id.ToString(), Name = x.Name }); });
                    StudytypeList = new ObservableCollection<LookupsUiModel>(_studyTypes);
                }
                if (lookups.studyPrograms != null && lookups.studyPrograms.Any())
                {
                    ObservableCollection<LookupsUiModel> _studyPrograms = new ObservableCollection<LookupsUiModel>();
                    lookups.studyPrograms.ForEach(x => { _studyPrograms.Add(new LookupsUiModel { id = x.id.ToString(), Name = x.Name }); });
                    StudyPrograms = new ObservableCollection<LookupsUiModel>(_studyPrograms);
                }
            }
        }

        /// <summary>
        /// Replaces SubMajors only when the server returns items; otherwise the list stays as the
        /// major setter cleared it. A drafted SubMajorId that is null or 0 means no sub-major was
        /// chosen, so nothing is reselected. Errors just hide the overlay.
        /// </summary>
        private async Task GetSubMajors(string selectedInstituteId, string selectedStydyLevelId, string selectedMajorid)
        {
            try
            {
                CallApi.Show(null);
                var subMajors = await EquivalencyHEController.GetConcentrates(selectedInstituteId, selectedStydyLevelId, selectedMajorid);
                CallApi.Hide();
                if (subMajors != null && subMajors.Any())
                {
                    SubMajors = new ObservableCollection<LookupsUiModel>(CommonUtils.GetLookupUIModelList(subMajors));
                    if (draftedModel != null)
                    {
                        if (draftedModel.SubMajorId != null)
                        {
                            if (draftedModel.SubMajorId != 0)
                            {
                                // If the drafted id is not in the list, FirstOrDefault returns
                                // null, the setter ignores it, and the placeholder stays selected.
                                SelectedSubMajor = SubMajors.FirstOrDefault(x => x.id == draftedModel.SubMajorId.Value.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                return;
            }
        }

        /// <summary>
        /// Reselecting the drafted major fires the SelectedMajor setter, which queues GetSubMajors.
        /// This is how a restored draft walks down the cascade without LoadDraft setting the lower
        /// levels itself.
        /// </summary>
        private async Task GetMajors(string selectedInstituteId, string selectedStydyLevelId)
        {
            try
            {
                CallApi.Show(null);
                var majors = await EquivalencyHEController.GetMajors(selectedInstituteId, selectedStydyLevelId);
                CallApi.Hide();
                if (majors != null && majors.Any())
                {
                    Majors = new ObservableCollection<LookupsUiModel>(CommonUtils.GetLookupUIModelList(majors));
                    if (draftedModel != null)
                    {
                        if (draftedModel.MajorId != null)
                        {
                            if (draftedModel.MajorId != 0)
                            {
                                SelectedMajor = Majors.FirstOrDefault(x => x.id == draftedModel.MajorId.Value.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                return;
            }
        }

        /// <summary>
        /// Worked chain for a draft with UniversityId 5, StudyLevelId 2 and MajorId 9. LoadDraft
        /// selects institute "5", which leads to GetStudyLevels("5") selecting "2", then
        /// GetMajors("5","2") selecting "9", then GetSubMajors("5","2","9") selecting the drafted
        /// sub-major. The chain stops at any level whose drafted id is missing, 0 or absent from
        /// the fetched list.
        /// </summary>
        private async Task GetStudyLevels(string selectedInstituteId)
        {
            try
            {
                CallApi.Show(null);
                var studyLevels = await EquivalencyHEController.GetStudyLevels(selectedInstituteId);
                CallApi.Hide();
                if (studyLevels != null && studyLevels.Any())
                {
                    StudyLevels = new ObservableCollection<LookupsUiModel>(CommonUtils.GetLookupUIModelList(studyLevels));
                    if (draftedModel != null)
                    {
                        if (draftedModel.StudyLevelId != null && draftedModel.StudyLevelId != 0)
                        {
                            SelectedStudyLevel = StudyLevels.FirstOrDefault(x => x.id == draftedModel.StudyLevelId.Value.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                return;
            }
        }

        //Button Commands
        #region CommandsSaveAsDraftCommand

        public ICommand BackButton
        {
            get;
            set;
        }

        public ICommand CloseService
        {
            get;
            set;
        }

        public DelegateCommand<object> ViewNextCommand
        {
            get
            {
                return new BaseCommandHandler<object>((obj) => ViewNextCommandExecute(obj), () => CommonUtils.IsNavigating);
            }
        }

        /// <summary>
        /// Routes to SaveAsDraft, which saves non-silently so the user sees a success or error
        /// alert.
        /// </summary>
        public DelegateCommand<object> SaveAsDraftCommand
        {
            get
            {
                return new BaseCommandHandler<object>((obj) => SaveAsDraft(obj), () => CommonUtils.IsNavigating, (ex) => CallApi.Hide());
            }
        }

        /// <summary>
        /// The command parameter is passed straight to NavigateToSteps as the step name.
        /// </summary>
        public DelegateCommand<object> ContinueCommand
        {
            get
            {
                return new BaseCommandHandler<object>((obj) => NavigateToSteps(obj), () => CommonUtils.IsNavigating, (ex) => CallApi.Hide());
            }
        }

        private async void SaveAsDraft(object obj)
        {
            await SaveOrUpdateDraft();
        }

        /// <summary>
        /// Does nothing in view mode. The presence of a CRM_Id chooses between creating and
        /// updating a draft, and both pass application status 1. Attachments are uploaded
        /// afterwards, so a CRM_Id created by this save is already set when the upload runs.
        /// </summary>
        private async Task SaveOrUpdateDraft(bool silent = false)
        {
            if (IsViewMode)
            {
                return;
            }
            _draftSaved = false;
            if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
            {
                //draft does not exist. save new one.
                await SaveDraft(silent, 1);
            }
            else
            {
                //draft exists. update it.
                await UpdateDraft(silent, 1);
            }
            await UploadAttachment_Method(null);
        }

        /// <summary>
        /// Serializes the input once, and that same string is both sent and stored as
        /// _lastSavedDraftJson, so the close-page comparison matches exactly what the server holds.
        /// On success, _serviceDraft is replaced by the response, giving later calls the new CRM_Id
        /// and OrderNumber. A null response leaves _draftSaved false and alerts only when not
        /// silent.
        /// </summary>
        private async Task SaveDraft(bool silent = true, int cRMApplicationStatus = 1)
        {
            try
            {
                var _model = ReadAllInputData();
                string draftJson = JsonConvert.SerializeObject(_model);
                CallApi.Show(null);
                var serviceDraft = await ServiceCatalogController.SaveDraft(_serviceid, draftJson, cRMApplicationStatus);
                CallApi.Hide();
                if (serviceDraft != null)
                {
                    _serviceDraft = serviceDraft;
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK, null);
                    }
                    _lastSavedDraftJson = draftJson;
                    _draftSaved = true;
                }
                else if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain, null);
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain, null);
                }
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Updates the existing draft by CRM_Id, service id and OrderNumber, and does not replace
        /// _serviceDraft. A null result leaves _draftSaved false and _lastSavedDraftJson unchanged,
        /// and shows no alert.
        /// </summary>
        private async Task UpdateDraft(bool silent = true, int cRMApplicationStatus = 1)
        {
            try
            {
                var _model = ReadAllInputData();
                string draftJson = JsonConvert.SerializeObject(_model);
                CallApi.Show(null);
                var result = await ServiceCatalogController.UpdateDraft(_serviceDraft.CRM_Id, _serviceid, _serviceDraft.OrderNumber, draftJson, cRMApplicationStatus);
                CallApi.Hide();
                if (result != null)
                {
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK, null);
                    }
                    _lastSavedDraftJson = draftJson;
                    _draftSaved = true;
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain, null);
                }
                Console.WriteLine(ex.Message);
            }
        }

        #endregion CommandsSaveAsDraftCommand

        #region Importanturl2022818
        /// <summary>
        /// Builds the model that is saved as the draft, compared on close and submitted. Values
        /// that are unset or invalid are left at the model's defaults instead of failing.
        /// </summary>
        private EquivalencyAndAttestationSubmitJsonModel ReadAllInputData()
        {
            var model = new EquivalencyAndAttestationSubmitJsonModel();
            model.UserName = UserProfile.UserName;
            model.Email = UserProfile.Email;
            // Blank details become "", and the same text is written to both Notes and Details.
            model.Notes = (!string.IsNullOrWhiteSpace(Details)) ? Details : "";
            model.Details = model.Notes;
            // Numbers longer than seven characters are split after the first three. For example,
            // "1234567890" gives MobileExt "123" and Mobile "4567890", and Phone joins them back
            // into "1234567890".
            if (UserProfile.MobileNumber != null && UserProfile.MobileNumber.Length > 7)
            {
                model.MobileExt = UserProfile.MobileNumber.Substring(0, 3);
                model.Mobile = UserProfile.MobileNumber.Substring(3);
            }
            // A seven-character number fills only Mobile, so Phone equals it because the null
            // MobileExt concatenates as empty. A shorter or null number leaves both fields unset
            // and Phone "".
            if (UserProfile.MobileNumber != null && UserProfile.MobileNumber.Length == 7)
            {
                model.Mobile = UserProfile.MobileNumber;
            }
            model.NationalityId = UserProfile.NationalityId;
            model.Phone = model.MobileExt + model.Mobile;
            if (!string.IsNullOrWhiteSpace(FullNameInArabic))
            {
                model.ApplicantArabicName = FullNameInArabic;
            }
            if (!string.IsNullOrWhiteSpace(FullNameInEnglish))
            {
                model.ApplicantName = FullNameInEnglish;
            }
            if (Selectstudytype != null && !string.IsNullOrWhiteSpace(Selectstudytype.id))
            {
                // Int32.Parse is used here because lookup ids are built from numeric ids with
                // ToString in LoadLookUpData and CommonUtils. The free-text fields below use
                // TryParse instead.
                model.StudyTypeId = Int32.Parse(Selectstudytype.id);
            }
            if (SelectedInstitute != null && !string.IsNullOrWhiteSpace(SelectedInstitute.id))
            {
                model.UniversityId = Int32.Parse(SelectedInstitute.id);
            }
            if (SelectedStudyLevel != null && !string.IsNullOrWhiteSpace(SelectedStudyLevel.id))
            {
                model.StudyLevelId = Int32.Parse(SelectedStudyLevel.id);
            }
            if (SelectedMajor != null && !string.IsNullOrWhiteSpace(SelectedMajor.id))
            {
                model.MajorId = Int32.Parse(SelectedMajor.id);
            }
            if (SelectedSubMajor != null && !string.IsNullOrWhiteSpace(SelectedSubMajor.id))
            {
                model.SubMajorId = Int32.Parse(SelectedSubMajor.id);
            }
            if (!string.IsNullOrWhiteSpace(UniversityName))
            {
                model.studyUnversity = UniversityName;
            }
            // Text that isn't a whole number, such as "12a", is dropped and CreditHours stays
            // unset. The years and semester fields follow the same rule.
            if (!string.IsNullOrWhiteSpace(CreditHours) && Int32.TryParse(CreditHours, out int creditHours))
            {
                model.CreditHours = creditHours;
            }
            if (!string.IsNullOrWhiteSpace(NumberofYears) && Int32.TryParse(NumberofYears, out int noYears))
            {
                model.NoYears = noYears;
            }
            if (!string.IsNullOrWhiteSpace(NumberofSemester) && Int32.TryParse(NumberofSemester, out int noSemester))
            {
                model.NoSemester = noSemester;
            }
            if (SelectedPrograme != null && !string.IsNullOrWhiteSpace(SelectedPrograme.id))
            {
                model.StudyProgramId = Int32.Parse(SelectedPrograme.id);
            }

            // Empty until the first draft save returns, which is why submission saves before
            // reading this model.
            model.CrmApplicationId = _serviceDraft.CRM_Id;
            if (UserProfile != null && !string.IsNullOrWhiteSpace(UserProfile.EmiratesIdNumber))
            {
                // Dashes are removed, so "12-34-5" becomes "12345". A profile without an Emirates
                // id sends "0".
                model.IdentityNo = UserProfile.EmiratesIdNumber.Replace("-", string.Empty);
            }
            else
            {
                model.IdentityNo = "0";
            }
            if (UserProfile != null)
            {
                model.GenderId = Convert.ToInt32(UserProfile.Gender);
            }
            return model;
        }
        #endregion Importanturl2022818

        /// <summary>
        /// Stores the raw draft JSON as _lastSavedDraftJson, so an unchanged reopened form can
        /// close without a prompt. Text fields are copied directly, and the setters ignore nulls. A
        /// numeric value of 0 is treated as unset. A missing response or empty JSON leaves the form
        /// as it is.
        /// </summary>
        private async Task LoadDraft(string applicationDraftId)
        {
            ServiceDraftResponse serviceDraftResponse = await ServiceCatalogController.GetDraft(applicationDraftId);
            if (serviceDraftResponse == null || string.IsNullOrEmpty(serviceDraftResponse.DraftJson))
            {
                return;
            }
            _lastSavedDraftJson = serviceDraftResponse.DraftJson;
            draftedModel = JsonConvert.DeserializeObject<EquivalencyAndAttestationSubmitJsonModel>(serviceDraftResponse.DraftJson);
            if (draftedModel != null)
            {
                FullNameInArabic = draftedModel.ApplicantArabicName;
                FullNameInEnglish = draftedModel.ApplicantName;
                UniversityName = draftedModel.studyUnversity;
                Details = draftedModel.Details;
                if (draftedModel.CreditHours != null)
                {
                    if (draftedModel.CreditHours != 0)
                    {
                        CreditHours = draftedModel.CreditHours.Value.ToString();
                    }
                }
                if (draftedModel.NoYears != null)
                {
                    if (draftedModel.NoYears != 0)
                    {
                        NumberofYears = draftedModel.NoYears.Value.ToString();
                    }
                }
                if (draftedModel.NoSemester != null)
                {
                    if (draftedModel.NoSemester != 0)
                    {
                        NumberofSemester = draftedModel.NoSemester.Value.ToString();
                    }
                }
                // Study type and program come from the full lookup lists loaded earlier, so they
                // are restored directly. The institute's children are instead restored through the
                // cascade.
                if (draftedModel.StudyTypeId != null)
                {
                    if (draftedModel.StudyTypeId != 0)
                    {
                        Selectstudytype = StudytypeList.FirstOrDefault(x => x.id == draftedModel.StudyTypeId.Value.ToString());
                    }
                }
                if (draftedModel.StudyProgramId != null)
                {
                    if (draftedModel.StudyProgramId != 0)
                    {
                        SelectedPrograme = StudyPrograms.FirstOrDefault(x => x.id == draftedModel.StudyProgramId.Value.ToString());
                    }
                }
                if (draftedModel.UniversityId != null)
                {
                    if (draftedModel.UniversityId != 0)
                    {
                        // Setting the institute starts the cascade, and the Get* methods then
                        // reselect the drafted study level, major and sub-major from draftedModel.
                        SelectedInstitute = Institutes.FirstOrDefault(x => x.id == draftedModel.UniversityId.Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Asks DocumentController for the documents stored on the reopened application, passing
        /// the configured attachment list so the result replaces it in AttachmentList.
        /// </summary>
        private async Task<IEnumerable<DocumentUIModel>> LoadDraftAttachments(string applicationId, IEnumerable<DocumentUIModel> documents)
        {
            return await DocumentController.GetDocuments(_applicationDraftId, documents, true);
        }
    }
}
