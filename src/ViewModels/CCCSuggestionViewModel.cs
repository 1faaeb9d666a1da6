/*
 * Runs a three-page modal wizard for submitting a suggestion, with every page bound to this one
 * instance. Inilize loads the lookup lists once. It then either restores a saved draft or checks
 * whether the user's profile is complete, and a complete profile jumps straight to page two.
 * NavigateToSteps validates each page before moving on. Each forward move saves the form as draft
 * JSON: the first save creates the draft and later ones update it by its CRM id.
 * _lastSavedDraftJson keeps the last saved or loaded JSON so back and close can ask before leaving
 * with changes, and the final step posts a CCCSugestionJsonModel built from the checked lookup
 * items and attachments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Interfaces;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace JaldeZo.ViewModels
{
    /// <summary>
    /// The page classes receive this instance through their constructors, so lookup lists, check
    /// states, SuggestionModel, ProfileModel and Attachments are shared across all three pages for
    /// the life of one wizard run.
    /// </summary>
    public class CCCSuggestionViewModel : newBaseViewModel
    {
        #region Members

        public DelegateCommand<object> ContinueCommand { get; set; }

        public DelegateCommand<object> ViewNextCommand { get; set; }

        /// <summary>
        /// Bound to CloseServiceMethod, which leaves the whole wizard through App.PopToLastModel,
        /// while BackCommand pops only the current page.
        /// </summary>
        public ICommand CloseService { get; set; }

        /// <summary>
        /// Bound to UploadAttachment_Method; the command parameter is ignored and the source is
        /// picked from an action sheet.
        /// </summary>
        public ICommand UploadFile { get; set; }

        /// <summary>
        /// Bound to DeleteFromList; the command parameter must be the attachment's fileName string.
        /// </summary>
        public ICommand DeleteFile { get; private set; }

        public ICommand femaleCommand { get; set; }

        /// <summary>
        /// Bound to DwonloadFileFromList; like DeleteFile, the parameter is the attachment's
        /// fileName, and a non-string parameter does nothing.
        /// </summary>
        public ICommand DwonloadFile { get; set; }

        public ICommand RelativeCommand { get; set; }

        /// <summary>
        /// Holds the most recent step string: "LoadDraft" from the constructor, "GoToStepTwo" from
        /// CheckProfile, or whatever parameter NavigateToSteps received.
        /// </summary>
        private string _step;

        private ObservableCollection<LookupsUiModel> serviceList = new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> serviceChannelList = new ObservableCollection<LookupsUiModel>();

        /// <summary>
        /// Holds the title and details typed on page two, plus CRMApplicationId once a draft exists
        /// and servicetId from SelectedService; the draft and submit objects copy title and details
        /// from here.
        /// </summary>
        private JaldeZo.Model.JsonModels.CCCSugestionJsonModel suggestionModel = new JaldeZo.Model.JsonModels.CCCSugestionJsonModel();

        /// <summary>
        /// Collects CustomerID from CheckProfile and the nationality, emirate and gender ids from
        /// the selection setters; UpdateProfile sends these four values.
        /// </summary>
        private CCCProfileJsonModel profileModel = new CCCProfileJsonModel();

        /// <summary>
        /// Files added on page three, each holding its base64 content and a fileName. Delete and
        /// download find entries by fileName, and UploadAttachment_Method refuses new picks once
        /// the count reaches 5. These files go into the submission, not into the draft JSON.
        /// </summary>
        private ObservableCollection<CCCAttachment> _attachments = new ObservableCollection<CCCAttachment>();

        private ObservableCollection<LookupsUiModel> emirateList = new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();

        /// <summary>
        /// Beneficiary, region and application scope are multi-select lists; their checked ids are
        /// joined with commas for the draft and the submission, and LoadDraft splits those strings
        /// to restore the ticks.
        /// </summary>
        private ObservableCollection<LookupsUiModel> beneficaryCategoryList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> regionList = new ObservableCollection<LookupsUiModel>();

        private ObservableCollection<LookupsUiModel> applicationScopeList = new ObservableCollection<LookupsUiModel>();

        private bool showService;

        private bool showServiceChannel;

        private LookupsUiModel selectedService;

        private LookupsUiModel selectedEmirate;

        private LookupsUiModel selectedNationality;

        private LookupsUiModel selectedGender;

        public ObservableCollection<LookupsUiModel> ServiceList
        {
            set
            {
                serviceList = value;
                NotifyPropertyChanged("ServiceList");
            }
            get
            {
                return serviceList;
            }
        }

        public ObservableCollection<LookupsUiModel> ServiceChannelList
        {
            get
            {
                return serviceChannelList;
            }
            set
            {
                serviceChannelList = value;
                NotifyPropertyChanged("ServiceChannelList");
            }
        }

        public CCCSugestionJsonModel SuggestionModel
        {
            get
            {
                return suggestionModel;
            }
            set
            {
                suggestionModel = value;
                NotifyPropertyChanged("SuggestionModel");
            }
        }
        public CCCProfileJsonModel ProfileModel
        {
            get
            {
                return profileModel;
            }
            set
            {
                profileModel = value;
                NotifyPropertyChanged("ProfileModel");
            }
        }
        public ObservableCollection<CCCAttachment> Attachments
        {
            get
            {
                return _attachments;
            }
            set
            {
                _attachments = value;
                NotifyPropertyChanged("Attachments");
            }
        }

        /// <summary>
        /// The handler is built anew on every read of the property. Its third argument calls
        /// CallApi.Hide, so a failure in GoBack clears the busy state without showing an alert.
        /// </summary>
        public ICommand BackCommand => new BaseCommandHandler<string>(GoBack, null,
                                    (ex) =>
                                    {
                                        CallApi.Hide();
                                        return;
                                    });

        /// <summary>
        /// A null value is ignored, so clearing a picker keeps the previous service and servicetId.
        /// A non-null id is copied into SuggestionModel.servicetId, although the draft and submit
        /// objects read SelectedService directly.
        /// </summary>
        public LookupsUiModel SelectedService
        {
            get
            {
                return selectedService;
            }
            set
            {
                if (value == null)
                    return;
                selectedService = value;
                NotifyPropertyChanged("SelectedService");
                if (selectedService?.id != null)
                {
                    SuggestionModel.servicetId = selectedService?.id;
                }
            }
        }
        private bool _isViewMode;
        private bool _completeProfile;
        public bool IsViewMode
        {
            get => _isViewMode;
            set
            {
                _isViewMode = value;
                NotifyPropertyChanged("IsViewMode");
            }
        }
        /// <summary>
        /// Set together with ProfileModel.IsCompletedProfile wherever the profile becomes complete:
        /// in the draft constructor path, after a successful UpdateProfile, in CheckProfile and in
        /// LoadDraft.
        /// </summary>
        public bool CompleteProfile
        {
            get => _completeProfile;
            set
            {
                _completeProfile = value;
                NotifyPropertyChanged("CompleteProfile");
            }
        }

        public bool ShowService
        {
            get => showService;
            set
            {
                showService = value;
                NotifyPropertyChanged("ShowService");
            }
        }

        public bool ShowServiceChannel
        {
            get => showServiceChannel;
            set
            {
                showServiceChannel = value;
                NotifyPropertyChanged("ShowServiceChannel");
            }
        }




        /// <summary>
        /// Null until Inilize fetches it. Inilize skips the fetch once this is set, and a failed
        /// fetch leaves it null so the next Init run tries again.
        /// </summary>
        public CCCLookupsJsonModel CCCLookups { get; set; }

        /// <summary>
        /// A null value is ignored; a non-null id becomes ProfileModel.EmirateID, which
        /// UpdateProfile sends to the server.
        /// </summary>
        public LookupsUiModel SelectedEmirate
        {
            get => selectedEmirate;
            set
            {
                if (value == null)
                    return;
                selectedEmirate = value;
                NotifyPropertyChanged("SelectedEmirate");
                if (selectedEmirate?.id != null)
                {
                    ProfileModel.EmirateID = selectedEmirate?.id;
                }
            }
        }

        public ObservableCollection<LookupsUiModel> EmirateList
        {
            set
            {
                emirateList = value;
                NotifyPropertyChanged("EmirateList");
            }
            get
            {
                return emirateList;
            }
        }

        /// <summary>
        /// Same pattern as SelectedEmirate, feeding ProfileModel.NationalityID.
        /// </summary>
        public LookupsUiModel SelectedNationality
        {
            get => selectedNationality;
            set
            {
                if (value == null)
                    return;
                selectedNationality = value;
                NotifyPropertyChanged("SelectedNationality");
                if (selectedNationality?.id != null)
                {
                    ProfileModel.NationalityID = selectedNationality?.id;
                }
            }
        }

        public ObservableCollection<LookupsUiModel> NationalityList
        {
            set
            {
                nationalityList = value;
                NotifyPropertyChanged("NationalityList");
            }
            get
            {
                return nationalityList;
            }
        }

        /// <summary>
        /// Same pattern as SelectedEmirate, feeding ProfileModel.GenderID.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get => selectedGender;
            set
            {
                if (value == null)
                    return;
                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
                if (selectedGender?.id != null)
                {
                    ProfileModel.GenderID = selectedGender?.id;
                }
            }
        }

        public ObservableCollection<LookupsUiModel> GenderList
        {
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");
            }
            get
            {
                return genderList;
            }
        }

        public ObservableCollection<LookupsUiModel> BeneficaryCategoryList
        {
            set
            {
                beneficaryCategoryList = value;
                NotifyPropertyChanged("BeneficaryCategoryList");
            }
            get
            {
                return beneficaryCategoryList;
            }
        }
        public ObservableCollection<LookupsUiModel> RegionList
        {
            set
            {
                regionList = value;
                NotifyPropertyChanged("RegionList");
            }
            get
            {
                return regionList;
            }
        }
        public ObservableCollection<LookupsUiModel> ApplicationScopeList
        {
            set
            {
                applicationScopeList = value;
                NotifyPropertyChanged("ApplicationScopeList");
            }
            get
            {
                return applicationScopeList;
            }
        }
        private bool _isCheckedRelative;

        /// <summary>
        /// Besides notifying, the setter makes IsVisibleService follow this flag. Ticking it shows
        /// the service picker, and clearing it hides the picker, which also makes the draft and
        /// submit objects send an empty service id.
        /// </summary>
        public bool IsCheckedRelative
        {
            get => _isCheckedRelative;
            set
            {
                _isCheckedRelative = value;
                NotifyPropertyChanged("IsCheckedRelative");
                NotifyPropertyChanged("IsCheckedRelative");
                if (IsCheckedRelative)
                {
                    IsVisibleService = true;
                }
                else
                {
                    IsVisibleService = false;
                }
            }
        }
        private bool _isVisibleService;

        public bool IsVisibleService
        {

            get
            {
                return _isVisibleService;
            }
            set
            {
                _isVisibleService = value;
                NotifyPropertyChanged("IsVisibleService");
            }
        }
        /// <summary>
        /// Starts true; the constructor sets it to false when the application status is Submitted.
        /// </summary>
        private bool isEditMode = true;
        public bool IsEditMode //Used to Disable Editing
        {
            get
            {
                return isEditMode;
            }
            set => SetProperty(ref isEditMode, value);
        }

        private bool _isBussinessOtherEntry;
        public bool IsVisibleBussinessOtherEntry
        {
            get => _isBussinessOtherEntry;
            set
            {
                _isBussinessOtherEntry = value;
                NotifyPropertyChanged("IsVisibleBussinessOtherEntry");
            }
        }
        /// <summary>
        /// Service catalogue id passed to SaveDraft, UpdateDraft and GetAttachmentsConfig.
        /// </summary>
        private string _serviceid;
        private string _Requestid;
        /// <summary>
        /// JSON of the last draft saved, updated or loaded, stored as text. GoBack and
        /// CloseServiceMethod compare a freshly serialized CreateDraftModel against it to decide
        /// whether to ask before leaving.
        /// </summary>
        private string _lastSavedDraftJson;
        /// <summary>
        /// Document slots for page three, kept separate from Attachments. Step2Validation and
        /// LoadDraft fill the list only while it is null or empty, so later visits reuse the first
        /// result.
        /// </summary>
        private ObservableCollection<DocumentUIModel> attachments;
        public ObservableCollection<DocumentUIModel> AttachmentList
        {
            get => attachments;
            set => SetProperty(ref attachments, value);
        }
        /// <summary>
        /// Builds a new handler on every read and passes the command parameter through. Only a
        /// non-null parameter makes SaveAsDraftCommmandExcute show the success alert; internal
        /// calls pass null so saving stays silent.
        /// </summary>
        public DelegateCommand<object> SaveAsDraftCommand
        {
            get
            {
                return new BaseCommandHandler<object>((obj) => SaveAsDraftCommmandExcute(obj),
                () => CommonUtils.IsNavigating, null);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Tracks the server draft through CRM_Id and OrderNumber. An empty CRM_Id means no draft
        /// exists yet, which makes SaveAsDraftCommmandExcute create one instead of updating; the
        /// submission also reads CRM_Id from here.
        /// </summary>
        private ServiceDraftResponse _serviceDraft;
        private ServiceStatusEnum _applicationStatus;

        /// <summary>
        /// A non-empty applicationId marks the profile complete and sets isDraft, so Inilize
        /// restores that draft instead of running CheckProfile. SetupCommands runs first so the
        /// commands exist before any page binds to them.
        /// </summary>
        public CCCSuggestionViewModel(string title, string serviceid, ServiceStatusEnum serviceStatus, string applicationId = null)
        {

            Title = title;
            _serviceid = serviceid;
            SetupCommands();
            _serviceDraft = new ServiceDraftResponse();
            applicationDraftId = applicationId;
            _applicationStatus = serviceStatus;
            if (!string.IsNullOrEmpty(applicationId))
            {
                CompleteProfile = ProfileModel.IsCompletedProfile = true;
                isDraft = true;
                _step = "LoadDraft";
            }
            if (serviceStatus == ServiceStatusEnum.Submitted) IsEditMode = false;

            // Init runs Inilize. Its error callback only calls CallApi.Hide, so an exception from
            // the lookup fetch clears the busy state with no alert.
            Init = new BaseCommandHandler(() => Inilize(), null, (ex) =>
            {
                CallApi.Hide();
                return;
            });
        }

        private string applicationDraftId;
        private bool isDraft;
        /// <summary>
        /// Order matters here: the lookup lists must be filled before LoadDraft, because LoadDraft
        /// restores ticks and the service by matching draft ids against these lists. Each list is
        /// filled only while empty, so running Init again keeps the user's checks. If the lookup
        /// fetch returns null, a server error alert appears and nothing else runs.
        /// </summary>
        private async Task Inilize()
        {
            CallApi.Show();
            if (CCCLookups == null)
            {
                CCCLookups = await CCCServicesController.GetCCCLookups();
                if (CCCLookups == null)
                {
                    CallApi.Hide();
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.servererror, ApplicationResource.OK);
                    return;
                }
                if (CCCLookups.BeneficaryCategories != null && BeneficaryCategoryList.Count == 0)


                {
                    LoadBeneficaory();
                }
                if (CCCLookups.Regions != null && RegionList.Count == 0)
                    LoadRegion();


                if (CCCLookups.ApplicationScopes != null && ApplicationScopeList.Count == 0)
                    LoadApplicationScope();


                if (NationalityList.Count == 0)
                {
                    NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Nationalities));
                }

                if (EmirateList.Count == 0)
                {
                    EmirateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Emirates));
                }
                if (GenderList.Count == 0)
                {

                    GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Genders));
                }
                if (ServiceList.Count == 0)
                {
                    LoadService();
                }
            }
            // Draft mode returns early and never calls CheckProfile, because the constructor
            // already marked the profile complete.
            if (applicationDraftId != null && isDraft)
            {
                await LoadDraft(applicationDraftId);
                CallApi.Hide();
                return;
            }
            await CheckProfile();
            CallApi.Hide();
        }

        /// <summary>
        /// Continue and ViewNext use BaseCommandHandler with CommonUtils.IsNavigating as the second
        /// argument. The remaining commands are plain Xamarin.Forms Commands bound to the handlers
        /// below.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new BaseCommandHandler<object>((obj) => NavigateToSteps(obj),
                    () => CommonUtils.IsNavigating, null);
            CloseService = new Command(CloseServiceMethod);
            UploadFile = new Command(UploadAttachment_Method);
            DeleteFile = new Command(DeleteFromList);
            DwonloadFile = new Command(DwonloadFileFromList);
            RelativeCommand = new Command(RelativeList);
            ViewNextCommand = new BaseCommandHandler<object>((obj) => ViewNextCommandExecute(obj),
                    () => CommonUtils.IsNavigating, null);
        }


        #endregion

        #region Methods
        /// <summary>
        /// Moves forward without validating or saving. The parameter names the current page:
        /// "step1" and "step2" push the next page with this same view model, and "step3" closes the
        /// three pages. A null parameter or any other string does nothing, and the cast throws for
        /// a non-string parameter.
        /// </summary>
        private async Task ViewNextCommandExecute(object obj)
        {
            if (obj == null)
                return;

            switch ((string)obj)
            {
                case "step1":

                    await Application.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep2(this));
                    break;
                case "step2":
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep3(this));
                    break;
                case "step3":
                    // The three pops run on the main thread without animation. Any exception is
                    // reported and swallowed, so a failure partway can leave some pages open.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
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
        /// The parameter selects the action: "GoToStepTwo" validates page one, "GoToStepThree"
        /// validates page two, and any other value submits. The validations handle their own
        /// navigation and alerts, and the finally block hides the busy state on every path.
        /// </summary>
        private async Task NavigateToSteps(object step)
        {
            try
            {
                CallApi.Show();
                _step = step.ToString();
                if (step.Equals("GoToStepTwo"))
                {
                    Step1Validation();
                }
                else if (step.Equals("GoToStepThree"))
                {
                    Step2Validation();
                }
                else
                {
                    // Builds the submission from the current form rather than from the saved
                    // draft. For example, if beneficiary items "1" and "-99" are checked and "-99"
                    // has the text "X", beneficaryCategory is "1,-99" and BeneficaryCategoryOther
                    // is "X". With IsCheckedRelative false, servicetId is sent as an empty string.
                    SuggestionModel.attachments = new List<CCCAttachment>();
                    SuggestionModel.attachments.AddRange(Attachments);
                    var isOtherEntryBenCategory = BeneficaryCategoryList.FirstOrDefault(x => x.IsBenificaryChecked && x.id.Equals("-99"));
                    var isOtherEntryApplication = ApplicationScopeList.FirstOrDefault(x => x.IsApplicationChecked && x.id.Equals("-99"));
                    var draftObj = new CCCSugestionJsonModel
                    {
                        CRMApplicationId = _serviceDraft.CRM_Id,
                        EmiratesID = Settings.UserProfile.EmiratesIdNumber,
                        FullName = Settings.UserProfile.FullName,
                        MobileNumber = Settings.UserProfile.MobileNumber,
                        title = SuggestionModel?.title,
                        details = SuggestionModel?.details,
                        beneficaryCategory = string.Join(",", BeneficaryCategoryList.Where(p => p.IsBenificaryChecked).Select(p => p.id)),
                        BeneficaryCategoryOther = isOtherEntryBenCategory == null ? string.Empty : isOtherEntryBenCategory.BenificaryOtherEntry,
                        applicationScope = string.Join(",", ApplicationScopeList.Where(p => p.IsApplicationChecked).Select(p => p.id)),
                        ApplicationScopeOther = isOtherEntryApplication == null ? string.Empty : isOtherEntryApplication.ApplicationOtherEntry,
                        region = string.Join(",", RegionList.Where(p => p.IsRegionChecked).Select(p => p.id)),
                        relatedToService = IsCheckedRelative,
                        servicetId = IsCheckedRelative ? SelectedService?.id : string.Empty,
                        attachments = new List<CCCAttachment>(Attachments)
                    };

                    // Saves the draft once more before posting, so the stored JSON matches what is
                    // sent. That call ends with CallApi.Hide, which is why the next line shows the
                    // busy state again.
                    await SaveAsDraftCommmandExcute(null);
                    CallApi.Show();
                    var responseCCCSugestion = await CCCServicesController.PostSuggestion(draftObj);
                    // The feedback page is pushed only when the response carries a non-empty
                    // applicationId; otherwise the user stays on page three with no message. An
                    // exception from PostSuggestion lands in the catch block and shows the server
                    // error alert.
                    if (!string.IsNullOrEmpty(responseCCCSugestion.applicationId))
                        await Application.Current.MainPage.Navigation.PushModalAsync(new HappinessMeterView(7473.ToString(), responseCCCSugestion.applicationId, false, false, draftObj.CRMApplicationId, 3));
                }
            }
            catch (Exception ex)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.TryAgain);
                CommonUtils.ReportException(ex);
            }
            finally
            {
                CallApi.Hide();
            }
        }
        /// <summary>
        /// A profile already marked complete skips the checks: the draft is saved and page two
        /// opens. Otherwise nationality, emirate and gender are checked in that order, each
        /// rejecting null or the id "-99", and the first failure shows an alert and stops. Once all
        /// three pass, UpdateProfile runs. On success the profile is marked complete so a later
        /// return skips these checks; on failure a server error alert appears.
        /// </summary>
        private async void Step1Validation()
        {
            try
            {
                if (ProfileModel.IsCompletedProfile)
                {
                    await SaveAsDraftCommmandExcute(null);
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep2(this));
                    return;
                }

                if (SelectedNationality == null || (SelectedNationality.id == "-99"))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                    return;
                }
                if (SelectedEmirate == null || (SelectedEmirate.id == "-99"))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Emirate, ApplicationResource.OK);
                    return;
                }

                if (SelectedGender == null || (SelectedGender.id == "-99"))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Gender, ApplicationResource.OK);
                    return;
                }

                if (await UpdateProfile())
                {
                    CompleteProfile = ProfileModel.IsCompletedProfile = true;
                    await SaveAsDraftCommmandExcute(null);
                    await Application.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep2(this));
                    return;
                }
                else
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }

        }
        /// <summary>
        /// Checks run in this order and stop at the first failure with an alert: title, details, at
        /// least one checked beneficiary (a checked "-99" needs its free text), at least one
        /// application scope (with the same rule), at least one region, and a service when
        /// IsCheckedRelative is set. For example, ticking only beneficiary "-99" with empty text
        /// shows the GmMessage and BeneficaryCatergory alert.
        /// </summary>
        private async Task Step2Validation()
        {
            try
            {
                if (string.IsNullOrEmpty(SuggestionModel.title))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Title, ApplicationResource.OK);
                    return;
                }
                if (string.IsNullOrEmpty(SuggestionModel.details))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.Description, ApplicationResource.OK);
                    return;
                }

                // Holds the first checked beneficiary item, whatever its id; a null result means
                // none is checked and leads to the PleaseSelect alert.
                var isOtherEntryBenCategory = BeneficaryCategoryList.FirstOrDefault(x => x.IsBenificaryChecked);

                if (isOtherEntryBenCategory != null && isOtherEntryBenCategory.IsBenificaryChecked)
                {
                    var otherBenCagtegorySelected = BeneficaryCategoryList.Where(x => x.IsBenificaryChecked && x.id.Equals("-99")).FirstOrDefault();
                    if (otherBenCagtegorySelected != null && string.IsNullOrEmpty(otherBenCagtegorySelected.BenificaryOtherEntry))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.BeneficaryCatergory, ApplicationResource.OK);
                        return;
                    }
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseSelect + " " + ApplicationResource.BeneficaryCatergory, ApplicationResource.OK);
                    return;
                }
                var isOtherEntryAppScope = ApplicationScopeList.FirstOrDefault(x => x.IsApplicationChecked);

                if (isOtherEntryAppScope != null && isOtherEntryAppScope.IsApplicationChecked)
                {
                    var otherApplicationScopeSelected = ApplicationScopeList.Where(x => x.IsApplicationChecked && x.id.Equals("-99")).FirstOrDefault();
                    if (otherApplicationScopeSelected != null && string.IsNullOrEmpty(otherApplicationScopeSelected.ApplicationOtherEntry))
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.GmMessage + " " + ApplicationResource.ApplicationScope, ApplicationResource.OK);
                        return;
                    }
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseSelect + " " + ApplicationResource.ApplicationScope, ApplicationResource.OK);
                    return;
                }
                if (RegionList.FirstOrDefault(x => x.IsRegionChecked) == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseSelect + " " + ApplicationResource.Region, ApplicationResource.OK);
                    return;
                }
                if (IsCheckedRelative)
                {
                    if (SelectedService == null || SelectedService.id == "-99")
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.PleaseSelect + " " + ApplicationResource.ReleatedToService, ApplicationResource.OK);
                        return;
                    }
                }
                // The draft is saved before the document lookup because GetAttachmentDetails and
                // GetDocuments both use _serviceDraft.CRM_Id, which the first save creates.
                await SaveAsDraftCommmandExcute(null);
                if (AttachmentList == null || AttachmentList.Count == 0)
                {
                    var attachmentConfigs = new ObservableCollection<DocumentUIModel>(await GetAttachmentDetails(_serviceid, _serviceDraft.CRM_Id));
                    var documents = await DocumentController.GetDocuments(_serviceDraft.CRM_Id, attachmentConfigs, isEditWithoutSave: true);
                    AttachmentList = new ObservableCollection<DocumentUIModel>(documents);
                }
                await Application.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep3(this));
            }
            catch (Exception ex)
            {
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Sets the same nine values under the same names as the anonymous objects in SaveAsDraft
        /// and UpdateDraft. GoBack and CloseServiceMethod serialize this result and compare it with
        /// _lastSavedDraftJson, so a field added to one of the three should be added to all of
        /// them.
        /// </summary>
        private CCCSugestionDraftModel CreateDraftModel()
        {
            var isOtherEntryBenCategory = BeneficaryCategoryList.FirstOrDefault(x => x.IsBenificaryChecked && x.id.Equals("-99"));
            var isOtherEntryApplication = ApplicationScopeList.FirstOrDefault(x => x.IsApplicationChecked && x.id.Equals("-99"));

            return new CCCSugestionDraftModel
            {
                Title = SuggestionModel?.title,
                Details = SuggestionModel?.details,
                BeneficaryCategory = string.Join(",", BeneficaryCategoryList.Where(p => p.IsBenificaryChecked).Select(p => p.id)),
                BeneficaryCategoryOther = isOtherEntryBenCategory == null ? string.Empty : isOtherEntryBenCategory.BenificaryOtherEntry,
                ApplicationScope = string.Join(",", ApplicationScopeList.Where(p => p.IsApplicationChecked).Select(p => p.id)),
                ApplicationScopeOther = isOtherEntryApplication == null ? string.Empty : isOtherEntryApplication.ApplicationOtherEntry,
                Region = string.Join(",", RegionList.Where(p => p.IsRegionChecked).Select(p => p.id)),
                RelatedToService = IsCheckedRelative,
                ServicetId = IsCheckedRelative ? SelectedService?.id : string.Empty,

            };
        }
        /// <summary>
        /// A null or whitespace stepNum, or a Submitted application, pops the page at once.
        /// Otherwise the current form is compared with the last saved JSON, and the confirm dialog
        /// appears only when they differ. Yes pops the page without saving and No keeps it open.
        /// </summary>
        private async Task GoBack(string stepNum)
        {
            if (StringHelper.IsNullOrWhiteSpace(stepNum) || _applicationStatus == ServiceStatusEnum.Submitted)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
                return;
            }
            bool result = true;
            var obj = CreateDraftModel();
            if (!CommonUtils.CompareJson(JsonConvert.SerializeObject(obj), _lastSavedDraftJson))
            {
                result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
            }
            if (result)
                await Application.Current.MainPage.Navigation.PopModalAsync(false);
        }
        /// <summary>
        /// Uses the same change check as GoBack but leaves through App.PopToLastModel, and runs on
        /// the main thread. Submitted applications and unchanged forms leave without asking.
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
                var obj = CreateDraftModel();
                if (CommonUtils.CompareJson(JsonConvert.SerializeObject(obj), _lastSavedDraftJson))
                {
                    App.PopToLastModel();
                    return;
                }
                var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (result)
                    App.PopToLastModel();
            });
        }

        /// <summary>
        /// Toggles IsCheckedRelative; its setter already updates IsVisibleService, and the branch
        /// below sets the same value again.
        /// </summary>
        public void RelativeList()
        {
            IsCheckedRelative = !IsCheckedRelative;
            if (IsCheckedRelative)
            {
                IsVisibleService = true;
            }
            else
            {
                IsVisibleService = false;
            }
        }

        /// <summary>
        /// The parameter is an attachment fileName. After the user confirms, the file's extension
        /// decides the viewer type. For example, "photo.JPG" yields extension ".JPG" and name
        /// "photo", and the case-insensitive match on .jpg, .png or .jpeg makes it an image, while
        /// "report.pdf" is passed as a file. A name with no match, or with no extension, throws and
        /// ends in the server error alert.
        /// </summary>
        private async void DwonloadFileFromList(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (obj is string id)
                    {
                        var answer = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedFile, ApplicationResource.Yes, ApplicationResource.No);
                        if (!answer)
                            return;
                        var attachment = Attachments?.FirstOrDefault(x => x.fileName == id);
                        var fileExtension = Path.GetExtension(attachment.fileName);
                        if (string.IsNullOrEmpty(fileExtension))
                        {
                            fileExtension = Path.GetExtension(attachment.fileName);
                        }
                        var fileName = attachment.fileName.Replace(fileExtension, "");
                        if (fileExtension.ToLower() == ".jpg" || fileExtension.ToLower() == ".png" || fileExtension.ToLower() == ".jpeg")
                        {
                            ShowFile(ServiceFileType.image, fileName, fileExtension, attachment.fileContent);

                        }
                        else
                            ShowFile(ServiceFileType.file, fileName, fileExtension, attachment.fileContent);
                    }
                    return;

                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }

        /// <summary>
        /// Shows a short toast, decodes the base64 content and hands the bytes to the platform
        /// IViewPDF service. The success alert comes after a fixed 3000 ms pause rather than on any
        /// signal from the service. Content that is not valid base64 throws a FormatException and
        /// ends in the server error alert.
        /// </summary>
        private async void ShowFile(ServiceFileType type, string fileName, string fileExtension, string fileContent)
        {
            try
            {
                DependencyService.Get<IMessage>().ShortAlert(ApplicationResource.StartDownload);
                var bytesToDisplay = Convert.FromBase64String(fileContent);
                DependencyService.Get<IViewPDF>().SaveViewFile(bytesToDisplay, type, fileName, fileExtension);
                await Task.Delay(3000);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.downloadedSuccessfully, ApplicationResource.OK);

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }


        /// <summary>
        /// After the user confirms, removes the first attachment whose fileName equals the
        /// parameter, so only one of two same-named files goes. When nothing matches, Remove gets
        /// null and the list stays unchanged.
        /// </summary>
        private async void DeleteFromList(object obj)
        {
            try
            {
                if (obj != null)
                {
                    if (obj is string id)
                    {
                        if (await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.DeleteMessageConfirmation, ApplicationResource.Yes, ApplicationResource.No))
                        {
                            var attachment = Attachments?.FirstOrDefault(x => x.fileName == id);
                            Attachments?.Remove(attachment);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }

        /// <summary>
        /// The 5-file limit is checked before picking, so with 4 files one more is allowed. The
        /// action sheet passes OK as its cancel button and Cancel as its destruction button. A null
        /// result or Cancel ends the flow, and OK matches no branch and only clears the busy state.
        /// </summary>
        private async void UploadAttachment_Method(object obj)
        {
            try
            {
                if (Attachments.Count < 5)
                {
                    ChangeBusyStatus(true, ApplicationResource.Loading);
                    var options = new string[]
                    {
                        "Scan Document",
                        "Gallery",
                        "Files"
                    };
                    var pickedOption = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("", ApplicationResource.OK, ApplicationResource.Cancel, options);
                    if (pickedOption == null || pickedOption == ApplicationResource.Cancel)
                    {
                        ChangeBusyStatus(false);
                        return;
                    }
                    // Camera photos may be at most 1 MB (1,048,576 bytes), half the gallery limit
                    // below. For example, a 1.5 MB shot is rejected here but would pass from the
                    // gallery. The photo is read whole, converted to base64, and added on the main
                    // thread so the bound list changes on the UI thread.
                    if (pickedOption == "Scan Document")
                    {
                        ChangeBusyStatus(true, ApplicationResource.Loading);
                        await CrossMedia.Current.Initialize();
                        var options1 = new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true,

                        };
                        var photo = await CrossMedia.Current.TakePhotoAsync(options1);
                        if (photo == null)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }

                        var stream = photo.GetStream();
                        if (stream.Length > 1024 * 1024)
                        {
                            ChangeBusyStatus(false);
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                            return;
                        }
                        Byte[] TotalBuffer = new Byte[stream.Length];
                        await stream.ReadAsync(TotalBuffer, 0, (int)stream.Length);
                        string base64 = Convert.ToBase64String(TotalBuffer);
                        Device.BeginInvokeOnMainThread(() => Attachments.Add(GetSelectedAttachment(base64, photo.Path)));
                        ChangeBusyStatus(false);

                    }
                    else if (pickedOption == "Gallery")
                    {
                        try
                        {
                            ChangeBusyStatus(true, ApplicationResource.Loading);
                            await CrossMedia.Current.Initialize();
                            PickMediaOptions myPickOption = new PickMediaOptions() { PhotoSize = PhotoSize.Small };
                            var photo = await CrossMedia.Current.PickPhotoAsync(myPickOption);
                            if (photo == null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }

                            var stream = photo.GetStream();
                            // Gallery picks may be up to 2 * 1024 * 1024 = 2,097,152 bytes. Errors
                            // in this branch are reported without an alert, unlike the camera
                            // branch, whose errors reach the outer catch.
                            if (stream.Length > 2 * 1024 * 1024)
                            {
                                ChangeBusyStatus(false);
                                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                                return;
                            }
                            Byte[] TotalBuffer = new Byte[stream.Length];
                            await stream.ReadAsync(TotalBuffer, 0, (int)stream.Length);
                            string base64 = Convert.ToBase64String(TotalBuffer);
                            Device.BeginInvokeOnMainThread(() => Attachments.Add(GetSelectedAttachment(base64, photo.Path)));
                            ChangeBusyStatus(false);
                        }
                        catch (Exception ex)
                        {
                            CommonUtils.ReportException(ex);
                            ChangeBusyStatus(false);
                            return;
                        }
                    }

                    else if (pickedOption == "Files")
                    {
                        // PickFile is async void and is not awaited, so the
                        // ChangeBusyStatus(false) below runs while the file picker is still open.
                        PickFile();
                    }
                    ChangeBusyStatus(false);
                }
                else
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.AttachmentValidationNumber5, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                ChangeBusyStatus(false);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }

        /// <summary>
        /// For files the given name is kept as it is; for camera and gallery photos,
        /// Path.GetFileName reduces the full path, so "/a/b/IMG_1.jpg" becomes "IMG_1.jpg". If
        /// either step throws, the error is reported and the partly filled attachment is still
        /// returned and added.
        /// </summary>
        private CCCAttachment GetSelectedAttachment(string fileContent, string fileName, bool isFile = false)
        {
            var attachment = new CCCAttachment();
            try
            {
                attachment.fileContent = fileContent;
                attachment.fileName = isFile ? fileName : Path.GetFileName(fileName);

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            return attachment;
        }

        /// <summary>
        /// A null result, meaning the user cancelled, ends quietly. Files that fail
        /// UploadMedia.IsValidFormat get the Invalidformat alert; the rest go to SelectFile.
        /// </summary>
        private async void PickFile()
        {
            try
            {
                var fileData = await UploadMedia.PickFile();
                if (fileData == null)
                    return;
                if (UploadMedia.IsValidFormat(fileData))
                {
                    await SelectFile(fileData);
                }
                else
                {
                    ChangeBusyStatus(false);
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.Invalidformat, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }

        /// <summary>
        /// An empty or null base64 result is reported to the user as TooLargeFileSize. Unlike the
        /// photo branches, the add here does not go through BeginInvokeOnMainThread.
        /// </summary>
        private async Task SelectFile(FileResult fileData)
        {
            try
            {
                string fileBase64 = await UploadMedia.Filebase64(fileData);
                if (!string.IsNullOrEmpty(fileBase64))
                {
                    Attachments.Add(GetSelectedAttachment(fileBase64, fileData.FileName, true));
                }
                else
                {
                    ChangeBusyStatus(false);
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.TooLargeFileSize, ApplicationResource.OK);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Returns at once when the profile is already complete. Otherwise the server is queried
        /// with the stored user's name, mobile number and Emirates ID. A customerID with a complete
        /// profile marks it complete and opens page two directly; a customerID with an incomplete
        /// profile keeps that id for UpdateProfile and stays on page one. A null response or empty
        /// customerID shows a server error, and ConnectionErrorException shows the no-internet
        /// alert.
        /// </summary>
        private async Task CheckProfile()
        {


            try
            {
                if (ProfileModel.IsCompletedProfile)
                    return;

                var response = Settings.UserProfile;
                CallApi.Show();
                var checkProfileResponse = await CCCServicesController.CheckProfileIsComplete(response.FullName, response.MobileNumber, response.EmiratesIdNumber);
                CallApi.Hide();

                if (checkProfileResponse != null && !string.IsNullOrEmpty(checkProfileResponse.customerID))
                {
                    if (checkProfileResponse.isCompletedProfile)
                    {
                        CompleteProfile = ProfileModel.IsCompletedProfile = true;
                        ProfileModel.CustomerID = checkProfileResponse.customerID;
                        _step = "GoToStepTwo";
                        await Application.Current.MainPage.Navigation.PushModalAsync(new CCCSuggestionStep2(this));
                        return;
                    }
                    else
                    {
                        ProfileModel.CustomerID = checkProfileResponse.customerID;
                        ProfileModel.IsCompletedProfile = false;
                        return;
                    }
                }
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.servererror, ApplicationResource.OK);
                return;
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
                return;
            }
            catch (Exception ex)
            {
                CallApi.Hide();
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Sends the CustomerID stored by CheckProfile together with the three selected ids. Any
        /// exception is reported and returns false, which Step1Validation treats the same as a
        /// rejected update.
        /// </summary>
        private async Task<bool> UpdateProfile()
        {
            try
            {
                var email = Settings.email;
                return await CCCServicesController.UpdateCCCProfile(ProfileModel.CustomerID, ProfileModel.GenderID, ProfileModel.NationalityID, ProfileModel.EmirateID);

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }

            return false;
        }
        /// <summary>
        /// Beneficiary categories and application scopes are built with
        /// GetListUiFromJsonModelWithLastDefaultValue, while regions and services use
        /// GetListUiFromJsonModel.
        /// </summary>
        public void LoadBeneficaory()
        {
            BeneficaryCategoryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithLastDefaultValue(CCCLookups.BeneficaryCategories));
        }
        private void LoadRegion()
        {
            RegionList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Regions));
        }
        private void LoadApplicationScope()
        {
            ApplicationScopeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModelWithLastDefaultValue(CCCLookups.ApplicationScopes));
        }
        private void LoadService()
        {
            ServiceList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(CCCLookups.Services));
        }

        /// <summary>
        /// The choice between create and update depends only on whether _serviceDraft.CRM_Id is
        /// empty. "?? _serviceDraft" keeps the previous CRM_Id and OrderNumber when the call
        /// returns null. Errors are shown but not rethrown, so the validations that call this still
        /// go on to the next page after a failed save.
        /// </summary>
        private async Task SaveAsDraftCommmandExcute(object obj)
        {
            try
            {
                CallApi.Show();
                if (string.IsNullOrEmpty(_serviceDraft.CRM_Id))
                {
                    _serviceDraft = await SaveAsDraft() ?? _serviceDraft;
                    if (!string.IsNullOrEmpty(_serviceDraft.CRM_Id))
                    {
                        SuggestionModel.CRMApplicationId = _serviceDraft.CRM_Id;
                    }
                }
                else
                {
                    _serviceDraft = await UpdateDraft() ?? _serviceDraft;

                }

                CallApi.Hide();
                if (obj != null)
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Success, ApplicationResource.SuccessMessage, ApplicationResource.ApplicationSuccessfullySavedInDraft, ApplicationResource.OK);
            }
            catch (ConnectionErrorException)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.NoInternetConnection, ApplicationResource.OK);
            }
            catch (Exception)
            {
                CallApi.Hide();
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.servererror, ApplicationResource.OK);
            }
        }
        /// <summary>
        /// Serializes the nine draft fields and creates the draft under _serviceid; attachments are
        /// not part of this JSON. _lastSavedDraftJson is updated only after the call returns, so a
        /// thrown error leaves the previous baseline in place.
        /// </summary>
        private async Task<ServiceDraftResponse> SaveAsDraft()
        {
            var isOtherEntryBenCategory = BeneficaryCategoryList.FirstOrDefault(x => x.IsBenificaryChecked && x.id.Equals("-99"));
            var isOtherEntryApplication = ApplicationScopeList.FirstOrDefault(x => x.IsApplicationChecked && x.id.Equals("-99"));
            var draftObj = new
            {
                Title = SuggestionModel?.title,
                Details = SuggestionModel?.details,
                BeneficaryCategory = string.Join(",", BeneficaryCategoryList.Where(p => p.IsBenificaryChecked).Select(p => p.id)),
                BeneficaryCategoryOther = isOtherEntryBenCategory == null ? string.Empty : isOtherEntryBenCategory.BenificaryOtherEntry,
                ApplicationScope = string.Join(",", ApplicationScopeList.Where(p => p.IsApplicationChecked).Select(p => p.id)),
                ApplicationScopeOther = isOtherEntryApplication == null ? string.Empty : isOtherEntryApplication.ApplicationOtherEntry,
                Region = string.Join(",", RegionList.Where(p => p.IsRegionChecked).Select(p => p.id)),
                RelatedToService = IsCheckedRelative,
                ServicetId = IsCheckedRelative ? SelectedService?.id : string.Empty,

            };
            string json = JsonConvert.SerializeObject(draftObj);
            var responseSugestion = await ServiceCatalogController.SaveDraft(_serviceid, json, 1);
            _lastSavedDraftJson = json;
            return responseSugestion;
        }
        /// <summary>
        /// Same JSON as SaveAsDraft, sent to UpdateDraft with the CRM_Id and OrderNumber of the
        /// existing draft, and it sets the same baseline after the call returns.
        /// </summary>
        private async Task<ServiceDraftResponse> UpdateDraft()
        {
            var isOtherEntryBenCategory = BeneficaryCategoryList.FirstOrDefault(x => x.IsBenificaryChecked && x.id.Equals("-99"));
            var isOtherEntryApplication = ApplicationScopeList.FirstOrDefault(x => x.IsApplicationChecked && x.id.Equals("-99"));
            var draftObj = new
            {

                Title = SuggestionModel?.title,
                Details = SuggestionModel?.details,
                BeneficaryCategory = string.Join(",", BeneficaryCategoryList.Where(p => p.IsBenificaryChecked).Select(p => p.id)),
                BeneficaryCategoryOther = isOtherEntryBenCategory == null ? string.Empty : isOtherEntryBenCategory.BenificaryOtherEntry,
                ApplicationScope = string.Join(",", ApplicationScopeList.Where(p => p.IsApplicationChecked).Select(p => p.id)),
                ApplicationScopeOther = isOtherEntryApplication == null ? string.Empty : isOtherEntryApplication.ApplicationOtherEntry,
                Region = string.Join(",", RegionList.Where(p => p.IsRegionChecked).Select(p => p.id)),
                RelatedToService = IsCheckedRelative,
                ServicetId = IsCheckedRelative ? SelectedService?.id : string.Empty,

            };
            string json = JsonConvert.SerializeObject(draftObj);
            var updatedDraft = await ServiceCatalogController.UpdateDraft(_serviceDraft.CRM_Id, _serviceid, _serviceDraft.OrderNumber, json, 1);
            _lastSavedDraftJson = json;
            return updatedDraft;
        }
        /// <summary>
        /// Turns a null or empty configuration result into an empty list, so callers can wrap it in
        /// an ObservableCollection and pass it on without checking.
        /// </summary>
        private async Task<List<DocumentUIModel>> GetAttachmentDetails(string serviceId, string crmId)
        {
            var attachments = await ServiceCatalogController.GetAttachmentsConfig(serviceId, crmId, isEditWithoutSave: true);
            if (attachments == null || !attachments.Any()) return new List<DocumentUIModel>();
            return attachments;
        }

        /// <summary>
        /// Restores the form from a stored draft, so the lookup lists must already be filled. An
        /// empty DraftJson returns with nothing restored and no baseline set. For example,
        /// ApplicationScope "2,-99" with ApplicationScopeOther "text" ticks items "2" and "-99" and
        /// puts "text" into the "-99" entry. A stored id that is missing from its list makes
        /// FirstOrDefault return null, which throws and shows the error alert.
        /// </summary>
        private async Task LoadDraft(string applicationDraftId)
        {
            try
            {
                CallApi.Show();
                var serviceDraftResponse = await ServiceCatalogController.GetDraft(applicationDraftId);
                if (string.IsNullOrEmpty(serviceDraftResponse.DraftJson))
                    return;
                var jsonObj = JsonConvert.DeserializeObject<CCCSugestionDraftModel>(serviceDraftResponse.DraftJson);

                if (jsonObj != null)
                {
                    SuggestionModel.title = jsonObj.Title;
                    SuggestionModel.details = jsonObj.Details;
                    SuggestionModel.CRMApplicationId = serviceDraftResponse.CRM_Id;
                    IsCheckedRelative = jsonObj.RelatedToService;

                    // Copying the CRM id and order number makes later saves update this draft
                    // instead of creating a new one.
                    _serviceDraft.CRM_Id = serviceDraftResponse.CRM_Id;
                    _serviceDraft.OrderNumber = serviceDraftResponse.OrderNumber;
                    if (IsCheckedRelative)
                    {
                        // When the saved service id matches nothing in ServiceList,
                        // SelectedService stays as it was.
                        var selectedService = ServiceList.FirstOrDefault(x => x.id == jsonObj.ServicetId);
                        if (selectedService != null)
                            SelectedService = selectedService;
                    }


                    if (!string.IsNullOrEmpty(jsonObj.ApplicationScope) && ApplicationScopeList.Any())
                    {
                        var scopeIdsList = jsonObj.ApplicationScope.Split(',').ToList();
                        scopeIdsList.ForEach(item => ApplicationScopeList.FirstOrDefault(x => x.id == item).IsApplicationChecked = true);

                        if (!string.IsNullOrEmpty(jsonObj.ApplicationScopeOther))
                        {
                            var otherApplicationScope = ApplicationScopeList.FirstOrDefault(x => x.id == "-99");
                            otherApplicationScope.ApplicationOtherEntry = jsonObj.ApplicationScopeOther;
                            otherApplicationScope.IsApplicationChecked = true;
                        }
                    }

                    if (!string.IsNullOrEmpty(jsonObj.BeneficaryCategory) && BeneficaryCategoryList.Any())
                    {
                        var benifaryList = jsonObj.BeneficaryCategory.Split(',').ToList();
                        benifaryList.ForEach(item => BeneficaryCategoryList.FirstOrDefault(x => x.id == item).IsBenificaryChecked = true);

                        if (!string.IsNullOrEmpty(jsonObj.BeneficaryCategoryOther))
                        {
                            var otherBenCategory = BeneficaryCategoryList.FirstOrDefault(x => x.id == "-99");
                            otherBenCategory.BenificaryOtherEntry = jsonObj.BeneficaryCategoryOther;
                            otherBenCategory.IsBenificaryChecked = true;
                        }
                    }
                    if (!string.IsNullOrEmpty(jsonObj.Region) && RegionList.Any())
                    {
                        var regionList = jsonObj.Region.Split(',').ToList();
                        regionList.ForEach(item => RegionList.FirstOrDefault(x => x.id == item).IsRegionChecked = true);

                    }


                    CompleteProfile = ProfileModel.IsCompletedProfile = true;


                    if (AttachmentList == null || AttachmentList.Count == 0)
                    {
                        var attachmentConfigs = new ObservableCollection<DocumentUIModel>(await GetAttachmentDetails(_serviceid, _serviceDraft.CRM_Id));
                        var documents = await DocumentController.GetDocuments(_serviceDraft.CRM_Id, attachmentConfigs, isEditWithoutSave: true);
                        AttachmentList = new ObservableCollection<DocumentUIModel>(documents);
                    }
                    // The stored JSON becomes the baseline, so GoBack and CloseServiceMethod
                    // compare the form against the draft as it was loaded.
                    _lastSavedDraftJson = serviceDraftResponse.DraftJson;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
            }
            finally
            {
                CallApi.Hide();
            }
        }

        /// <summary>
        /// Returns the DocumentController.GetDocuments result for applicationDraftId with the given
        /// document configs, using the same edit-without-save flag as Step2Validation and
        /// LoadDraft.
        /// </summary>
        private async Task<IEnumerable<DocumentUIModel>> LoadDraftAttachments(string applicationId, IEnumerable<DocumentUIModel> documents)
        {
            var data = await DocumentController.GetDocuments(applicationDraftId, documents, isEditWithoutSave: true);
            return data;
        }
    }
    #endregion
}
