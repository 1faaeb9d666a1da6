/*
 * Runs a multi-step inquiry application form, with one instance backing every step page and
 * holding the selections, contact fields, draft state and attachment list. On its first appearance
 * it loads service details, countries, lookups and any saved draft, then fills blank fields from
 * the stored user profile. Choosing a country loads that country's universities. Once a
 * university, study area and start year are all set, a category lookup decides whether the extra
 * applicant and contact fields are shown, validated and sent. Each forward step saves a draft
 * silently, and Submit builds SubmitModel from the current state and posts it.
 */
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.EquivalencyHE;
using JaldeZo.Model.InquireNonELLATEC;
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
using Xamarin.Essentials;
using Xamarin.Forms;
using UserProfile = JaldeZo.API.Model.UserProfile;

namespace JaldeZo.ViewModels.InquireProgramNonUAE
{
    /// <summary>
    /// Every step page is built with this same instance (new InquireStep4(this)), so values entered
    /// on one page, the draft id and the loaded attachments carry over to the next page without
    /// copying.
    /// </summary>
    public class InquireProgramNonUAEViewModel : newBaseViewModel
    {
        /// <summary>
        /// Opens the profile page as a modal; the page type is written in full because the alias at
        /// the top of the file maps UserProfile to the API model. Each read of this property builds
        /// a new handler, and a thrown exception only hides the CallApi spinner. Edited profile
        /// data reaches this form through GetUserProfileData, which OnViewAppearing calls on every
        /// appearance.
        /// </summary>
        public DelegateCommand<object> UpdateProfileTapped
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) => App.Current.MainPage.Navigation.PushModalAsync(new JaldeZo.Views.UserProfile(true)),
                    () => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        public ICommand SelectedCountryOfStudyChangedCommand
        {
            get
            {
                return new BaseCommandHandler<LookupsUiModel>(
                    (selected) => SelectedCountryOfStudyChanged(selected)
                    , null
                    , (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        /// <summary>
        /// Passes its parameter to ViewNextCommandExecute, which recognises the strings step1,
        /// step2 and step3; any other value does nothing.
        /// </summary>
        public DelegateCommand<object> ViewNextCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) => ViewNextCommandExecute(obj),
                    () => CommonUtils.IsNavigating,
                    null);
            }
        }

        /// <summary>
        /// Forward navigation and final submission both go through this command; the parameter
        /// names the target (GoToStepTwo, GoToStepThree, GoToStepFour or Submit), and
        /// NavigateToSteps validates and saves before moving.
        /// </summary>
        public DelegateCommand<object> ContinueCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) => NavigateToSteps(obj),
                    () => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        /// <summary>
        /// Unlike the forward steps, this save is not silent, so the user gets a success or error
        /// alert. Passing SaveAndPayLater as the parameter makes SaveDataAsDraft check required
        /// attachments and store the payment-in-progress status.
        /// </summary>
        public DelegateCommand<object> SaveAsDraftCommand
        {
            get
            {
                return new BaseCommandHandler<object>(
                    (obj) => SaveAsDraft(obj),
                    () => CommonUtils.IsNavigating,
                    (ex) =>
                    {
                        CallApi.Hide();
                    });
            }
        }

        /// <summary>
        /// True when the last category lookup returned a category other than 1. It decides whether
        /// step-two validation demands study mode, previous certificate level and contact details,
        /// and whether PrepareDraftData and PrepareSubmitData send those fields from the form or
        /// blank them.
        /// </summary>
        private bool _isVisibleField;
        public bool IsVisibleField
        {
            get => _isVisibleField;
            set
            {
                _isVisibleField = value;
                NotifyPropertyChanged();
            }
        }
        
        private string _details;
        public string Details
        {
            get => _details;
            set
            {
                // Like most setters here, a null value is ignored and the previous value kept, so
                // assigning null from a binding or from a missing draft field never clears the
                // field.
                if (value == null)
                    return;
                _details = value;
                NotifyPropertyChanged();
            }
        }

        private string _alternatePhone;
        public string AlternatePhone
        {
            get { return _alternatePhone; }
            set
            {
                if (value == null)
                    return;
                _alternatePhone = value;
                NotifyPropertyChanged();
            }
        }

        private string _mobileNumber;
        public string MobileNumber
        {
            get { return _mobileNumber; }
            set
            {
                if (value == null)
                    return;
                _mobileNumber = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty model rather than null; GetUserProfileData treats a code without an
        /// id as unset and fills it from the profile's mobile prefix.
        /// </summary>
        private LookupsUiModel _selectedMobileCode = new LookupsUiModel();
        public LookupsUiModel SelectedMobileCode
        {
            get { return _selectedMobileCode; }
            set
            {
                if (value == null)
                    return;
                _selectedMobileCode = value;
                NotifyPropertyChanged();
            }

        }

        /// <summary>
        /// Each item's Name is the displayed code and its id is the lookup id: GetUserProfileData
        /// matches the profile prefix against Name, LoadDraft matches the saved mobExt against id,
        /// and PrepareSubmitData sends the id as MobileExt.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _MobileCodesList;
        public ObservableCollection<LookupsUiModel> MobileCodesList
        {
            get { return _MobileCodesList; }
            set { SetProperty(ref _MobileCodesList, value); }
        }

        private string _previousCertificateTitle;
        public string PreviousCertificateTitle
        {
            get => _previousCertificateTitle;
            set
            {
                if (value == null)
                    return;
                _previousCertificateTitle = value;
                NotifyPropertyChanged();
            }
        }

        private string _previousCertificateMajor;
        public string PreviousCertificateMajor
        {
            get => _previousCertificateMajor;
            set
            {
                if (value == null)
                    return;
                _previousCertificateMajor = value;
                NotifyPropertyChanged();
            }
        }

        private string _currentMajor;
        public string CurrentMajor
        {
            get => _currentMajor;
            set
            {
                if (value == null)
                    return;
                _currentMajor = value;
                NotifyPropertyChanged();
            }
        }

        private string _previousCertificateInstituteName;
        public string PreviousCertificateInstituteName
        {
            get => _previousCertificateInstituteName;
            set
            {
                if (value == null)
                    return;
                _previousCertificateInstituteName = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<LookupsUiModel> _previousCertificateCountries;
		public ObservableCollection<LookupsUiModel> PreviousCertificateCountries
        {
            get => _previousCertificateCountries;
			set => SetProperty(ref _previousCertificateCountries, value);
        }

        private LookupsUiModel _selectedPreviousCertificateCountry;
        public LookupsUiModel SelectedPreviousCertificateCountry
        {
            get { return _selectedPreviousCertificateCountry; }
            set
            {
                if (value == null)
                    return;
                _selectedPreviousCertificateCountry = value;
                NotifyPropertyChanged();
            }

        }

        private ObservableCollection<LookupsUiModel> _modeOfStudyList;
        public ObservableCollection<LookupsUiModel> ModeOfStudyList
        {
            get { return _modeOfStudyList; }
            set { SetProperty(ref _modeOfStudyList, value); }
        }

        private LookupsUiModel _selectedModeOfStudy;
        public LookupsUiModel SelectedModeOfStudy
        {
            get { return _selectedModeOfStudy; }
            set
            {
                if (value == null)
                    return;
                _selectedModeOfStudy = value;
                NotifyPropertyChanged();
            }

        }

        private ObservableCollection<LookupsUiModel> _studyAreaCodesList;
        public ObservableCollection<LookupsUiModel> StudyAreaCodesList
        {
            get { return _studyAreaCodesList; }
            set { SetProperty(ref _studyAreaCodesList, value); }
        }

        private LookupsUiModel _selectedStudyAreaCode;
        public LookupsUiModel SelectedStudyAreaCode
        {
            get { return _selectedStudyAreaCode; }
            set
            {
                if (value == null)
                    return;
                _selectedStudyAreaCode = value;
                NotifyPropertyChanged();
                // The previous category no longer applies to the new study area, so the extra
                // fields are hidden at once; they come back only when the lookup below finishes
                // with a category other than 1.
                IsVisibleField = false;
                // The category lookup needs university, study area and start year together. The
                // same check and queued call appear in the start year and university setters, so
                // whichever of the three is chosen last triggers the lookup.
                if (this.SelectedUniversity != null && !string.IsNullOrWhiteSpace(this.SelectedUniversity.id)
                    && this.SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(this.SelectedStudyAreaCode.id)
                    && this.SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(this.SelectedStudyStartYear.id))
                {
                    // A setter cannot await, so the lookup is queued on the main thread and
                    // finishes later; code that reads IsVisibleField or InstituteCategoryResponse
                    // right after this assignment still sees the reset state.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                    });
                }
            }

        }

        private ObservableCollection<LookupsUiModel> _studyLevelsList;
        public ObservableCollection<LookupsUiModel> StudyLevelsList
        {
            get { return _studyLevelsList; }
            set { SetProperty(ref _studyLevelsList, value); }
        }

        private LookupsUiModel _selectedStudyLevel;
        public LookupsUiModel SelectedStudyLevel
        {
            get { return _selectedStudyLevel; }
            set
            {
                if (value == null)
                    return;
                _selectedStudyLevel = value;
                NotifyPropertyChanged();
            }

        }

        /// <summary>
        /// Filled from the same study-level lookup as StudyLevelsList; the two collections are
        /// separate but hold the same item objects.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _previousCertificateLevelList;
        public ObservableCollection<LookupsUiModel> PreviousCertificateLevelList
        {
            get { return _previousCertificateLevelList; }
            set { SetProperty(ref _previousCertificateLevelList, value); }
        }

        private LookupsUiModel _selectedPreviousCertificateLevel;
        public LookupsUiModel SelectedPreviousCertificateLevel
        {
            get { return _selectedPreviousCertificateLevel; }
            set
            {
                if (value == null)
                    return;
                _selectedPreviousCertificateLevel = value;
                NotifyPropertyChanged();
            }

        }
        private string _applicantName;
        public string ApplicantName
        {
            get => _applicantName;
            set
            {
                if (value == null)
                    return;
                _applicantName = value;
                NotifyPropertyChanged();
            }
        }

        private string _emiratesID;
        public string EmiratesID
        {
            get => _emiratesID;
            set
            {
                if (value == null)
                    return;
                _emiratesID = value;
                NotifyPropertyChanged();
            }
        }

        private string _passportNumber;
        public string PassportNumber
        {
            get => _passportNumber;
            set
            {
                if (value == null)
                    return;
                _passportNumber = value;
                NotifyPropertyChanged();
            }
        }

        private string _unifiedNumber;
        public string UnifiedNumber
        {
            get => _unifiedNumber;
            set
            {
                if (value == null)
                    return;
                _unifiedNumber = value;
                NotifyPropertyChanged();
            }
        }

        private string _email;
        public string Email
        {
            get => _email;
            set
            {
                if (value == null)
                    return;
                _email = value;
                NotifyPropertyChanged();
            }
        }

        private string _numberOfYears;
        public string NumberOfYears
        {
            get => _numberOfYears;
            set
            {
                if (value == null)
                    return;
                _numberOfYears = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<LookupsUiModel> _studyStartYearList;
        public ObservableCollection<LookupsUiModel> StudyStartYearList
        {
            get { return _studyStartYearList; }
            set { SetProperty(ref _studyStartYearList, value); }
        }

        private LookupsUiModel _selectedStudyStartYear;
        public LookupsUiModel SelectedStudyStartYear
        {
            get { return _selectedStudyStartYear; }
            set
            {
                if (value == null)
                    return;
                _selectedStudyStartYear = value;
                NotifyPropertyChanged();
                IsVisibleField = false;

                if (this.SelectedUniversity != null && !string.IsNullOrWhiteSpace(this.SelectedUniversity.id)
                    && this.SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(this.SelectedStudyAreaCode.id)
                    && this.SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(this.SelectedStudyStartYear.id))
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                    });
                }
            }

        }

        private ObservableCollection<LookupsUiModel> _countryOfStudyList;

        public ObservableCollection<LookupsUiModel> CountryOfStudyList
        {
            get { return _countryOfStudyList; }
            set { SetProperty(ref _countryOfStudyList, value); }
        }

        private LookupsUiModel _selectedCountryOfStudy;

        public LookupsUiModel SelectedCountryOfStudy
        {
            get { return _selectedCountryOfStudy; }
            set
            {
                if (value == null)
                    return;
                _selectedCountryOfStudy = value;
                NotifyPropertyChanged();

                // An existing list is cleared in place so the picker empties immediately, before
                // the new universities arrive from the queued call below.
                if (UniversityList == null)
                    UniversityList = new ObservableCollection<LookupsUiModel>();
                else
                    UniversityList.Clear();
                // Replaces the old university with a fresh model because the setter drops null;
                // the university setter then also resets IsVisibleField.
                SelectedUniversity = new LookupsUiModel();

                if (SelectedCountryOfStudy != null && !string.IsNullOrWhiteSpace(SelectedCountryOfStudy.id))
                {
                    // GetUniversities runs later on the main thread. When LoadDraft sets this
                    // property, the draft's university is therefore restored by GetUniversities
                    // after LoadDraft has moved on, using draftedModel.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await GetUniversities(SelectedCountryOfStudy.id);
                    });
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _nationalityList;
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get { return _nationalityList; }
            set { SetProperty(ref _nationalityList, value); }
        }

        private LookupsUiModel _selectedNationality;
        public LookupsUiModel SelectedNationality
        {
            get { return _selectedNationality; }
            set
            {
                if (value == null)
                    return;
                _selectedNationality = value;
                NotifyPropertyChanged();
            }

        }


        private ObservableCollection<LookupsUiModel> _universityList;
        public ObservableCollection<LookupsUiModel> UniversityList
        {
            get { return _universityList; }
            set { SetProperty(ref _universityList, value); }
        }

        private LookupsUiModel _selectedUniversity;
        public LookupsUiModel SelectedUniversity
        {
            get { return _selectedUniversity; }
            set
            {
                if (value == null)
                    return;
                _selectedUniversity = value;
                NotifyPropertyChanged();


                if (SelectedUniversity != null && !string.IsNullOrWhiteSpace(SelectedUniversity.id))
                {
                    // The Other entry carries the id _instituteIdOtherOption, which is 0 because
                    // nothing in this class assigns that field. Only that entry shows the
                    // free-text university name entry; any other university hides it.
                    if (SelectedUniversity.id != _instituteIdOtherOption.ToString())
                    {
                        UniversityNameEntryVisibility = false;
                    }
                    else
                    {
                        UniversityName = null;
                        UniversityNameEntryVisibility = true;
                    }
                }


                IsVisibleField = false;

                if (this.SelectedUniversity != null && !string.IsNullOrWhiteSpace(this.SelectedUniversity.id)
                    && this.SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(this.SelectedStudyAreaCode.id)
                    && this.SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(this.SelectedStudyStartYear.id))
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                    });
                }
            }

        }

        /// <summary>
        /// Shown only while the Other university is selected. While it is true, step-two validation
        /// requires UniversityNameIfOther, and PrepareDraftData and PrepareSubmitData send that
        /// typed name.
        /// </summary>
        private bool _universityNameEntryVisibility;
        public bool UniversityNameEntryVisibility
        {
            get => _universityNameEntryVisibility;
            set
            {
                _universityNameEntryVisibility = value;
                NotifyPropertyChanged();
            }
        }

        private string _universityName;
        public string UniversityName
        {
            get => _universityName;
            set
            {
                if (value == null)
                    return;
                _universityName = value;
                NotifyPropertyChanged();
            }
        }

        private string _universityNameIfOther;
        public string UniversityNameIfOther
        {
            get => _universityNameIfOther;
            set
            {
                if (value == null)
                    return;
                _universityNameIfOther = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// One instance is reused across submits: PrepareSubmitData writes into it rather than
        /// building a new one, and several fields are overwritten only when the form has a value,
        /// so an older value can remain. SaveDraft and UpdateDraft also copy the CRM id into it.
        /// </summary>
        private InquireNonELLATECSubmitModel _submitModel = new InquireNonELLATECSubmitModel();

        public InquireNonELLATECSubmitModel SubmitModel
        {
            get { return _submitModel; }
            set
            {
                if (value == null)
                    return;
                _submitModel = value;
                NotifyPropertyChanged();
            }

        }

        /// <summary>
        /// Set by GetUniversityCategory. Because the setter ignores null, a lookup that returns
        /// null keeps the previous response; PrepareDraftData stores whatever is here as the
        /// draft's category.
        /// </summary>
        private InstituteCategoryResponse _instituteCategoryResponse;

        public InstituteCategoryResponse InstituteCategoryResponse
        {
            get => _instituteCategoryResponse;
            set
            {
                if (value == null)
                    return;
                _instituteCategoryResponse = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Both commands are created in the constructor; BackButton takes a step name, and
        /// CloseService ignores its parameter.
        /// </summary>
        public ICommand BackButton { get; set; }

        public ICommand CloseService { get; set; }

        public ICommand SubmitCommand { get; private set; }

        /// <summary>
        /// Documents configuration key passed to GetAttachmentsConfig and copied into SubmitModel:
        /// Category1 when the category is 1, and other for anything else, including a missing
        /// response. It stays empty until a step sets it.
        /// </summary>
        private string _documentsConfig = string.Empty;
        private UserProfile _userProfile;
        public UserProfile UserProfile
        {
            get => _userProfile;
            set
            {
                _userProfile = value;
                NotifyPropertyChanged("UserProfile");
            }
        }


        /// <summary>
        /// True for Submitted or Returned applications. In view mode drafts are never saved, and
        /// leaving a step or closing the service skips the exit confirmation.
        /// </summary>
        private bool _IsViewMode;
        public bool IsViewMode
        {
            get => _IsViewMode;
            set
            {
                _IsViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }



        /// <summary>
        /// Shown only when the stored profile has an Emirates ID number; it is set again on every
        /// GetUserProfileData call.
        /// </summary>
        private bool _emirateIdVisibility;
        public bool EmirateIdVisibility
        {
            get => _emirateIdVisibility;
            set
            {
                _emirateIdVisibility = value;
                NotifyPropertyChanged("EmirateIdVisibility");
            }
        }

        /// <summary>
        /// Id of the synthetic Other university entry. Nothing here assigns it, so it stays 0,
        /// which is why PrepareSubmitData and PrepareDraftData test for id 0.
        /// </summary>
        private int _instituteIdOtherOption;
        /// <summary>
        /// Guards the one-time load in OnViewAppearing, so later appearances only refresh profile
        /// data.
        /// </summary>
        private bool _isLoaded;
        private string _serviceId;
        private string _backendRequestId;
        private string _applicationDraftId;
        /// <summary>
        /// Decides view mode in the constructor, blocks resubmission in NavigateToSteps and selects
        /// returned-document loading in GetAttachmentConfig.
        /// </summary>
        public ServiceStatusEnum _serviceStatus;
        /// <summary>
        /// Holds the CRM id and order number of the saved application. A blank CRM_Id means no
        /// draft exists yet, so SaveDataAsDraft creates one; SaveDraft replaces this object with
        /// the server's response, so later saves become updates.
        /// </summary>
        private ServiceDraftResponse _serviceDraft;
        public InquireProgramNonUAEViewModel(string serviceId = "", string applicationId = "", bool isEdit = true, ServiceStatusEnum serviceStatus = ServiceStatusEnum.New, string backendRequestId = null, string title = null)
        {
            this.IsVisibleField = false;
            Title = title;
            _backendRequestId = backendRequestId;
            _serviceId = serviceId;
            _applicationDraftId = applicationId;
            _serviceStatus = serviceStatus;
            if (_serviceStatus == ServiceStatusEnum.Submitted || serviceStatus == ServiceStatusEnum.Returned)
            {
                IsViewMode = true;
            }

            _serviceDraft = new ServiceDraftResponse();
            // Seeding CRM_Id with an existing application id makes the first save an update of
            // that application instead of a new draft, and lets GetAttachmentConfig load its
            // documents.
            if (!String.IsNullOrWhiteSpace(applicationId))
            {
                _serviceDraft.CRM_Id = applicationId;
            }
            UniversityNameEntryVisibility = false;
            BackButton = new Command(GoToPreviousPage);   
            CloseService = new Command(CloseServiceMethod);
        }

        /// <summary>
        /// Steps one and two run the same sequence: refresh the category, choose the documents
        /// configuration from it, load the attachment list and open the documents page. Step three
        /// opens that page with whatever attachments are already loaded. Unlike NavigateToSteps,
        /// nothing is validated or saved here.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            // The parameter is converted with ToString, so a null parameter matches no case.
            switch (obj?.ToString())
            {
                case "step1":
                    await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                    // Example: a response with categoryId 1 gives Category1; categoryId 2, or no
                    // response at all, gives other.
                    if (this.InstituteCategoryResponse != null && InstituteCategoryResponse.categoryId == 1)
                    {
                        _documentsConfig = "Category1";
                    }
                    else
                    {
                        _documentsConfig = "other";
                    }
                    await GetAttachmentConfig();
                    await Navigation.PushModalAsync(new InquireStep4(this));
                    break;
                case "step2":
                    await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                    if (this.InstituteCategoryResponse != null && InstituteCategoryResponse.categoryId == 1)
                    {
                        _documentsConfig = "Category1";
                    }
                    else
                    {
                        _documentsConfig = "other";
                    }
                    await GetAttachmentConfig();
                    await Navigation.PushModalAsync(new InquireStep4(this));
                    break;
                case "step3":
                    await Navigation.PushModalAsync(new InquireStep4(this));
                    break;
            }
        }

        /// <summary>
        /// Leaving the second step while editing asks for confirmation with the exit message, and
        /// the modal is popped only on Yes. Any other step, or view mode, pops the modal straight
        /// away.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step != null && step.Equals("SecondStep") && !IsViewMode)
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
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Runs on the main thread because it shows an alert and changes navigation. In edit mode
        /// the whole service is closed through App.PopToLastModel only after the user confirms; in
        /// view mode it closes at once.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsViewMode)
                {
                    if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No))
                    {
                        App.PopToLastModel();
                    }
                }
                else
                {
                    App.PopToLastModel();
                }
            });
        }


        /// <summary>
        /// Because this is async void, exceptions are caught here: any failure during loading hides
        /// the spinner, reports the exception and shows the server-error alert, and the finally
        /// block clears the busy state either way.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                // _isLoaded is set before the awaits, so an appearance that happens while loading
                // is still running does not start a second load.
                if (!_isLoaded)
                {
                    _isLoaded = true;
                    PageIsBusy = true;
                    CallApi.Show();
                    // Order matters here. The country and lookup lists must exist before
                    // LoadDraft, which selects draft values by matching ids against those lists.
                    // They must also exist before GetUserProfileData, which searches _countries
                    // and MobileCodesList.
                    CreateYearList();
                    await GetServiceDetails(_serviceId);
                    await GetCountries();
                    await LoadLookUpData();
                    if (!string.IsNullOrWhiteSpace(_applicationDraftId))
                    {
                        await LoadDraft(_applicationDraftId);
                    }
                }
                // Runs on every appearance, outside the one-time block, and copies profile values
                // only into fields that are still blank, so draft values and user input are kept.
                GetUserProfileData();
            }
            catch (Exception ex)
            {
                PageIsBusy = false;
                CallApi.Hide();
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK, null);
            }
            finally
            {
                PageIsBusy = false;
                CallApi.Hide();
            }
        }
        /// <summary>
        /// Example: with current year Y the list holds every year from Y+10 down to 1920, which is
        /// Y+10−1920+1 entries. Sorting by Name is string sorting, which matches numeric order here
        /// because every entry has four digits, so the newest year comes first.
        /// </summary>
        private void CreateYearList()
        {
            List<LookupsUiModel> yearsLookupItems = new List<LookupsUiModel>();
            for (int i = 1920; i <= DateTime.Now.AddYears(10).Year; i++)
            {
                yearsLookupItems.Add(new LookupsUiModel
                {
                    id = string.Format("{0}", i),
                    Name = string.Format("{0}", i)
                });
            }
            this.StudyStartYearList = new ObservableCollection<LookupsUiModel>(yearsLookupItems.OrderByDescending(x => x.Name));
        }
        /// <summary>
        /// Builds four pickers from one lookup call, naming each item in Arabic when the saved
        /// language is ar and in English otherwise. Each list is then sorted by that shown name, so
        /// the order follows the current language. If the call returns null, the lists stay as they
        /// were.
        /// </summary>
        private async Task LoadLookUpData()
        {
            InquireAboutStudyProgramStudyAbroadLookup lookups = await InquireProgramNonUAEController.GetLookups();
            if (lookups != null)
            {
                ObservableCollection<LookupsUiModel> studyAreas = new ObservableCollection<LookupsUiModel>();

                lookups.studyAreas.ForEach(x =>
                {
                    studyAreas.Add(new LookupsUiModel
                    {
                        id = x.id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.nameAR : x.nameEN
                    });
                });
                this.StudyAreaCodesList = new ObservableCollection<LookupsUiModel>(studyAreas.OrderBy(x => x.Name));
                ObservableCollection<LookupsUiModel> studyLevels = new ObservableCollection<LookupsUiModel>();
                lookups.studyLevels.ForEach(x =>
                {
                    studyLevels.Add(new LookupsUiModel
                    {
                        id = x.id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.nameAR : x.nameEN
                    });
                });
                this.StudyLevelsList = new ObservableCollection<LookupsUiModel>(studyLevels.OrderBy(x => x.Name));
                // Previous certificate levels reuse the study-level lookup, so both pickers offer
                // the same choices.
                this.PreviousCertificateLevelList = new ObservableCollection<LookupsUiModel>(studyLevels.OrderBy(x => x.Name));
                ObservableCollection<LookupsUiModel> studyTypes = new ObservableCollection<LookupsUiModel>();
                lookups.studyTypes.ForEach(x =>
                {
                    studyTypes.Add(new LookupsUiModel
                    {
                        id = x.id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.nameAR : x.nameEN
                    });
                });
                this.ModeOfStudyList = new ObservableCollection<LookupsUiModel>(studyTypes.OrderBy(x => x.Name));


                ObservableCollection<LookupsUiModel> mobileCodes = new ObservableCollection<LookupsUiModel>();
                lookups.mobileCodes.ForEach(x =>
                {
                    mobileCodes.Add(new LookupsUiModel
                    {
                        id = x.id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.nameAR : x.nameEN
                    });
                });
                this.MobileCodesList = new ObservableCollection<LookupsUiModel>(mobileCodes.OrderBy(x => x.Name));
            }
        }
        private ObservableCollection<LookupsUiModel> _countries;
        /// <summary>
        /// _countries keeps the unsorted source list for the nationality match in
        /// GetUserProfileData. The two sorted collections hold the same item objects as _countries,
        /// so a model found there is also an item of NationalityList. A null or empty reply leaves
        /// all three unset.
        /// </summary>
        private async Task GetCountries()
        {
            List<Country> countries = await ConfigurationController.GetCountries();
            if (countries != null && countries.Any())
            {
                _countries = new ObservableCollection<LookupsUiModel>();
                countries.ForEach(x =>
                {
                    _countries.Add(new LookupsUiModel
                    {
                        id = x.Id.ToString(),
                        Name = Settings.SavedLanguage == "ar" ? x.NameAr : x.NameEn,
                        IsArabicCountry = x.IsArabic,
                        IsSelected = false
                    });
                });
                this.CountryOfStudyList = new ObservableCollection<LookupsUiModel>(_countries.OrderBy(x => x.Name));
                this.NationalityList = new ObservableCollection<LookupsUiModel>(_countries.OrderBy(x => x.Name));
            }
        }
        /// <summary>
        /// Reads the profile from Settings and copies values only into blank fields. It requires
        /// Settings.UserProfile to be set, because its properties are read without a null check.
        /// </summary>
        public void GetUserProfileData()
        {
            UserProfile = Settings.UserProfile;
            ApplicantName = string.IsNullOrWhiteSpace(ApplicantName) ? UserProfile.ApplicantName : ApplicantName;
            Email = string.IsNullOrWhiteSpace(Email) ? UserProfile.Email : Email;
            EmirateIdVisibility = !string.IsNullOrWhiteSpace(UserProfile.EmiratesIdNumber);
            if (string.IsNullOrWhiteSpace(EmiratesID))
            {
                EmiratesID = !string.IsNullOrWhiteSpace(UserProfile.EmiratesIdNumber) ? UserProfile.EmiratesIdNumber : EmiratesID;
            }

            if (SelectedNationality == null || string.IsNullOrWhiteSpace(SelectedNationality.id))
            {
                if (_countries != null && !string.IsNullOrWhiteSpace(UserProfile.NationalityId))
                {
                    // Matches by id against _countries; if GetCountries got no countries,
                    // _countries is null and nationality stays unset.
                    SelectedNationality = _countries.FirstOrDefault(x => x.id == UserProfile.NationalityId);
                }
            }


            if (SelectedMobileCode == null || string.IsNullOrWhiteSpace(SelectedMobileCode.id))
            {
                // A stored mobile number longer than 7 characters is split into a 3-character
                // prefix and the rest. Example: a 10-character value AAABBBBBBB gives the code
                // AAA, matched against the code list by Name, and the number BBBBBBB.
                if (UserProfile.MobileNumber != null && UserProfile.MobileNumber.Length > (7))
                {
                    var code = UserProfile.MobileNumber.Substring(0, 3);
                    var number = UserProfile.MobileNumber.Substring(3);

                    if (MobileCodesList != null && MobileCodesList.Any())
                    {
                        SelectedMobileCode = _MobileCodesList.FirstOrDefault(x => x.Name == code);
                    }
                }
            }

            // Same split as above for the number itself. A value of exactly 7 characters is taken
            // whole as the number, and shorter values leave MobileNumber blank.
            if (string.IsNullOrWhiteSpace(MobileNumber))
            {
                if (UserProfile.MobileNumber != null && UserProfile.MobileNumber.Length > (7))
                {
                    var code = UserProfile.MobileNumber.Substring(0, 3);
                    var number = UserProfile.MobileNumber.Substring(3);

                    MobileNumber = number;
                }
                if (UserProfile.MobileNumber != null && UserProfile.MobileNumber.Length == 7)
                {
                    MobileNumber = UserProfile.MobileNumber;
                }
            }
        }
        /// <summary>
        /// Loads universities for a country and adds an Other entry. When a draft was loaded, it
        /// also restores the draft's university and recomputes the category. Failures are reported
        /// without an alert, and the spinner is hidden in finally.
        /// </summary>
        private async Task GetUniversities(string countryId)
        {
            try
            {
                if (UniversityList != null)
                    UniversityList.Clear();
                CallApi.Show(ApplicationResource.Loading);
                var list = new ObservableCollection<LookupsUiModel>();
                List<InstitueDetailsLookupItem> universities = new List<InstitueDetailsLookupItem>();
                List<InstitueDetailsLookupItem> _universities =
                    await InquireProgramNonUAEController.GetUniversities(countryId);
                // A null or empty reply still yields a list containing only the Other entry, so
                // the user can type a university name.
                if (_universities != null && _universities.Any())
                {
                    universities = _universities;
                }

                // The Other entry uses _instituteIdOtherOption for both id and category, with the
                // display name Other.
                universities.Insert(0, new InstitueDetailsLookupItem
                {
                    id = _instituteIdOtherOption,
                    name = "Other",
                    category = _instituteIdOtherOption
                });

                universities.ForEach(x =>
                {
                    list.Add(new LookupsUiModel
                    {
                        id = x.id.ToString(),
                        Name = x.name
                    });
                });
                // Sorting by name happens after the Insert, so Other takes its alphabetical place
                // rather than staying first.
                UniversityList = new ObservableCollection<LookupsUiModel>(list.OrderBy(x => x.Name));

                // draftedModel stays set once a draft has loaded, so this restore also runs on
                // later country changes. If the drafted id is not in the new list, FirstOrDefault
                // gives null and the setter keeps the fresh university model set by the country
                // setter.
                if (this.draftedModel != null)
                {
                    if (UniversityList != null && UniversityList.Any())
                    {
                        if (this.draftedModel.universityName != null)
                        {
                            // The draft stores 11111 for the Other option (see PrepareDraftData),
                            // so that value is mapped back to the entry whose id is
                            // _instituteIdOtherOption.
                            if (this.draftedModel.universityName == 11111)
                                SelectedUniversity = UniversityList.FirstOrDefault(x => x.id.Equals(_instituteIdOtherOption.ToString()));
                            else
                                SelectedUniversity = UniversityList.FirstOrDefault(x => x.id.Equals(this.draftedModel.universityName.Value.ToString()));
                        }

                        if (this.SelectedUniversity != null)
                        {
                            // For Other, the name entry is shown and the typed name is restored
                            // from the draft; for any other university the entry is hidden.
                            // UniversityName takes the picked entry's display name in both cases.
                            if (!string.IsNullOrWhiteSpace(this.SelectedUniversity.id) && int.Parse(SelectedUniversity.id) == _instituteIdOtherOption)
                            {
                                UniversityName = SelectedUniversity.Name;
                                UniversityNameEntryVisibility = true;
                                UniversityNameIfOther = draftedModel.universityNameIfother;
                            }
                            else
                            {
                                UniversityName = SelectedUniversity.Name;
                                UniversityNameEntryVisibility = false;
                                UniversityNameIfOther = null;
                            }
                        }
                    }

                    // Runs directly as well as from the setter, so the category is recomputed with
                    // the restored university even if the setter's queued lookup has not run yet.
                    await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }

        }

        /// <summary>
        /// This async void command handler sends every exception to the catch, which shows the
        /// server-error alert, and the finally hides the spinner. Steps three and four validate
        /// first, then save a silent draft before opening the documents page. Submit checks
        /// attachments, saves, builds SubmitModel and posts it.
        /// </summary>
        private async void NavigateToSteps(object step)
        {
            try
            {
                // PageIsBusy is set during the initial load in OnViewAppearing, so taps made
                // before loading finishes are ignored.
                if (PageIsBusy)
                    return;
                if (step.Equals("GoToStepTwo"))
                {
                    if (!await Validate(1))
                        return;
                }
                else if (step.Equals("GoToStepThree"))
                {
                    if (!await Validate(2))
                        return;
                    // The category is fetched fresh before choosing the documents configuration,
                    // because the setter-triggered lookup may still be queued.
                    await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                    if (this.InstituteCategoryResponse != null && InstituteCategoryResponse.categoryId == 1)
                    {
                        _documentsConfig = "Category1";
                    }
                    else
                    {
                        _documentsConfig = "other";
                    }
                    // Saving before GetAttachmentConfig gives a new application a CRM id, which
                    // the attachment call sends along with the service id.
                    await SaveDataAsDraft(null, true);
                    await GetAttachmentConfig();
                    await Navigation.PushModalAsync(new InquireStep4(this));
                }
                else if (step.Equals("GoToStepFour"))
                {
                    if (!await Validate(3))
                        return;
                    // Step four repeats the silent save but not the category lookup, so it keeps
                    // the documents configuration chosen earlier.
                    await SaveDataAsDraft(null, true);
                    await Navigation.PushModalAsync(new InquireStep4(this));
                }
                else if (step.Equals("Submit"))
                {
                    // An application already submitted is never sent again; the tap just returns.
                    if (_serviceStatus == ServiceStatusEnum.Submitted)
                        return;

                    // Requires AttachmentList, which GetAttachmentConfig fills on the way to the
                    // documents page.
                    if (!await ValidateAttachments())
                        return;


                    await SaveDataAsDraft(null, true);

                    // PrepareSubmitData reads UserProfile, so GetUserProfileData must already have
                    // run, which OnViewAppearing ensures.
                    CallApi.Show();
                    PrepareSubmitData();
                    // documentsConfig is set after PrepareSubmitData and reflects the last
                    // category decision made at step three or by ViewNextCommandExecute.
                    SubmitModel.documentsConfig = _documentsConfig;
                    var data = await InquireProgramNonUAEController.SubmitApplication(SubmitModel);
                    // Only a non-null reply with status 200 counts as success; it opens
                    // HappinessMeterView with the fixed process id, the returned applicationId and
                    // the CRM id from _serviceDraft. Anything else shows the server-error alert
                    // and keeps the user on this page.
                    if (data != null && data.status == 200)
                    {
                        var processId = 6905.ToString();

                        await Navigation.PushModalAsync(new HappinessMeterView(processId, data.applicationId, false, false, this._serviceDraft.CRM_Id, 2));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK, null);
                    }


                }
            }
            catch (Exception ex)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK, null);
            }
            finally
            {
                CallApi.Hide();
            }

        }

        /// <summary>
        /// Hides the extra fields first, then calls the lookup only when all three ids are present;
        /// with any id blank nothing is fetched and IsVisibleField stays false. Failures hide the
        /// spinner and show an alert instead of propagating, so callers continue with the previous
        /// InstituteCategoryResponse.
        /// </summary>
        private async Task GetUniversityCategory(string selectedUniversityId, string selectedStudyAreaCodeId, string selectedStudyStartYear)
        {
            try
            {
                this.IsVisibleField = false;
                if (!string.IsNullOrWhiteSpace(selectedUniversityId) && !string.IsNullOrWhiteSpace(selectedStudyAreaCodeId) && !string.IsNullOrWhiteSpace(selectedStudyStartYear))
                {
                    CallApi.Show();
                    this.InstituteCategoryResponse = await InquireProgramNonUAEController.GetUniversityCategory(selectedUniversityId, selectedStudyAreaCodeId, selectedStudyStartYear);
                    if (this.InstituteCategoryResponse != null)
                    {
                        // Example: categoryId 1 hides the extra fields; categoryId 2 or 3 shows
                        // them and makes them required in Validate(2).
                        this.IsVisibleField = this.InstituteCategoryResponse.categoryId == 1 ? false : true;
                    }
                    CallApi.Hide();
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, "Error while geting category", ApplicationResource.TryAgain);
            }

        }
        /// <summary>
        /// This async void wrapper lets the command call the Task method; it saves with alerts
        /// enabled.
        /// </summary>
        private async void SaveAsDraft(object obj)
        {
            await SaveDataAsDraft(obj, false);
        }

        /// <summary>
        /// Does nothing in view mode. It chooses create or update by whether _serviceDraft has a
        /// CRM id. It chooses the status by the parameter: SaveAndPayLater stores payment in
        /// progress after a required-attachment check, and anything else, including the null from
        /// the step flow, stores in progress.
        /// </summary>
        private async Task SaveDataAsDraft(object obj, bool silent = false)
        {
            if (IsViewMode)
                return;
            if (obj != null && obj.ToString() == "SaveAndPayLater")
            {
                if (!await ValidateAttachments())
                    return;

                if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                {
                    await SaveDraft(silent, (int)CRMApplicationStatus.Paymentinprogress);
                }
                else
                {
                    await UpdateDraft(silent: silent, cRMApplicationStatus: (int)CRMApplicationStatus.Paymentinprogress);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(_serviceDraft.CRM_Id))
                {
                    await SaveDraft(silent, (int)CRMApplicationStatus.Inprogress);
                }
                else
                {
                    await UpdateDraft(silent, (int)CRMApplicationStatus.Inprogress);
                }
            }
        }
        /// <summary>
        /// Serialises the form with PrepareDraftData and posts it as a new draft. On success the
        /// returned draft replaces _serviceDraft, so its CRM id makes every later save an update.
        /// Errors hide the spinner, alert only when not silent, and are written to the console; a
        /// null reply is ignored.
        /// </summary>
        private async Task SaveDraft(bool silent = true, int cRMApplicationStatus = (int)CRMApplicationStatus.Inprogress)
        {
            try
            {
                InquireNonELLATECDraftModel draftModel = PrepareDraftData();
                // The draft carries the CRM id, which is blank for a first save.
                draftModel.crmApplicationId = _serviceDraft.CRM_Id;
                var model = JsonConvert.SerializeObject(draftModel);
                CallApi.Show();
                var savedDraft = await ServiceCatalogController.SaveDraft(_serviceId, model, (int)cRMApplicationStatus);
                CallApi.Hide();
                if (savedDraft != null)
                {
                    _serviceDraft = savedDraft;
                    this.SubmitModel.crmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }
                }

            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies the form into the shared SubmitModel. Study fields are copied whenever they are
        /// selected. The applicant and contact block depends on IsVisibleField: when it is true the
        /// values come from the form, and when it is false they come from the stored profile with
        /// numeric fields zeroed. Convert.ToInt32 throws on non-numeric or out-of-range text, and
        /// in the submit path that exception reaches the catch in NavigateToSteps.
        /// </summary>
        private void PrepareSubmitData()
        {
            this.SubmitModel.UserName = this.UserProfile.UserName;
            this.SubmitModel.GenderId = this.UserProfile.Gender;
            if (this.SelectedCountryOfStudy != null && !string.IsNullOrWhiteSpace(this.SelectedCountryOfStudy.id))
            {
                this.SubmitModel.StudyCountryId = this.SelectedCountryOfStudy.id;
            }

            if (this.SelectedUniversity != null && !string.IsNullOrWhiteSpace(this.SelectedUniversity.id))
            {
                // The university id goes through Convert.ToInt32; the id strings were built in
                // GetUniversities from integer ids, so they convert back unchanged.
                this.SubmitModel.UniversityId = Convert.ToInt32(this.SelectedUniversity.id);
                this.SubmitModel.CurrentUniversity = this.SelectedUniversity.Name;

                // Id 0 is the Other entry, so its display name is not sent as the current
                // university.
                if (SelectedUniversity.id == "0")
                {
                    SubmitModel.CurrentUniversity = "";
                }
                
                // StudyUnversity is cleared first and filled below only when the Other name entry
                // is visible and has text; in that case CurrentUniversity is emptied so only one
                // of the two names is sent.
                this.SubmitModel.StudyUnversity = "";
            }
            if (this.UniversityNameEntryVisibility)
            {
                if (!string.IsNullOrWhiteSpace(this.UniversityNameIfOther))
                {
                    this.SubmitModel.StudyUnversity = this.UniversityNameIfOther;
                    this.SubmitModel.CurrentUniversity = "";
                }
            }

            if (this.SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(this.SelectedStudyAreaCode.id))
            {
                this.SubmitModel.StudyAreaId = Convert.ToInt32(this.SelectedStudyAreaCode.id);
            }

            if (this.SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(this.SelectedStudyStartYear.id))
            {
                this.SubmitModel.StudyStartYear = Convert.ToInt32(this.SelectedStudyStartYear.id);
            }
            // The current major is copied even when empty, while notes are sent as an empty string
            // rather than null.
            this.SubmitModel.CurrentMajor = this.CurrentMajor;
            if (this.SelectedStudyLevel != null && !string.IsNullOrWhiteSpace(this.SelectedStudyLevel.id))
            {
                this.SubmitModel.StudyLevelId = Convert.ToInt32(this.SelectedStudyLevel.id);
            }

            if (!string.IsNullOrWhiteSpace(this.Details))
            {
                this.SubmitModel.Notes = this.Details;
            }
            else
            {
                this.SubmitModel.Notes = "";
            }
            if (this.IsVisibleField)
            {
                if (this.SelectedPreviousCertificateLevel != null && !string.IsNullOrWhiteSpace(this.SelectedPreviousCertificateLevel.id))
                {
                    this.SubmitModel.CurrentStudyLevelId = Convert.ToInt32(this.SelectedPreviousCertificateLevel.id);
                    // Both ids receive the previous certificate level.
                    this.SubmitModel.StudyProgramId = Convert.ToInt32(this.SelectedPreviousCertificateLevel.id);
                }

                if (this.SelectedModeOfStudy != null && !string.IsNullOrWhiteSpace(this.SelectedModeOfStudy.id))
                {
                    this.SubmitModel.StudyTypeId = Convert.ToInt32(this.SelectedModeOfStudy.id);
                }

                this.SubmitModel.ApplicantName = this.ApplicantName;
                if (!string.IsNullOrWhiteSpace(this.EmiratesID))
                {
                    // Dashes are removed, so 12-34-5 becomes 12345; an empty ID is sent as 0.
                    this.SubmitModel.IdentityNo = this.EmiratesID.Replace("-", string.Empty);
                }
                else
                {
                    this.SubmitModel.IdentityNo = "0";
                }
                if (this.SelectedNationality != null && !string.IsNullOrWhiteSpace(this.SelectedNationality.id))
                {
                    this.SubmitModel.NationalityId = this.SelectedNationality.id;
                }

                if (!string.IsNullOrWhiteSpace(this.Email))
                {
                    this.SubmitModel.Email = this.Email;
                }

                if (this.SelectedMobileCode != null && !string.IsNullOrWhiteSpace(this.SelectedMobileCode.id))
                {
                    this.SubmitModel.MobileExt = Convert.ToInt32(this.SelectedMobileCode.id);
                }
                if (!string.IsNullOrWhiteSpace(this.MobileNumber))
                {
                    // The mobile number is converted to an int here, while the draft keeps it as
                    // text.
                    this.SubmitModel.Mobile = Convert.ToInt32(this.MobileNumber);
                }
                if (!string.IsNullOrWhiteSpace(this.AlternatePhone))
                {
                    this.SubmitModel.Phone = this.AlternatePhone;
                }
                else
                {
                    this.SubmitModel.Phone = "";
                }
            }
            else
            {
                // Without the extra fields, identity comes from the profile, with 0 when the
                // profile has no Emirates ID number, and nationality, mobile and phone are
                // blanked.
                this.SubmitModel.CurrentStudyLevelId = 0;
                this.SubmitModel.StudyProgramId = 0;
                this.SubmitModel.StudyTypeId = 0;
                this.SubmitModel.ApplicantName = this.UserProfile.ApplicantName;
                this.SubmitModel.IdentityNo = !string.IsNullOrWhiteSpace(this.UserProfile.EmiratesIdNumber) ? this.UserProfile.EmiratesIdNumber : "0";
                this.SubmitModel.NationalityId = "";
                this.SubmitModel.Email = this.UserProfile.Email;
                this.SubmitModel.Mobile = 0;
                this.SubmitModel.MobileExt = 0;
                this.SubmitModel.Phone = "";
            }
        }

        /// <summary>
        /// Builds the object that SaveDraft and UpdateDraft serialise. Some field names differ from
        /// their contents, and LoadDraft reads them back with the same mapping, so both sides must
        /// change together. studyLevel holds the study area id, studyLevelId holds the study level
        /// and universityName holds the university id. The current InstituteCategoryResponse is
        /// embedded as category.
        /// </summary>
        private InquireNonELLATECDraftModel PrepareDraftData()
        {
            InquireNonELLATECDraftModel draftModel = new InquireNonELLATECDraftModel();

            if (this.SelectedCountryOfStudy != null && !string.IsNullOrWhiteSpace(this.SelectedCountryOfStudy.id))
            {
                draftModel.studyCountry = this.SelectedCountryOfStudy.id;
            }

            if (this.SelectedUniversity != null && !string.IsNullOrWhiteSpace(this.SelectedUniversity.id))
            {
                // Id 0 (the Other entry) is stored as 11111, which GetUniversities maps back to
                // the Other entry when restoring the draft; any other id is stored as it is.
                if (Convert.ToInt32(this.SelectedUniversity.id) == 0)
                {
                    draftModel.universityName = 11111;
                }
                else
                {
                    draftModel.universityName = Convert.ToInt32(this.SelectedUniversity.id);
                }
            }

            if (this.UniversityNameEntryVisibility)
            {
                if (!string.IsNullOrWhiteSpace(this.UniversityNameIfOther))
                {
                    draftModel.universityNameIfother = this.UniversityNameIfOther;
                }
            }

            if (this.SelectedStudyAreaCode != null && !string.IsNullOrWhiteSpace(this.SelectedStudyAreaCode.id))
            {
                draftModel.studyLevel = Convert.ToInt32(this.SelectedStudyAreaCode.id);
            }
            if (this.SelectedStudyLevel != null && !string.IsNullOrWhiteSpace(this.SelectedStudyLevel.id))
            {
                draftModel.studyLevelId = Convert.ToInt32(this.SelectedStudyLevel.id);
            }

            if (this.SelectedStudyStartYear != null && !string.IsNullOrWhiteSpace(this.SelectedStudyStartYear.id))
            {
                draftModel.yearofStudyStart = Convert.ToInt32(this.SelectedStudyStartYear.id);
            }

            draftModel.majorSubject = this.CurrentMajor;

            draftModel.details = this.Details;

            if (this.IsVisibleField)
            {
                if (this.SelectedPreviousCertificateLevel != null && !string.IsNullOrWhiteSpace(this.SelectedPreviousCertificateLevel.id))
                {
                    draftModel.previousCertificatelevel = Convert.ToInt32(this.SelectedPreviousCertificateLevel.id);
                }

                if (this.SelectedModeOfStudy != null && !string.IsNullOrWhiteSpace(this.SelectedModeOfStudy.id))
                {
                    draftModel.typeOfStudy = Convert.ToInt32(this.SelectedModeOfStudy.id);
                }

                draftModel.applicantName = this.ApplicantName;

                if (!string.IsNullOrWhiteSpace(this.EmiratesID))
                {
                    draftModel.emiratesId = this.EmiratesID.Replace("-", string.Empty);
                }

                if (this.SelectedNationality != null && !string.IsNullOrWhiteSpace(this.SelectedNationality.id))
                {
                    draftModel.nationality = this.SelectedNationality.id;
                }

                if (!string.IsNullOrWhiteSpace(this.Email))
                {
                    draftModel.email = this.Email;
                }

                if (this.SelectedMobileCode != null && !string.IsNullOrWhiteSpace(this.SelectedMobileCode.id))
                {
                    draftModel.mobExt = Convert.ToInt32(this.SelectedMobileCode.id);
                }
                if (!string.IsNullOrWhiteSpace(this.MobileNumber))
                {
                    draftModel.mobile = this.MobileNumber;
                }
                if (!string.IsNullOrWhiteSpace(this.AlternatePhone))
                {
                    draftModel.altphoneNumber = this.AlternatePhone;
                }
            }
            else
            {
                // With the extra fields hidden, the draft stores zeros and empty strings for them.
                // On load, LoadDraft skips the zero ids and the blank applicant name, Emirates ID,
                // email, mobile and nationality, while the alternate phone is restored as an empty
                // string.
                draftModel.previousCertificatelevel = 0;
                draftModel.typeOfStudy = 0;
                draftModel.applicantName = "";
                draftModel.emiratesId = "";
                draftModel.nationality = "";
                draftModel.email = "";
                draftModel.mobExt = 0;
                draftModel.mobile = "";
                draftModel.altphoneNumber = "";
            }

            draftModel.category = InstituteCategoryResponse;

            return draftModel;
        }

        /// <summary>
        /// Sends the current form to the existing draft, using the CRM id and order number held in
        /// _serviceDraft. Unlike SaveDraft, it does not replace _serviceDraft with the reply. A
        /// non-null reply only copies the existing CRM id into SubmitModel and, when not silent,
        /// shows the success alert.
        /// </summary>
        private async Task UpdateDraft(bool silent = true, int cRMApplicationStatus = (int)CRMApplicationStatus.Inprogress)
        {
            try
            {
                InquireNonELLATECDraftModel draftModel = PrepareDraftData();
                draftModel.crmApplicationId = _serviceDraft.CRM_Id;
                var model = JsonConvert.SerializeObject(draftModel);
                CallApi.Show();
                var draft = await ServiceCatalogController.UpdateDraft(_serviceDraft.CRM_Id, _serviceId, _serviceDraft.OrderNumber, model, (int)cRMApplicationStatus);
                CallApi.Hide();
                if (draft != null)
                {
                    this.SubmitModel.crmApplicationId = _serviceDraft.CRM_Id;
                    if (!silent)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.Success, ApplicationResource.ApplicationSavedSuccessfully, ApplicationResource.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                if (!silent)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                }
                Console.WriteLine(ex.Message);
            }
        }

        private ObservableCollection<DocumentUIModel> attachments;
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get => attachments;
            set => SetProperty(ref attachments, value);
        }

        /// <summary>
        /// Looks for the first attachment marked Required that has no file name. Only that one is
        /// named in the alert, so several missing files are reported one per attempt. Returns true
        /// when none is missing, and needs AttachmentList filled by GetAttachmentConfig first.
        /// </summary>
        private async Task<Boolean> ValidateAttachments()
        {
            var requiredAttachments = AttachmentList.FirstOrDefault(p => p.Requirement == AttachmentRequirementEnum.Required && (p.FileName == null || p.FileName == string.Empty));
            if (requiredAttachments != null)
            {
                if (string.IsNullOrWhiteSpace(requiredAttachments.FileName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseAttach + " " + requiredAttachments.Name, ApplicationResource.OK);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fetches the attachment configuration for the current service, CRM id and
        /// _documentsConfig, then loads documents for it. Returned applications use the
        /// returned-documents call, and all others use the normal one. AttachmentList is replaced
        /// only when documents come back, so an empty or null reply keeps the previous list.
        /// </summary>
        private async Task GetAttachmentConfig()
        {
            CallApi.Show();
            try
            {
                var attachmentConfig = await ServiceCatalogController.GetAttachmentsConfig(_serviceId, _serviceDraft.CRM_Id, _documentsConfig, true);
                if (attachmentConfig != null && attachmentConfig.Any())
                {
                    var documents = _serviceStatus != ServiceStatusEnum.Returned ?
                            await DocumentController.GetDocuments(_serviceDraft.CRM_Id, attachmentConfig)
                            : await DocumentController.GetReturnedDocuments(_serviceDraft.CRM_Id, attachmentConfig);

                    if (documents != null && documents.Any())
                    {
                        AttachmentList = new ObservableCollection<DocumentUIModel>(documents);
                    }
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                CallApi.Hide();
            }
        }
        /// <summary>
        /// The deserialised draft, kept after LoadDraft so GetUniversities can restore the
        /// university once the country's list arrives.
        /// </summary>
        private InquireNonELLATECDraftModel draftedModel;
        /// <summary>
        /// Restores a saved draft into the form. The lists must be loaded first, because each
        /// selection is found by id in its list; an id not in the list yields null, which the
        /// setters ignore. Setting the country starts GetUniversities in the background, so the
        /// university is restored there rather than here.
        /// </summary>
        private async Task LoadDraft(string applicationDraftId)
        {
            ServiceDraftResponse serviceDraft = await ServiceCatalogController.GetDraft(applicationDraftId);
            // Requires a non-null reply from GetDraft; a draft with empty JSON leaves the form as
            // it is.
            if (!string.IsNullOrEmpty(serviceDraft.DraftJson))
            {
                draftedModel = JsonConvert.DeserializeObject<InquireNonELLATECDraftModel>(serviceDraft.DraftJson);
                if (draftedModel != null)
                {
                    if (!string.IsNullOrWhiteSpace(draftedModel.applicantName))
                    {
                        ApplicantName = draftedModel.applicantName;
                    }
                    // This field and the ones below are assigned without a blank check, but the
                    // setters ignore null, so a missing value in the draft leaves the current
                    // text.
                    CurrentMajor = draftedModel.majorSubject;

                    if (!string.IsNullOrWhiteSpace(draftedModel.emiratesId))
                    {
                        EmiratesID = draftedModel.emiratesId;
                    }
                    if (!string.IsNullOrWhiteSpace(draftedModel.email))
                    {
                        Email = draftedModel.email;
                    }
                    if (!string.IsNullOrWhiteSpace(draftedModel.mobile))
                    {
                        MobileNumber = draftedModel.mobile;
                    }
                    // mobExt is matched against the code ids, whereas the profile prefix is
                    // matched against code names.
                    if (draftedModel.mobExt != null && draftedModel.mobExt != 0 &&
                        MobileCodesList != null && MobileCodesList.Any())
                    {
                        SelectedMobileCode = MobileCodesList.FirstOrDefault(x => x.id == draftedModel.mobExt.Value.ToString());
                    }
                    AlternatePhone = draftedModel.altphoneNumber;
                    Details = draftedModel.details;

                    // Setting start year and study area here already runs the setters' category
                    // check, but no university has been restored at this point, so nothing is
                    // fetched yet.
                    if (draftedModel.yearofStudyStart != null)
                        SelectedStudyStartYear = StudyStartYearList.FirstOrDefault(x => x.id == draftedModel.yearofStudyStart.Value.ToString());

                    if (StudyAreaCodesList != null && StudyAreaCodesList.Any())
                    {
                        if (draftedModel.studyLevel != null && draftedModel.studyLevel != 0)
                        {
                            SelectedStudyAreaCode = StudyAreaCodesList.FirstOrDefault(x => x.id == draftedModel.studyLevel.Value.ToString());
                        }
                    }
                    if (CountryOfStudyList != null && CountryOfStudyList.Any() && !string.IsNullOrWhiteSpace(draftedModel.studyCountry))
                    {
                        SelectedCountryOfStudy = CountryOfStudyList.FirstOrDefault(x => x.id == draftedModel.studyCountry);
                    }

                    if (PreviousCertificateLevelList != null && PreviousCertificateLevelList.Any())
                    {
                        // Zero and null both mean no value was saved; PrepareDraftData writes 0
                        // for these when the extra fields were hidden.
                        if (draftedModel.previousCertificatelevel != 0)
                        {
                            if (draftedModel.previousCertificatelevel != null)
                                SelectedPreviousCertificateLevel = PreviousCertificateLevelList.FirstOrDefault(x => x.id == draftedModel.previousCertificatelevel.Value.ToString());
                        }
                    }
                    if (ModeOfStudyList != null && ModeOfStudyList.Any())
                    {
                        if (draftedModel.typeOfStudy != 0)
                        {
                            if (draftedModel.typeOfStudy != null)
                                SelectedModeOfStudy = ModeOfStudyList.FirstOrDefault(x => x.id == draftedModel.typeOfStudy.Value.ToString());
                        }
                    }
                    if (StudyLevelsList != null && StudyLevelsList.Any())
                    {
                        if (draftedModel.studyLevelId != 0)
                        {
                            if (draftedModel.studyLevelId != null)
                                SelectedStudyLevel = StudyLevelsList.FirstOrDefault(x => x.id == draftedModel.studyLevelId.Value.ToString());
                        }
                    }

                    if (NationalityList != null && NationalityList.Any() && !string.IsNullOrWhiteSpace(draftedModel.nationality))
                    {
                        SelectedNationality = NationalityList.FirstOrDefault(x => x.id == draftedModel.nationality);
                    }

                    // At this point the university may not be restored yet, in which case nothing
                    // is fetched; GetUniversities runs the lookup again after restoring it.
                    await GetUniversityCategory(SelectedUniversity?.id, SelectedStudyAreaCode?.id, SelectedStudyStartYear?.id);
                }
            }

        }

        private ServiceDetailsModel ServiceDetails { get; set; }
        /// <summary>
        /// A null reply hides the spinner, shows the server-error alert and returns normally, so
        /// OnViewAppearing goes on loading countries and lookups with ServiceDetails unset.
        /// </summary>
        private async Task GetServiceDetails(string serviceId)
        {
            var serviceDetails = await ServiceCatalogController.GetServiceDetails(serviceId);
            if (serviceDetails == null)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            ServiceDetails = serviceDetails;
        }

        /// <summary>
        /// Only step 2 has checks; steps 1 and 3, and any other number, return true. The checks run
        /// in screen order and stop at the first failure with one alert, so the user fixes fields
        /// one at a time.
        /// </summary>
        private async Task<bool> Validate(int step)
        {
            switch (step)
            {
                case 1:
                    break;
                case 2:
                    // A country counts as missing when it is null, has no id, has the empty GUID
                    // string as its id, or has no name.
                    if (SelectedCountryOfStudy == null || SelectedCountryOfStudy.id == null || SelectedCountryOfStudy.id == Guid.Empty.ToString() || SelectedCountryOfStudy.Name == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.CountryofStudy, ApplicationResource.OK);
                        return false;
                    }

                    if (SelectedUniversity == null || SelectedUniversity.id == null)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.UniversityName, ApplicationResource.OK);
                        return false;
                    }


                    // The typed name is required only while the Other entry is selected.
                    if (UniversityNameEntryVisibility && string.IsNullOrWhiteSpace(UniversityNameIfOther))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.UniversityName, ApplicationResource.OK);
                        return false;
                    }

                    if (SelectedStudyAreaCode == null || string.IsNullOrWhiteSpace(SelectedStudyAreaCode.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.SelectAreaOfStudy, ApplicationResource.OK);
                        return false;
                    }
                    if (SelectedStudyStartYear == null || string.IsNullOrWhiteSpace(SelectedStudyStartYear.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.SelectStudyStartYear, ApplicationResource.OK);
                        return false;
                    }
                    if (SelectedStudyLevel == null || string.IsNullOrWhiteSpace(SelectedStudyLevel.id))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.SelectStudyLavel, ApplicationResource.OK);
                        return false;
                    }
                    if (string.IsNullOrWhiteSpace(CurrentMajor))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Enter_Major, ApplicationResource.OK);
                        return false;
                    }


                    // The remaining checks apply only when the category made the extra fields
                    // visible, which matches what PrepareSubmitData sends from the form.
                    if (IsVisibleField)
                    {
                        if (SelectedModeOfStudy == null || string.IsNullOrWhiteSpace(SelectedModeOfStudy.id))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.SelectModeOfStudy, ApplicationResource.OK);
                            return false;
                        }
                    }
                    if (IsVisibleField)
                    {
                        if (SelectedPreviousCertificateLevel == null || string.IsNullOrWhiteSpace(SelectedPreviousCertificateLevel.id))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + ApplicationResource.PreviousCertificateLevel, ApplicationResource.OK);
                            return false;
                        }
                    }
                    if (IsVisibleField && string.IsNullOrWhiteSpace(ApplicantName))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ApplicantName, ApplicationResource.OK);
                        return false;
                    }
                    if (IsVisibleField)
                    {
                        if (SelectedNationality == null || string.IsNullOrWhiteSpace(SelectedNationality.id))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.SelectYourNationality, ApplicationResource.OK);
                            return false;
                        }
                    }
                    if (IsVisibleField && string.IsNullOrWhiteSpace(Email))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK);
                        return false;
                    }
                    if (IsVisibleField)
                    {
                        if (SelectedMobileCode == null || string.IsNullOrWhiteSpace(SelectedMobileCode.id))
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Select + " " + ApplicationResource.MobileCode, ApplicationResource.OK);
                            return false;
                        }
                    }
                    if (IsVisibleField && string.IsNullOrWhiteSpace(MobileNumber))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber, ApplicationResource.OK);
                        return false;
                    }
                    break;
                case 3:
                    break;
            }
            return true;
        }

        private void SelectedCountryOfStudyChanged(LookupsUiModel selected)
        {

        }
    }
}
