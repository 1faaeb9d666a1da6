/*
 * Drives a multi-page student registration form. It loads picker lookups from the server,
 * validates each page's entries, saves each page with POST or PUT, collects file attachments and
 * moves between modal pages that are all built around this same instance. Loading starts in
 * OnViewAppearing, which may run a one-time business-rules check and then starts chains in which
 * each lookup loader calls the next one while that list is still empty. The Continue and Save
 * commands pass a step string to a StepNValidation method, which checks fields only when
 * CheckValidation is on and then hands off to SubmitMethodStepN. For the first three steps it then
 * fetches the next page's saved record and lookups, and each IsAvailableStudentX string records
 * one page's server state to pick POST or PUT.
 */
using System;
using System.IO;
using System.Linq;
using Plugin.Media.Abstractions;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Media;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using JaldeZo.WebRequests;
using JaldeZo.Model.JsonModels;
using System.Collections.Generic;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Model.UiModels;

//HomeTrack

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// View model shared by the numbered registration pages: each page is constructed with this
    /// instance, so selections, typed values and attachments stay in place while the user moves
    /// between pages. Change notification, HandleWebRequest, ChangeBusyStatus, ShowDialog, Title
    /// and Navigation come from newBaseViewModel.
    /// </summary>
    public class RegistrationStudentsHomeTrackVM : newBaseViewModel
    {
        #region ViewModes

        /// <summary>
        /// The constructor sets this true in every mode except plain viewing of an existing
        /// request.
        /// </summary>
        private bool _HideUpload = false;
        /// <summary>
        /// Per-page record markers. Each is null until the matching GetStudentXData call succeeds.
        /// It then holds "0" when the server has no record (null details or id "0"), or the record
        /// id otherwise, and "1" after a successful save. SubmitMethodStepN sends POST only for
        /// "0"; null or any other value sends PUT.
        /// </summary>
        private string _IsAvailableStudentGeneral = null;
        private string _IsAvailableStudentHealth = null;
        private string _IsAvailableStudentEmployee = null;
        private string _IsAvailableStudentAddress = null;

        #endregion

        #region Properties

        #region ViewModes

        /// <summary>
        /// Request services; the constructor uses the shared Instance objects when none are passed,
        /// so other implementations can be supplied through the optional parameters.
        /// </summary>
        private ILookupsWebRequests _lookupsWebRequests;
        private IHomeTrackWebRequests _homeTrackWebRequests;
        /// <summary>
        /// Mode flags, set by the constructor from the chosen mode and read by the loading,
        /// validation and saving methods below.
        /// </summary>
        private bool _IsViewMode = false;
        private bool _CheckValidation = false;
        private bool _CheckBusinessRules = false;
        private bool _iseditmode = false;
        private bool _HideSubmit = false;
        private bool _HideReviwe = false;
        private bool _ShowSaveButton = false;
        private bool _ShowUploade = false;
        private string _RequiredDoc1 = null;
        private string _RequiredDoc2 = null;
        private string _RequiredDoc3 = null;
        private string _RequiredDoc4 = null;
        private string _RequiredDoc5 = null;
        private string _RequiredDoc6 = null;
        private string _RequiredDoc7 = null;
        private string _RequiredDoc8 = null;
        /// <summary>
        /// When true, OnViewAppearing loads only the document type list and skips both the
        /// general-info request and the rules check.
        /// </summary>
        private bool _isUploademode = false;
        /// <summary>
        /// Saved application from GetHomeTrackViewData. The lookup loaders match their lists
        /// against its ids, and SubmitMethodStep5 uses its studentDocuments to skip attachments the
        /// server already holds. It starts as an empty model and becomes null if a successful
        /// response carries no details.
        /// </summary>
        public JaldeZo.Model.JsonModels.DetailsHomeTrack ViewData { get => _viewData; set { _viewData = value; NotifyPropertyChanged("ViewData"); } }
        public bool HideUpload { get => _HideUpload; set { _HideUpload = value; NotifyPropertyChanged("HideUpload"); } }
        public string IsAvailableStudentGeneral { get => _IsAvailableStudentGeneral; set { _IsAvailableStudentGeneral = value; NotifyPropertyChanged("IsAvailableStudentGeneral"); } }
        public string IsAvailableStudentHealth { get => _IsAvailableStudentHealth; set { _IsAvailableStudentHealth = value; NotifyPropertyChanged("IsAvailableStudentHealth"); } }
        public string IsAvailableStudentEmployee { get => _IsAvailableStudentEmployee; set { _IsAvailableStudentEmployee = value; NotifyPropertyChanged("IsAvailableStudentEmployee"); } }
        public string IsAvailableStudentAddress { get => _IsAvailableStudentAddress; set { _IsAvailableStudentAddress = value; NotifyPropertyChanged("IsAvailableStudentAddress"); } }
        /// <summary>
        /// Backing model for the text fields. GetHomeTrackViewData replaces it with an empty
        /// instance before its request and with the mapped profile afterwards. The
        /// CreateStudentXJsonModel methods read it, and the health and employee builders also clear
        /// fields in it.
        /// </summary>
        public RegistrationStudentsHomeTrackUiModel RegistrationStudentsHomeTrackUi { get => _RegistrationStudentsHomeTrackUi; set { _RegistrationStudentsHomeTrackUi = value; NotifyPropertyChanged("RegistrationStudentsHomeTrackUi"); } }
        /// <summary>
        /// Besides choosing the view behavior, this flag makes the step one Select setters drop
        /// null assignments while it is on.
        /// </summary>
        public bool IsViewMode { get => _IsViewMode; set { _IsViewMode = value; NotifyPropertyChanged("IsViewMode"); } }
        /// <summary>
        /// When false, every StepNValidation method skips its checks, and every SubmitMethodStepN
        /// pushes the next page without sending anything.
        /// </summary>
        public bool CheckValidation { get => _CheckValidation; set { _CheckValidation = value; NotifyPropertyChanged("CheckValidation"); } }
        /// <summary>
        /// Read once per appearance by OnViewAppearing to choose between GetCheckBusinessRulesData
        /// and GetStudentGeneralData.
        /// </summary>
        public bool CheckBusinessRules { get => _CheckBusinessRules; set { _CheckBusinessRules = value; NotifyPropertyChanged("CheckBusinessRules"); } }
        public bool Iseditmode { get => _iseditmode; set { _iseditmode = value; NotifyPropertyChanged("Iseditmode"); } }
        public bool HideSubmit { get => _HideSubmit; set { _HideSubmit = value; NotifyPropertyChanged("HideSubmit"); } }
        public bool HideReviwe { get => _HideReviwe; set { _HideReviwe = value; NotifyPropertyChanged("HideReviwe"); } }
        public bool ShowSaveButton { get => _ShowSaveButton; set { _ShowSaveButton = value; NotifyPropertyChanged("ShowSaveButton"); } }
        public bool ShowUploade { get => _ShowUploade; set { _ShowUploade = value; NotifyPropertyChanged("ShowUploade"); } }
        public string RequiredDoc1 { get => _RequiredDoc1; set { _RequiredDoc1 = value; NotifyPropertyChanged("RequiredDoc1"); } }
        public string RequiredDoc2 { get => _RequiredDoc2; set { _RequiredDoc2 = value; NotifyPropertyChanged("RequiredDoc2"); } }
        public string RequiredDoc3 { get => _RequiredDoc3; set { _RequiredDoc3 = value; NotifyPropertyChanged("RequiredDoc3"); } }
        public string RequiredDoc4 { get => _RequiredDoc4; set { _RequiredDoc4 = value; NotifyPropertyChanged("RequiredDoc4"); } }
        public string RequiredDoc5 { get => _RequiredDoc5; set { _RequiredDoc5 = value; NotifyPropertyChanged("RequiredDoc5"); } }
        public string RequiredDoc6 { get => _RequiredDoc6; set { _RequiredDoc6 = value; NotifyPropertyChanged("RequiredDoc6"); } }
        public string RequiredDoc7 { get => _RequiredDoc7; set { _RequiredDoc7 = value; NotifyPropertyChanged("RequiredDoc7"); } }
        public string RequiredDoc8 { get => _RequiredDoc8; set { _RequiredDoc8 = value; NotifyPropertyChanged("RequiredDoc8"); } }
        #endregion
        /// <summary>
        /// Commands wired in SetupCommands. ContinueCommand, SaveCommand and BackButton take a
        /// step-name string as their parameter; DeleteFile and DwonloadFile take an attachment file
        /// name.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand UploadCommand { get; set; }
        public ICommand ReviewMyApplicationCommand { get; set; }
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand UploadFile { get; set; }
        public ICommand DeleteFile { get; private set; }
        public ICommand DwonloadFile { get; private set; }
        private JaldeZo.Model.JsonModels.DetailsHomeTrack _viewData = new JaldeZo.Model.JsonModels.DetailsHomeTrack();
        private JaldeZo.Model.UiModels.RegistrationStudentsHomeTrackUiModel _RegistrationStudentsHomeTrackUi = new JaldeZo.Model.UiModels.RegistrationStudentsHomeTrackUiModel();

        /// <summary>
        /// Guards the business-rules request so it succeeds at most once per instance; it is
        /// cleared only after a successful response.
        /// </summary>
        private bool _fristtime = true;
        public bool Fristtime
        {
            get => _fristtime;
            set
            {
                _fristtime = value;
                NotifyPropertyChanged("Fristtime");
            }
        }
        /// <summary>
        /// Starts true and turns false only when the business-rules request succeeds; a failed
        /// check sets it true again just before the page is closed.
        /// </summary>
        private bool _serviceError = true;
        public bool ServiceError
        {
            get => _serviceError;
            set
            {
                _serviceError = value;
                NotifyPropertyChanged("ServiceError");
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Requestid is only tested for null; its value is not used further here. Four modes
        /// follow. An existing request without edit mode is read-only, with no checks and no
        /// saving. An existing request in edit mode shows saved data but validates and saves.
        /// Upload mode with no request shows the upload controls. Anything else is a new
        /// application, which also runs the business-rules check. SetupCommands runs before any
        /// flag is assigned.
        /// </summary>
        public RegistrationStudentsHomeTrackVM(string title, ILookupsWebRequests lookupsWebRequests = null, IHomeTrackWebRequests homeTrackWebRequests = null, string Requestid = null, bool iseditmode = false, bool isUploademode = false)
        {
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            _homeTrackWebRequests = homeTrackWebRequests ?? HomeTrackWebRequests.Instance;
            Title = title;
            _isUploademode = isUploademode;
            Iseditmode = iseditmode;
            SetupCommands();
            // Read-only view: IsViewMode makes the loaders preselect saved values, while
            // CheckValidation false makes each Continue skip validation and saving and just push
            // the next page.
            if (Requestid != null && iseditmode == false)
            {
                IsViewMode = true;
                HideSubmit = false;
                ShowSaveButton = false;
                ShowUploade = false;
                HideReviwe = true;
                CheckValidation = false;
                HideUpload = false;
                CheckBusinessRules = false;
            }
            else if (Requestid != null)
            {
                // Reached only with edit mode on, because the branch above took every false case;
                // saved values are still preselected, but validation and saving are enabled.
                if (iseditmode == true)
                {
                    IsViewMode = true;
                    HideSubmit = true;
                    ShowSaveButton = true;
                    ShowUploade = false;
                    HideReviwe = true;
                    CheckValidation = true;
                    HideUpload = true;
                    CheckBusinessRules = false;
                }
            }
            else if (isUploademode == true)
            {
                // Reached only when Requestid is null; IsViewMode stays false, so the loaders keep
                // their own selections instead of matching saved values.
                IsViewMode = false;
                HideSubmit = true;
                ShowSaveButton = false;
                ShowUploade = true;
                HideReviwe = false;
                CheckValidation = true;
                HideUpload = true;
                CheckBusinessRules = false;
            }
            else
            {
                // New application: the only mode that sets CheckBusinessRules, so OnViewAppearing
                // checks the rules before loading the general data.
                IsViewMode = false;
                HideSubmit = true;
                ShowSaveButton = true;
                ShowUploade = false;
                HideReviwe = true;
                CheckValidation = true;
                HideUpload = true;
                CheckBusinessRules = true;
            }


        }
        #endregion

        #region Step1
        /// <summary>
        /// Filled by LoadGrade; the whole collection is replaced rather than added to, so the bound
        /// picker gets a single change notification.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _GradeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> GradeList { get => _GradeList; set { _GradeList = value; NotifyPropertyChanged("GradeList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _SelectGrade = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// While IsViewMode is on, a null assignment is dropped, so a saved selection survives both
        /// a null from the view and a FirstOrDefault that found no match. In the other modes null
        /// is stored, and Step1Validation's id check then reports the field as missing.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectGrade
        {
            get => _SelectGrade;
            set
            {
                if (IsViewMode && value == null)
                    return;

                _SelectGrade = value;
                NotifyPropertyChanged(nameof(SelectGrade));
            }
        }

        /// <summary>
        /// Filled by LoadCountryOfBirth from the same countries request that fills NationalityList,
        /// but held as a separate collection with its own selection.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _CountryOfBirthList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> CountryOfBirthList { get => _CountryOfBirthList; set { _CountryOfBirthList = value; NotifyPropertyChanged("CountryOfBirthList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _SelectCountryOfBirth = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// Same null rule as SelectGrade: null is ignored only in view mode.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectCountryOfBirth
        {
            get => _SelectCountryOfBirth;
            set
            {
                if (IsViewMode && value == null)
                    return;

                _SelectCountryOfBirth = value;
                NotifyPropertyChanged(nameof(SelectCountryOfBirth));
            }
        }

        private JaldeZo.Model.UiModels.LookupsUiModel _selectedGender = new LookupsUiModel();
        /// <summary>
        /// Same null rule as SelectGrade; Step1Validation also tests this selection for null
        /// directly.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get => _selectedGender;
            set
            {
                if (IsViewMode && value == null)
                    return;

                _selectedGender = value;
                NotifyPropertyChanged(nameof(SelectedGender));
            }
        }

        /// <summary>
        /// Filled by LoadGender, the first link of the step one lookup chain.
        /// </summary>
        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get => genderList;
            set
            {
                genderList = value;
                NotifyPropertyChanged(nameof(GenderList));
            }
        }

        JaldeZo.Model.UiModels.LookupsUiModel selectNationality = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// Same null rule as SelectGrade.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectNationality
        {
            get => selectNationality;
            set
            {
                if (IsViewMode && value == null)
                    return;

                selectNationality = value;
                NotifyPropertyChanged("SelectNationality");
            }
        }
        /// <summary>
        /// Filled by LoadNationality; LoadGender starts that request only while this list is still
        /// empty.
        /// </summary>
        ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get => nationalityList;
            set
            {
                nationalityList = value;
                NotifyPropertyChanged("NationalityList");
            }
        }

        #region GetDataMethod
        /// <summary>
        /// First link of the step one lookup chain: gender, then nationality, grade and country of
        /// birth. Each loader starts the next only while that list is empty, so a repeat pass
        /// reuses loaded lists. After filling the list it picks the entry whose id matches the
        /// saved gender id; with no ViewData or no match, the ?? fallback keeps the current
        /// selection. Because these are async void, the chain keeps running after the caller
        /// returns. An unsuccessful response stops it silently, and an exception shows the server
        /// error dialog.
        /// </summary>
        async void LoadGender()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackgender());
                if (response.didSucceed)
                {
                    GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    // The saved id is turned into text with ToString before comparison; if any
                    // part of the saved path is missing, the comparison is against null.
                    SelectedGender = GenderList.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.studentGender?.id.ToString()) ?? SelectedGender;
                    // If nationalities are already loaded, the chain also ends here, because the
                    // later links are reached only through this call.
                    if (NationalityList.Count == 0)
                        LoadNationality();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Second link: it fills the nationality list, selects the saved nationality and starts
        /// LoadGrade if grades are not loaded yet.
        /// </summary>
        async void LoadNationality()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackcountries());
                if (response.didSucceed)
                {
                    NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    SelectNationality = NationalityList.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.studentNationality?.id.ToString()) ?? SelectNationality;
                    if (GradeList.Count == 0)
                        LoadGrade();
                }

            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }


        /// <summary>
        /// Last link of the step one chain; it sends the same countries request as LoadNationality
        /// and selects the saved country of birth.
        /// </summary>
        async void LoadCountryOfBirth()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackcountries());
                if (response.didSucceed)
                {
                    CountryOfBirthList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    SelectCountryOfBirth = CountryOfBirthList.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.countryOfBirth?.id.ToString()) ?? SelectCountryOfBirth;
                }

            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Third link: after selecting the saved grade it starts LoadCountryOfBirth when that list
        /// is empty.
        /// </summary>
        async void LoadGrade()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackgrades());
                if (response.didSucceed)
                {
                    GradeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    SelectGrade = GradeList.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.studyGrade?.id.ToString()) ?? SelectGrade;
                    if (CountryOfBirthList.Count == 0)
                        LoadCountryOfBirth();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion
        /// <summary>
        /// Checks page one in a fixed order and stops at the first failure with an alert naming
        /// that field, so the user fixes one field per press. With CheckValidation off, every check
        /// is skipped. IsSave is passed on: true saves a draft and stays on the page, false saves
        /// and opens page two. GetStudentAddressData runs after SubmitMethodStep1 returns, whether
        /// or not the save succeeded.
        /// </summary>
        async void Step1Validation(bool IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.NameArabic))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.NameArabic, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    // A null selection fails here, as does any selection whose id is null.
                    if (SelectGrade?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Grade, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.PlaceOfBirth))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.CityofBirth, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (SelectCountryOfBirth?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.CountryOfBirth, Resources.ApplicationResource.OK, null);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.DateOfBirth))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.DateofBirth, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    // Rejects a birth date equal to today's date at midnight in MM/dd/yyyy
                    // HH:mm:ss form. The comparison is an exact string match, so a value stored in
                    // any other format never triggers it.
                    if (RegistrationStudentsHomeTrackUi.DateOfBirth == DateTime.Now.Date.ToString("MM/dd/yyyy HH:mm:ss").ToString())
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Valid_DateOfbirth, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (SelectedGender?.id == null || SelectedGender == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Gender, Resources.ApplicationResource.OK, null);
                        return;
                    }

                    if (SelectNationality?.id == null || SelectNationality == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Nationality, Resources.ApplicationResource.OK, null);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.Emirates))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.StudentEmirateID, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    // The Emirates ID must be longer than 17 characters: a 17-character value is
                    // rejected, and an 18-character value passes this check.
                    if (RegistrationStudentsHomeTrackUi.Emirates.Length <= 17)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.InvalidStudentEmirateId, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.PassportNo))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.StudentPassportNo, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.PassportDateOfIssue))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.PassportDateOfIssue, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.DateOfBirth))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.StudentPassportDateOfExpiry, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.PassportDateofExpiry))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.StudentPassportDateOfExpiry, Resources.ApplicationResource.OK, null);
                        return;
                    }
                }
                // Reached only when every enabled check passed; awaiting the save keeps the
                // address fetch from starting until the save has finished.
                await SubmitMethodStep1(IsSave);
                GetStudentAddressData();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        #endregion

        #region Step2

        /// <summary>
        /// Filled by LoadEmirate, the last link of the step two chain.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _EmirateList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> EmirateList { get => _EmirateList; set { _EmirateList = value; NotifyPropertyChanged("EmirateList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _SelectedEmirate = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// Unlike step one, null is dropped in every mode, so once an emirate is chosen, neither a
        /// null from the picker nor a failed view-mode match clears it.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectedEmirate
        {
            get => _SelectedEmirate;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectedEmirate = value;
                NotifyPropertyChanged(nameof(SelectedEmirate));
            }
        }

        /// <summary>
        /// Filled by LoadMobilecode; the selected entry's Name is prefixed to the mobile number
        /// during validation.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _mobileCodeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> MobileCodeList { get => _mobileCodeList; set { _mobileCodeList = value; NotifyPropertyChanged("MobileCodeList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _selectmobilecode = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// Null is ignored in every mode, as with SelectedEmirate.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectMobileCode
        {
            get => _selectmobilecode;
            set
            {
                if (value == null)
                {
                    return;
                }
                _selectmobilecode = value;
                NotifyPropertyChanged(nameof(SelectMobileCode));
            }
        }

        /// <summary>
        /// Filled by LoadResidencePhoneCodeList, the middle link of the step two chain.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _ResidencePhoneCodeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> ResidencePhoneCodeList { get => _ResidencePhoneCodeList; set { _ResidencePhoneCodeList = value; NotifyPropertyChanged("ResidencePhoneCodeList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _SelectResidencePhoneCode = new JaldeZo.Model.UiModels.LookupsUiModel();
        public JaldeZo.Model.UiModels.LookupsUiModel SelectResidencePhoneCode
        {
            get => _SelectResidencePhoneCode;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectResidencePhoneCode = value;
                NotifyPropertyChanged(nameof(SelectResidencePhoneCode));
            }
        }

        #region GetDataMethod
        /// <summary>
        /// Starts the step two chain: mobile codes, then residence phone codes, then emirates, each
        /// loaded only while still empty. These loaders return Task and each awaits the next, so
        /// GetStudentAddressData's busy indicator stays up until the whole chain ends.
        /// </summary>
        async Task LoadMobilecode()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackmobilecodes());
                if (response.didSucceed)
                {
                    MobileCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    // Awaited, unlike the step one chain, so LoadMobilecode completes only after
                    // the later links have finished.
                    if (ResidencePhoneCodeList.Count == 0)
                        await LoadResidencePhoneCodeList();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Last link. In view mode it selects the saved emirate and both phone codes here, after
        /// the two code lists above have loaded. If EmirateList is already filled, this method is
        /// not reached. Null results from FirstOrDefault are dropped by the setters, so earlier
        /// selections stay.
        /// </summary>
        async Task LoadEmirate()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackemirates());
                if (response.didSucceed)
                {
                    EmirateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                }

                if (IsViewMode)
                {
                    SelectedEmirate = EmirateList?.FirstOrDefault(x => x.id == ViewData?.studentAddress?.residenceEmirate?.id.ToString());
                    // The phone codes are compared with the saved values directly, without
                    // ToString, unlike the emirate id.
                    SelectResidencePhoneCode = ResidencePhoneCodeList?.FirstOrDefault(x => x.id == ViewData?.studentAddress?.residencePhoneCode);
                    SelectMobileCode = MobileCodeList?.FirstOrDefault(x => x.id == ViewData?.studentAddress?.mobileCode);
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        async Task LoadResidencePhoneCodeList()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackphonecodes());
                if (response.didSucceed)
                {
                    ResidencePhoneCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    if (EmirateList.Count == 0)
                        await LoadEmirate();
                }

            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion
        /// <summary>
        /// Checks page two in order; the first failure wins. The mobile and residence numbers must
        /// be exactly 7 characters: 7 passes, while 6 or 8 fail. The mobile number is also
        /// validated as one string with the selected code's Name in front. After the save,
        /// GetStudentHealthData loads page three's record and lookups.
        /// </summary>
        async void Step2Validation(bool IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    if (SelectedEmirate?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Emirate, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (SelectMobileCode?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.MobileNumberCode, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.MobileNo))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.MobileNumber, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (RegistrationStudentsHomeTrackUi.MobileNo.Length != 7)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.validation_Mobile, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    // The code's display Name, not its id, is prefixed here; the check above has
                    // already ensured a selection with an id.
                    if (!Helpers.ValidationUtils.isValidMobile(SelectMobileCode?.Name + RegistrationStudentsHomeTrackUi.MobileNo))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Validation_ValidmobileNumber, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (SelectResidencePhoneCode?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.ResidencePhoneCode, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.ResidencePhone))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.ResidencePhone, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (RegistrationStudentsHomeTrackUi.ResidencePhone.Length != 7)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Validation_ResidencePhone, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.Email))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Email, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    // Presence is checked first, so isServiceValidEmail only receives non-blank
                    // input.
                    if (!Helpers.ValidationUtils.isServiceValidEmail(RegistrationStudentsHomeTrackUi.Email))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Validation_correctEmail, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.ResidenceArea))
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.AreaOfResidence, Resources.ApplicationResource.OK, null);
                        return;
                    }
                }
                await SubmitMethodStep2(IsSave);
                GetStudentHealthData();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion

        #region Step3
        /// <summary>
        /// Page three answer; _HaveDisability mirrors whether the selected id is "1".
        /// </summary>
        private JaldeZo.Model.UiModels.LookupsUiModel _SelectHaveAnyDisability = new JaldeZo.Model.UiModels.LookupsUiModel();
        private bool _HaveDisability = false;
        /// <summary>
        /// Stores the pick and recomputes HaveDisability: id "1" gives true and any other non-null
        /// id gives false. A selection with a null id leaves HaveDisability unchanged. Null
        /// assignments are ignored entirely.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectHaveAnyDisability
        {
            get => _SelectHaveAnyDisability;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectHaveAnyDisability = value;
                NotifyPropertyChanged(nameof(SelectHaveAnyDisability));
                if (SelectHaveAnyDisability?.id != null)
                {
                    if (SelectHaveAnyDisability?.id == "1")
                    {
                        HaveDisability = true;
                    }
                    else
                    {
                        HaveDisability = false;
                    }
                }
            }
        }

        public bool HaveDisability { get => _HaveDisability; set { _HaveDisability = value; NotifyPropertyChanged("HaveDisability"); } }
        /// <summary>
        /// Filled by LoadHaveAnyDisabilityList; the answer with id "1" is the one that unlocks the
        /// category and description.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _HaveAnyDisabilityList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> HaveAnyDisabilityList { get => _HaveAnyDisabilityList; set { _HaveAnyDisabilityList = value; NotifyPropertyChanged("HaveAnyDisabilityList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _SelectDisabilitySubCategory = new JaldeZo.Model.UiModels.LookupsUiModel();
        public JaldeZo.Model.UiModels.LookupsUiModel SelectDisabilitySubCategory
        {
            get => _SelectDisabilitySubCategory;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectDisabilitySubCategory = value;
                NotifyPropertyChanged(nameof(SelectDisabilitySubCategory));
            }
        }

        /// <summary>
        /// Filled by LoadDisabilitySubCategoryList; a choice from it is required only when the
        /// answer id is "1".
        /// </summary>
        private ObservableCollection<LookupsUiModel> _DisabilitySubCategoryList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> DisabilitySubCategoryList { get => _DisabilitySubCategoryList; set { _DisabilitySubCategoryList = value; NotifyPropertyChanged("DisabilitySubCategoryList"); } }

        #region GetDataMethod
        /// <summary>
        /// Loads the answer list and then, if still empty, the disability categories. These are
        /// async void, so GetStudentHealthData clears its busy indicator before these requests
        /// finish.
        /// </summary>
        async void LoadHaveAnyDisabilityList()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackdisability());
                if (response.didSucceed)
                {
                    HaveAnyDisabilityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    // ?.Count == 0 is false for a null collection, so a null list would also stop
                    // the chain here.
                    if (DisabilitySubCategoryList?.Count == 0)
                        LoadDisabilitySubCategoryList();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// In view mode it selects the saved answer and category only after the categories arrive;
        /// setting the answer also updates HaveDisability through its setter.
        /// </summary>
        async void LoadDisabilitySubCategoryList()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackdisabilitycategory());
                if (response.didSucceed)
                {
                    DisabilitySubCategoryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                }

                if (IsViewMode)
                {
                    SelectHaveAnyDisability = HaveAnyDisabilityList?.FirstOrDefault(x => x.id == ViewData?.studentHealth?.disability?.id.ToString());
                    SelectDisabilitySubCategory = DisabilitySubCategoryList?.FirstOrDefault(x => x.id == ViewData?.studentHealth?.disabilityCategory?.id.ToString());
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion
        /// <summary>
        /// Answer id "1" makes the category and description required; any other answer needs
        /// nothing more, and CreateStudentHealthJsonModel blanks those two fields before saving.
        /// After the save, GetStudentEmployeeData prepares page four.
        /// </summary>
        async void Step3Validation(bool IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    if (SelectHaveAnyDisability?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.HaveAnyDisability, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (SelectHaveAnyDisability?.id == "1")
                    {
                        if (SelectDisabilitySubCategory?.id == null)
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.DisabilitySubCategory, Resources.ApplicationResource.OK, null);
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.DisabilityDescription))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.DescribeSpecificDisability, Resources.ApplicationResource.OK, null);
                            return;
                        }
                    }
                }

                await SubmitMethodStep3(IsSave);
                GetStudentEmployeeData();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion

        #region Step4
        private JaldeZo.Model.UiModels.LookupsUiModel _SelectAreYouAnEmployee = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// Works like the disability answer: id "1" shows the employer fields through
        /// ShowEmployeeData, any other non-null id hides them, and null is ignored.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectAreYouAnEmployee
        {
            get => _SelectAreYouAnEmployee;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectAreYouAnEmployee = value;
                NotifyPropertyChanged(nameof(SelectAreYouAnEmployee));

                if (SelectAreYouAnEmployee?.id != null)
                {
                    if (SelectAreYouAnEmployee?.id == "1")
                    {
                        ShowEmployeeData = true;
                    }
                    else
                    {
                        ShowEmployeeData = false;
                    }
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _AreYouAnEmployeeList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> AreYouAnEmployeeList { get => _AreYouAnEmployeeList; set { _AreYouAnEmployeeList = value; NotifyPropertyChanged("AreYouAnEmployeeList"); } }

        /// <summary>
        /// Changed only by the SelectAreYouAnEmployee setter.
        /// </summary>
        private bool _ShowEmployeeData = false;
        public bool ShowEmployeeData { get => _ShowEmployeeData; set { _ShowEmployeeData = value; NotifyPropertyChanged("ShowEmployeeData"); } }

        /// <summary>
        /// Document type choices for uploads; CreateStudentDocumentJsonModel also uses this list to
        /// turn a stored type name back into its id.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _RequiredDocumentList = new ObservableCollection<LookupsUiModel>();
        public ObservableCollection<LookupsUiModel> RequiredDocumentList { get => _RequiredDocumentList; set { _RequiredDocumentList = value; NotifyPropertyChanged("RequiredDocumentList"); } }

        private JaldeZo.Model.UiModels.LookupsUiModel _SelectedRequiredDocument = new JaldeZo.Model.UiModels.LookupsUiModel();
        /// <summary>
        /// Reset to a fresh model after each successful upload, so every file needs its own type
        /// pick.
        /// </summary>
        public JaldeZo.Model.UiModels.LookupsUiModel SelectedRequiredDocument
        {
            get => _SelectedRequiredDocument;
            set
            {
                if (value == null)
                {
                    return;
                }
                _SelectedRequiredDocument = value;
                NotifyPropertyChanged(nameof(SelectedRequiredDocument));
            }
        }

        #region GetDataMethod
        /// <summary>
        /// Loads the employee answer list and then the document types if still empty. In upload
        /// mode, OnViewAppearing calls LoadRequiredDocumentList directly instead.
        /// </summary>
        async void LoadAreYouAnEmployeeList()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackisEmployee());
                if (response.didSucceed)
                {
                    AreYouAnEmployeeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                    if (RequiredDocumentList?.Count == 0)
                        LoadRequiredDocumentList();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        async void LoadRequiredDocumentList()
        {
            try
            {
                var response = await HandleWebRequest(_lookupsWebRequests.GetHomeTrackdocumenttypes());
                if (response.didSucceed)
                {
                    RequiredDocumentList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(response.responses.items));
                }

                // The saved answer is selected only after the document types arrive; through the
                // setter, ShowEmployeeData follows it.
                if (IsViewMode)//View Saved Data
                {
                    SelectAreYouAnEmployee = AreYouAnEmployeeList?.FirstOrDefault(x => x.id == ViewData?.studentEmployee?.isEmployee?.id.ToString());
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion
        /// <summary>
        /// Answer id "1" requires an employer name, a phone number and a valid email. Unlike steps
        /// one to three, the save is started without being awaited and nothing further is loaded
        /// afterwards. SubmitMethodStep4 then pushes page five or shows the draft alert by itself.
        /// </summary>
        async void Step4Validation(bool IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    if (SelectAreYouAnEmployee?.id == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.AreYouAnEmployee, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    if (SelectAreYouAnEmployee?.id == "1")
                    {
                        if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.Employer))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Employer, Resources.ApplicationResource.OK, null);
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.EmployerPhone))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Phone, Resources.ApplicationResource.OK, null);
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(RegistrationStudentsHomeTrackUi.EmployerEmail))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.Email, Resources.ApplicationResource.OK, null);
                            return;
                        }
                        if (!Helpers.ValidationUtils.isServiceValidEmail(RegistrationStudentsHomeTrackUi.EmployerEmail))
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Validation_correctEmail, Resources.ApplicationResource.OK, null);
                            return;
                        }
                    }
                }
                SubmitMethodStep4(IsSave);
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Binds each command to its handler and is called from the constructor before the mode
        /// flags are set. ContinueCommand and SaveCommand accept the same step strings and differ
        /// only in the IsSave value they pass on.
        /// </summary>
        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            SubmitCommand = new Command(SubmitMethod);
            UploadCommand = new Command(UploadMethod);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
            SaveCommand = new Command(SaveServiceMethod);
            UploadFile = new Command(UploadFileMethod);
            DeleteFile = new Command(DeleteFromList);
            DwonloadFile = new Command(DwonloadFileFromList);
            ReviewMyApplicationCommand = new Command(ReviewMyApplication);
        }

        #region Request

        /// <summary>
        /// Fetches the saved application for view and edit modes. The UI model is reset first, so
        /// old text is gone while the request runs. On success it stores ViewData, preselects the
        /// step one pickers from whatever lists are already loaded and maps the text fields. The
        /// lookup loaders also match against ViewData when they finish, so whichever of the two
        /// completes last sets the pickers. A failed request leaves the empty UI model.
        /// </summary>
        async Task GetHomeTrackViewData()
        {
            try
            {
                RegistrationStudentsHomeTrackUi = new RegistrationStudentsHomeTrackUiModel();

                var response = await HandleWebRequest(_homeTrackWebRequests.GetHomeTrackProfile());
                if (response.didSucceed)
                {
                    ViewData = response.responses?.details;

                    // This method runs only with IsViewMode on, so a null from a list that has not
                    // loaded yet is dropped by the setters and the current selection stays.
                    SelectCountryOfBirth = CountryOfBirthList?.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.countryOfBirth?.id.ToString());//for view
                    SelectGrade = GradeList?.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.studyGrade?.id.ToString());//view only
                    SelectedGender = GenderList?.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.studentGender?.id.ToString());
                    SelectNationality = NationalityList?.FirstOrDefault(x => x.id == ViewData?.studentGeneral?.studentNationality?.id.ToString());

                    RegistrationStudentsHomeTrackUi = Model.UiModels.RegistrationStudentsHomeTrackUiModel.GetUiFromJsonModel(ViewData);

                    // Rebuilds both attachment collections from the server documents with matching
                    // entries, naming each document type in Arabic or English by the saved
                    // language. Errors in this block are swallowed, so the form data mapped above
                    // still shows.
                    try//Attachments
                    {
                        if (ViewData?.studentDocuments != null)
                        {
                            Attachments = new ObservableCollection<AttachmentJsonModel>();
                            UploadedAttachments = new ObservableCollection<AttachmentJsonModel>();
                            foreach (var item in ViewData?.studentDocuments)
                            {
                                Attachments.Add(new AttachmentJsonModel { fileContent = item?.file, fileName = item?.userDocumentName, requiredDocuments = Helpers.Settings.SavedLanguage == "ar" ? item?.documentType?.arabicName : item?.documentType?.englishName });
                                UploadedAttachments.Add(new AttachmentJsonModel { fileContent = item?.file, fileName = item?.userDocumentName, requiredDocuments = Helpers.Settings.SavedLanguage == "ar" ? item?.documentType?.arabicName : item?.documentType?.englishName });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Sends the business-rules request only on the first call. Success clears Fristtime and
        /// continues to the general data; failure closes the current modal page and skips loading.
        /// Later calls go straight to GetStudentGeneralData.
        /// </summary>
        async Task GetCheckBusinessRulesData()
        {
            try
            {
                if (Fristtime)
                {
                    var response = await HandleWebRequest(_homeTrackWebRequests.GetCheckBusinessRules());
                    if (response.didSucceed)
                    {
                        ServiceError = false;
                    }
                    else
                    {
                        ServiceError = true;
                        // Closes the page that started the check and returns before Fristtime is
                        // cleared or any data is loaded.
                        await Navigation.PopModalAsync();
                        return;
                    }
                    Fristtime = false;
                }
                GetStudentGeneralData();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }

        }

        /// <summary>
        /// Turns on the busy indicator and starts loading for the mode. Upload mode needs only
        /// document types; otherwise it runs either the rules check or the general record request.
        /// In view and edit modes it then loads the saved application, unless ViewData already
        /// holds general data with an application number other than "0", so a reappearance does not
        /// fetch it again. The async void loaders started here may still be running when the busy
        /// indicator is turned off.
        /// </summary>
        public override async void OnViewAppearing()
        {
            try
            {
                base.OnViewAppearing();
                ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                if (_isUploademode)
                {
                    LoadRequiredDocumentList();
                }
                else
                {
                    if (CheckBusinessRules)
                    {
                        await GetCheckBusinessRulesData();
                    }
                    else
                    {
                        GetStudentGeneralData();
                    }
                }
                if (IsViewMode)
                {
                    if (ViewData?.studentGeneral?.applicationNo == "0" || ViewData?.studentGeneral == null)
                    {
                        await GetHomeTrackViewData();
                    }
                }
                ChangeBusyStatus(false);
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Opens the review page bound to this same instance, so it shows the current in-memory
        /// values.
        /// </summary>
        async void ReviewMyApplication()
        {
            await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack6(this));
        }

        #endregion

        /// <summary>
        /// Save-draft entry point: it maps the step string to the same validation as Continue but
        /// passes IsSave true, so a successful save shows the draft alert and stays on the page.
        /// Unknown strings do nothing; a null parameter throws in Equals and ends in the server
        /// error dialog.
        /// </summary>
        void SaveServiceMethod(object step)
        {
            try
            {
                var parameter = step as string;
                if (parameter.Equals("GoToStepTwo"))
                {
                    Step1Validation(true);
                }
                else if (parameter.Equals("GoToStepThree"))
                {
                    Step2Validation(true);
                }
                else if (parameter.Equals("GoToStepFour"))
                {
                    Step3Validation(true);
                }
                else if (parameter.Equals("GoToStepFive"))
                {
                    Step4Validation(true);
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #region UploadDoc
        /// <summary>
        /// Attachments holds files not yet sent, and SubmitMethodStep5 removes each one after
        /// uploading it. UploadedAttachments gets its own entry for every added file and is changed
        /// only by GetHomeTrackViewData and DeleteFromList.
        /// </summary>
        ObservableCollection<AttachmentJsonModel> _attachments = new ObservableCollection<AttachmentJsonModel>();
        public ObservableCollection<AttachmentJsonModel> Attachments { get => _attachments; set { _attachments = value; NotifyPropertyChanged("Attachments"); } }
        ObservableCollection<AttachmentJsonModel> _uploadedattachments = new ObservableCollection<AttachmentJsonModel>();
        public ObservableCollection<AttachmentJsonModel> UploadedAttachments { get => _uploadedattachments; set { _uploadedattachments = value; NotifyPropertyChanged("UploadedAttachments"); } }

        /// <summary>
        /// The parameter is a file name. After a Yes confirmation, the first attachment with that
        /// name is removed, and the same object is then passed to UploadedAttachments.Remove.
        /// Non-string parameters are ignored.
        /// </summary>
        async void DeleteFromList(object obj)
        {
            try
            {
                string id = obj as string;
                if (id != null)
                {
                    var resultDialog = await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.DeleteMessageConfirmation, Resources.ApplicationResource.Yes, Resources.ApplicationResource.No);
                    if (resultDialog)
                    {
                        var deletedFile = Attachments?.FirstOrDefault(x => x.fileName == id);
                        Attachments?.Remove(deletedFile);
                        UploadedAttachments?.Remove(deletedFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Finds the attachment by file name and splits it into extension and base name. For
        /// "scan.JPG" the extension is ".JPG", lowered to ".jpg", so the file opens as an image
        /// named "scan". Replace removes every occurrence of the extension text, not only the last
        /// one. A name with no match leaves downloadedFile null and ends in the server error
        /// dialog.
        /// </summary>
        async void DwonloadFileFromList(object obj)
        {
            try
            {
                string id = obj as string;
                if (id != null)
                {
                    var resultDialog = await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.downloadedFile, Resources.ApplicationResource.Yes, Resources.ApplicationResource.No);
                    if (resultDialog)
                    {
                        var downloadedFile = Attachments?.FirstOrDefault(x => x.fileName == id);

                        string ext = Path.GetExtension(downloadedFile.fileName);
                        string fileName = downloadedFile.fileName.Replace(ext, "");

                        // ToLower makes the test case-insensitive: .jpg, .jpeg and .png open as
                        // images, and everything else opens as a file.
                        if (ext.ToLower() == ".jpg" || ext.ToLower() == ".png" || ext.ToLower() == ".jpeg")
                        {
                            ShowFile(Enums.ServiceFileType.image, fileName, ext, downloadedFile.fileContent);
                        }
                        else
                        {
                            ShowFile(Enums.ServiceFileType.file, fileName, ext, downloadedFile.fileContent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Decodes the base64 content and passes the bytes to the platform IViewPDF service, after
        /// a short toast from the IMessage service. Content that is not valid base64 throws in
        /// Convert.FromBase64String and shows the server error dialog.
        /// </summary>
        async void ShowFile(Enums.ServiceFileType type, string fileName, string fileExtension, string fileContent)
        {
            try
            {
                DependencyService.Get<Interfaces.IMessage>().ShortAlert(Resources.ApplicationResource.StartDownload);
                byte[] SurveyFile = Convert.FromBase64String(fileContent);
                DependencyService.Get<Interfaces.IViewPDF>().SaveViewFile(SurveyFile, type, fileName, fileExtension);

                await Task.Delay(3000);//for show alert after downloaded
                await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.downloadedSuccessfully, Resources.ApplicationResource.OK, null);
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Adds one attachment from the camera, the gallery or the file picker. Attachments may
        /// hold at most 100 entries, so 99 still allows one more. A document type must be chosen
        /// first, because its Name is stored with the file and later mapped back to an id. Camera
        /// photos may be up to 1 MiB and gallery photos up to 2 MiB; larger files get the size
        /// alert.
        /// </summary>
        async void UploadFileMethod(object obj)
        {
            try
            {
                if (Attachments.Count < 100)
                {
                    if (SelectedRequiredDocument?.Name == null)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.GmMessage + " " + Resources.ApplicationResource.DocumentType, Resources.ApplicationResource.OK, null);
                        return;
                    }

                    ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                    string[] actionSheetContent = { Resources.ApplicationResource.ScanDocument, Resources.ApplicationResource.Gallery, Resources.ApplicationResource.Files };
                    // DisplayActionSheet takes the cancel text before the destruction text. Here
                    // OK fills the cancel slot and Cancel fills the destruction slot. Choosing OK
                    // matches none of the branches below and only clears the busy state at the
                    // end.
                    string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("", Resources.ApplicationResource.OK, Resources.ApplicationResource.Cancel, actionSheetContent);
                    if (action == null || action == Resources.ApplicationResource.Cancel)
                    {
                        ChangeBusyStatus(false);
                        return;
                    }

                    if (action == Resources.ApplicationResource.ScanDocument)
                    {

                        ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                        // The media plugin is initialized before every camera or gallery call.
                        await CrossMedia.Current.Initialize();

                        var option = new StoreCameraMediaOptions()
                        {
                            PhotoSize = PhotoSize.Small,
                            Name = "PickedImage.jpg",
                            SaveToAlbum = true
                        };
                        // A cancelled capture returns null and ends quietly with the busy state
                        // cleared.
                        var photo = await CrossMedia.Current.TakePhotoAsync(option);

                        if (photo == null)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }

                        var stream = photo.GetStream();
                        // 1 * 1024 * 1024 = 1,048,576 bytes; this bound also keeps the int cast
                        // below within range.
                        if (stream.Length > (1 * 1024 * 1024))
                        {
                            ChangeBusyStatus(false);
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.TooLargeFileSize, Resources.ApplicationResource.OK, null);
                            return;
                        }

                        // The buffer is sized from the stream length and filled by a single
                        // ReadAsync call.
                        var bytes = new byte[stream.Length];
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);

                        var base64 = System.Convert.ToBase64String(bytes);

                        // Both collections raise change events, so they are updated on the main
                        // thread. The selected type is reset in the same block, after its Name has
                        // been read for both entries.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Attachments.Add(new AttachmentJsonModel { fileContent = base64, fileName = Path.GetFileName(photo.Path), requiredDocuments = SelectedRequiredDocument?.Name });
                            UploadedAttachments.Add(new AttachmentJsonModel { fileContent = base64, fileName = Path.GetFileName(photo.Path), requiredDocuments = SelectedRequiredDocument?.Name });
                            SelectedRequiredDocument = new LookupsUiModel();
                        });
                        ChangeBusyStatus(false);
                    }
                    else if (action == Resources.ApplicationResource.Gallery)
                    {
                        // The gallery path catches its own errors and only clears the busy state,
                        // without showing a dialog.
                        try
                        {
                            ChangeBusyStatus(true, Resources.ApplicationResource.Loading);

                            await CrossMedia.Current.Initialize();

                            var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Small });

                            if (photo == null)
                            {
                                ChangeBusyStatus(false);
                                return;
                            }

                            var stream = photo.GetStream();
                            // The gallery limit is twice the camera limit: 2 * 1024 * 1024 =
                            // 2,097,152 bytes.
                            if (stream.Length > (2 * 1024 * 1024))
                            {
                                ChangeBusyStatus(false);
                                await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.TooLargeFileSize, Resources.ApplicationResource.OK, null);
                                return;
                            }

                            var bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int)stream.Length);

                            var base64 = System.Convert.ToBase64String(bytes);

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Attachments.Add(new AttachmentJsonModel { fileContent = base64, fileName = Path.GetFileName(photo.Path), requiredDocuments = SelectedRequiredDocument?.Name });
                                UploadedAttachments.Add(new AttachmentJsonModel { fileContent = base64, fileName = Path.GetFileName(photo.Path), requiredDocuments = SelectedRequiredDocument?.Name });
                                SelectedRequiredDocument = new LookupsUiModel();
                            });
                            ChangeBusyStatus(false);

                        }
                        catch (Exception ex)
                        {
                            ChangeBusyStatus(false);
                            return;
                        }

                    }
                    else if (action == Resources.ApplicationResource.Files)
                    {
                        // PickFile is async void and not awaited, so the busy state below is
                        // cleared while the picker may still be open.
                        PickFile();
                    }
                    ChangeBusyStatus(false);
                }
                else
                {
                    // Reached once Attachments holds 100 or more entries.
                    await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.AttachmentValidationOne100, Resources.ApplicationResource.OK, null);
                }
            }
            catch (Exception ex)
            {
                ChangeBusyStatus(false);
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }



        /// <summary>
        /// File picker path. For document type id "1", only .jpg and .jpeg names are accepted; for
        /// any other type, .pdf is accepted too. The suffix test ignores case, so "card.PDF" passes
        /// for other types but fails for type "1". A cancelled pick returns null and ends quietly.
        /// </summary>
        async void PickFile()
        {
            try
            {
                var fileData = await Helpers.UploadMedia.PickFile();
                if (fileData == null)
                    return;
                if (SelectedRequiredDocument?.id == "1")
                {
                    if (fileData.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                    {
                        await SelectFile(fileData);
                    }
                    else
                    {
                        ChangeBusyStatus(false);
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.Invalidformat, Resources.ApplicationResource.OK, null);
                    }
                }
                else
                {
                    if (fileData.FileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || fileData.FileName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                    {
                        await SelectFile(fileData);
                    }
                    else
                    {
                        ChangeBusyStatus(false);
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.Invalidformat, Resources.ApplicationResource.OK, null);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Converts the picked file to base64 through the UploadMedia helper, and an empty or null
        /// result is reported with the too-large alert. On success, both collections get an entry
        /// and the type selection is reset, as in the photo paths, but without switching to the
        /// main thread.
        /// </summary>
        async Task SelectFile(Xamarin.Essentials.FileResult fileData)
        {
            var resultFile = await Helpers.UploadMedia.Filebase64(fileData);
            if (!string.IsNullOrEmpty(resultFile))
            {
                Attachments.Add(new AttachmentJsonModel { fileContent = resultFile, fileName = fileData.FileName, requiredDocuments = SelectedRequiredDocument?.Name });
                UploadedAttachments.Add(new AttachmentJsonModel { fileContent = resultFile, fileName = fileData.FileName, requiredDocuments = SelectedRequiredDocument?.Name });
                SelectedRequiredDocument = new LookupsUiModel();
            }
            else
            {
                ChangeBusyStatus(false);
                await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.ErrorTitle, Resources.ApplicationResource.TooLargeFileSize, Resources.ApplicationResource.OK, null);
            }

        }
        #endregion

        /// <summary>
        /// Back handling per page. "FirstStep" closes the flow at once in view mode and asks for
        /// confirmation otherwise. Any other string pops one modal page without asking. A null
        /// parameter throws in Equals and shows the server error dialog.
        /// </summary>
        async void GoToPreviousPage(object step)
        {
            try
            {
                var parameter = step as string;
                if (parameter.Equals("FirstStep"))
                {
                    if (IsViewMode)
                    {
                        await Navigation.PopModalAsync();
                        return;
                    }
                    // Only a Yes answer leaves the flow; No keeps the user on page one.
                    if (await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.exitmessage, Resources.ApplicationResource.Yes, Resources.ApplicationResource.No))
                    {
                        await Navigation.PopModalAsync();
                        return;
                    }
                }
                else
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Final submission. The request task is passed to HandleWebRequest with the Loading text.
        /// On success, the happiness meter page is pushed with the fixed arguments shown and the
        /// applicationId from the response. A null task or an unsuccessful result does nothing more
        /// here.
        /// </summary>
        async void SubmitMethod()
        {
            try
            {
                var response = _homeTrackWebRequests.PostSubmitApplication();

                if (response != null)
                {
                    var submitdata = await HandleWebRequest(response, true, Resources.ApplicationResource.Loading);

                    if (submitdata.didSucceed)
                    {
                        await Navigation.PushModalAsync(
                            new Views.HappinessMeterView(7508.ToString(), submitdata.responses.applicationId, false, false, null, 4));
                    }
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Reports an empty attachment list only while validation is on; when attachments are
        /// present, nothing else happens in this handler.
        /// </summary>
        async void UploadMethod()
        {
            try
            {
                if (CheckValidation && Attachments.Count == 0)
                {
                    await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Validation_Attached, Resources.ApplicationResource.OK, null);
                    return;
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Runs on the main thread. In view mode it goes straight to the dashboard; otherwise it
        /// goes only after the exit confirmation. The absolute URI makes Prism rebuild the
        /// navigation stack starting from the dashboard.
        /// </summary>
        void CloseServiceMethod()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (IsViewMode)
                    {
                        await Prism.Ioc.IContainerProviderExtensions.Resolve<Prism.Navigation.PageNavigationService>(AppClient.CurrentContainer).NavigateAsync(new System.Uri("/DashboardPage", System.UriKind.Absolute));
                    }
                    else
                    {
                        if (await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.exitmessage, Resources.ApplicationResource.Yes, Resources.ApplicationResource.No))
                        {
                            await Prism.Ioc.IContainerProviderExtensions.Resolve<Prism.Navigation.PageNavigationService>(AppClient.CurrentContainer).NavigateAsync(new System.Uri("/DashboardPage", System.UriKind.Absolute));
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }
        /// <summary>
        /// Continue handling: the strings for steps two to five validate and save the previous page
        /// with IsSave false, so success pushes the next page. "GoToStepSix" requires at least one
        /// attachment when validation is on, then uploads the pending ones through
        /// SubmitMethodStep5; this method does not open page six itself.
        /// </summary>
        async void NavigateToSteps(object step)
        {
            try
            {
                var parameter = step as string;
                if (parameter.Equals("GoToStepTwo"))
                {
                    Step1Validation(false);
                }
                else if (parameter.Equals("GoToStepThree"))
                {
                    Step2Validation(false);
                }
                else if (parameter.Equals("GoToStepFour"))
                {
                    Step3Validation(false);
                }
                else if (parameter.Equals("GoToStepFive"))
                {
                    Step4Validation(false);
                }
                else if (parameter.Equals("GoToStepSix"))//ReviewMyApplicationStepValidation
                {
                    // In view and edit modes, this count includes the server documents loaded by
                    // GetHomeTrackViewData, so a loaded application with documents passes.
                    if (CheckValidation && Attachments.Count == 0)
                    {
                        await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertInfo, Resources.ApplicationResource.Validation_Attached, Resources.ApplicationResource.OK, null);
                        return;
                    }
                    SubmitMethodStep5();
                }
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        #endregion

        /// <summary>
        /// Records whether a general record exists. A successful response whose details id is not
        /// "0" stores that id, for example "42", and SubmitMethodStep1 then uses PUT. Missing
        /// details or id "0" store "0", which leads to POST. A failed response leaves the marker as
        /// it was.
        /// </summary>
        async void GetStudentGeneralData()
        {
            try
            {
                var response = await HandleWebRequest(_homeTrackWebRequests.GetStudentGeneralinfo());
                if (response.didSucceed)
                {
                    if (response.responses.details != null)
                    {
                        // Details with id "0" are treated the same as no record.
                        if (response.responses.details?.id != "0")
                        {
                            IsAvailableStudentGeneral = response.responses.details?.id;
                        }
                        else
                        {
                            IsAvailableStudentGeneral = "0";
                        }
                    }
                    else
                    {
                        IsAvailableStudentGeneral = "0";
                    }

                }
                // Runs even after a failed response, so the step one pickers still load when
                // GenderList is empty.
                if (GenderList?.Count == 0)
                    LoadGender();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
        }

        /// <summary>
        /// Same marker logic for the address record, with its own busy indicator around the request
        /// and the step two lookups.
        /// </summary>
        async void GetStudentAddressData()
        {
            try
            {
                ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                var response = await HandleWebRequest(_homeTrackWebRequests.GetStudentAddressinfo());
                if (response.didSucceed)
                {
                    if (response.responses.details != null)
                    {
                        if (response.responses.details?.id != "0")
                        {
                            IsAvailableStudentAddress = response.responses.details?.id;
                        }
                        else
                        {
                            IsAvailableStudentAddress = "0";
                        }
                    }
                    else
                    {
                        IsAvailableStudentAddress = "0";
                    }
                }
                // Awaited, so ChangeBusyStatus(false) below waits for the whole step two chain to
                // load or fail.
                if (MobileCodeList.Count == 0)
                    await LoadMobilecode();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
            ChangeBusyStatus(false);
        }

        /// <summary>
        /// Same marker logic for the health record, plus a guard that skips the request when the
        /// service returns a null task.
        /// </summary>
        async void GetStudentHealthData()
        {
            try
            {
                ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                var response = _homeTrackWebRequests.GetStudentHealthinfo();
                if (response != null)
                {
                    var responseResult = await HandleWebRequest(response);
                    if (responseResult.didSucceed)
                    {
                        if (responseResult.responses.details != null)
                        {
                            if (responseResult.responses.details?.id != "0")
                            {
                                IsAvailableStudentHealth = responseResult.responses.details?.id;
                            }
                            else
                            {
                                IsAvailableStudentHealth = "0";
                            }
                        }
                        else
                        {
                            IsAvailableStudentHealth = "0";
                        }
                    }
                }

                // LoadHaveAnyDisabilityList is async void, so the busy indicator is turned off
                // before its lists arrive.
                if (HaveAnyDisabilityList?.Count == 0)
                    LoadHaveAnyDisabilityList();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
            ChangeBusyStatus(false);
        }

        /// <summary>
        /// Same marker logic for the employee record; afterwards the employee answer list loads if
        /// it is still empty, without being awaited.
        /// </summary>
        async void GetStudentEmployeeData()
        {
            try
            {
                ChangeBusyStatus(true, Resources.ApplicationResource.Loading);
                var response = await HandleWebRequest(_homeTrackWebRequests.GetStudentEmployee());

                if (response.didSucceed)
                {
                    if (response.responses.details != null)
                    {
                        if (response.responses.details?.id != "0")
                        {
                            IsAvailableStudentEmployee = response.responses.details?.id;
                        }
                        else
                        {
                            IsAvailableStudentEmployee = "0";
                        }
                    }
                    else
                    {
                        IsAvailableStudentEmployee = "0";
                    }
                }
                if (AreYouAnEmployeeList?.Count == 0)
                    LoadAreYouAnEmployeeList();
            }
            catch (Exception ex)
            {
                ShowDialog(Resources.ApplicationResource.servererror, true);
            }
            ChangeBusyStatus(false);
        }

        /// <summary>
        /// Saves page one. With CheckValidation off, nothing is sent and page two opens directly.
        /// Otherwise the marker chooses POST or PUT. On success, page two opens or the draft alert
        /// shows, and the marker becomes "1" so later saves use PUT. A failed response leaves the
        /// page and the marker unchanged, and exceptions are swallowed without a dialog.
        /// </summary>
        async Task SubmitMethodStep1(bool _IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    Task<ApiResult> response;

                    var realData = CreateStudentGeneralJsonModel();

                    if (realData == null)
                        return;

                    // For example, a marker of "0" after GetStudentGeneralData found no record
                    // gives POST. A marker of "42", "1", or null after a failed fetch gives PUT.
                    if (IsAvailableStudentGeneral == "0")
                    {
                        response = _homeTrackWebRequests.PostStudentGeneralinfo(realData);
                    }
                    else
                    {
                        response = _homeTrackWebRequests.PutStudentGeneralinfo(realData);
                    }

                    var responseResult = await HandleWebRequest(response, true, Resources.ApplicationResource.Loading);
                    if (responseResult.didSucceed)
                    {
                        if (!_IsSave)
                        {
                            await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack2(this));
                        }
                        else
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.SaveDraft, Resources.ApplicationResource.OK, null);
                        }
                        // Set after the navigation or alert completes; "1" only marks that a
                        // record now exists and is not the record id.
                        IsAvailableStudentGeneral = "1";
                    }
                }
                else
                {
                    // Read-only path: no request is sent and the next page opens.
                    await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack2(this));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Page two counterpart of SubmitMethodStep1, using the address payload, the address marker
        /// and page three.
        /// </summary>
        async Task SubmitMethodStep2(bool _IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    Task<ApiResult> response;

                    var realData = CreateStudentAddressJsonModel();

                    if (realData == null)
                        return;

                    if (IsAvailableStudentAddress == "0")
                    {
                        response = _homeTrackWebRequests.PostStudentAddressinfo(realData);
                    }
                    else
                    {
                        response = _homeTrackWebRequests.PutStudentAddressinfo(realData);
                    }

                    var responseResult = await HandleWebRequest(response, true, Resources.ApplicationResource.Loading);
                    if (responseResult.didSucceed)
                    {
                        if (!_IsSave)
                        {
                            await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack3(this));
                        }
                        else
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.SaveDraft, Resources.ApplicationResource.OK, null);
                        }
                        IsAvailableStudentAddress = "1";
                    }
                }
                else
                {
                    await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack3(this));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Page three counterpart, using the health payload, the health marker and page four.
        /// </summary>
        async Task SubmitMethodStep3(bool _IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    Task<ApiResult> response;

                    var realData = CreateStudentHealthJsonModel();

                    if (realData == null)
                        return;

                    if (IsAvailableStudentHealth == "0")
                    {
                        response = _homeTrackWebRequests.PostStudentHealthinfo(realData);
                    }
                    else
                    {
                        response = _homeTrackWebRequests.PutStudentHealthinfo(realData);
                    }

                    var responseResult = await HandleWebRequest(response, true, Resources.ApplicationResource.Loading);
                    if (responseResult.didSucceed)
                    {
                        if (!_IsSave)
                        {
                            await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack4(this));
                        }
                        else
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.SaveDraft, Resources.ApplicationResource.OK, null);
                        }
                        IsAvailableStudentHealth = "1";
                    }
                }
                else
                {
                    await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack4(this));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Page four counterpart, using the employee payload and page five. It is async void
        /// because Step4Validation starts it without awaiting.
        /// </summary>
        async void SubmitMethodStep4(bool _IsSave)
        {
            try
            {
                if (CheckValidation)
                {
                    Task<ApiResult> response;
                    var realData = CreateStudentEmployeeJsonModel();

                    if (realData == null)
                        return;

                    if (IsAvailableStudentEmployee == "0")
                    {
                        response = _homeTrackWebRequests.PostStudentEmployee(realData);

                    }
                    else
                    {
                        response = _homeTrackWebRequests.PutStudentEmployee(realData);
                    }

                    var responseResult = await HandleWebRequest(response, true, Resources.ApplicationResource.Loading);
                    if (responseResult.didSucceed)
                    {
                        if (!_IsSave)
                        {
                            await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack5(this));
                        }
                        else
                        {
                            await Helpers.CustomAlert.DisplayAlert(Enums.AlertTypeEnum.Error, Resources.ApplicationResource.AlertError, Resources.ApplicationResource.SaveDraft, Resources.ApplicationResource.OK, null);
                        }
                        IsAvailableStudentEmployee = "1";
                    }
                }
                else
                {
                    await Navigation.PushModalAsync(new Views.RegistrationStudentsHomeTrack5(this));
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Uploads pending attachments one at a time. It loops over a ToList snapshot, because each
        /// uploaded attachment is removed from Attachments inside the loop, and removing from the
        /// live collection would break its enumeration. The first failed request stops the loop,
        /// leaving that attachment and the rest in Attachments, so a later run sends only those.
        /// Exceptions end it silently.
        /// </summary>
        async void SubmitMethodStep5()
        {
            try
            {
                Task<ApiResult> response;

                foreach (var attachment in Attachments.ToList())
                {
                    // Skips attachments that match a server document by both name and content,
                    // such as those loaded by GetHomeTrackViewData; they stay in Attachments.
                    if (ViewData?.studentDocuments?.Any(x => x?.userDocumentName == attachment.fileName && x?.file == attachment.fileContent) == true)
                        continue;

                    var realData = CreateStudentDocumentJsonModel(attachment);

                    if (realData == null)
                        return;

                    response = _homeTrackWebRequests.PostStudentDocument(realData);

                    // A null task from PostStudentDocument stops the loop without any alert.
                    if (response == null)
                        return;

                    var responseResult = await HandleWebRequest(response, true, Resources.ApplicationResource.Loading);

                    if (!responseResult.didSucceed)
                        return;

                    // Removed only after the server confirmed it, so Attachments keeps the ones
                    // still to be sent.
                    Attachments.Remove(attachment);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the page one payload from the picker ids and the UI text. Religion, family book
        /// number and the ellatec student number are sent as entered, since Step1Validation does
        /// not check them.
        /// </summary>
        HomeTrackStudentGeneral CreateStudentGeneralJsonModel()
        {
            return new HomeTrackStudentGeneral
            {
                countryOfBirth = SelectCountryOfBirth?.id,
                dateOfBirth = RegistrationStudentsHomeTrackUi?.DateOfBirth,
                emiratesId = RegistrationStudentsHomeTrackUi?.Emirates,
                familyBookNo = RegistrationStudentsHomeTrackUi?.FamilyBookNo,
                ellatecStudentNo = RegistrationStudentsHomeTrackUi?.EllatecStudentNo,
                nameArabic = RegistrationStudentsHomeTrackUi?.NameArabic,
                passportDateofExpiry = RegistrationStudentsHomeTrackUi?.PassportDateofExpiry,
                passportDateOfIssue = RegistrationStudentsHomeTrackUi?.PassportDateOfIssue,
                passportNo = RegistrationStudentsHomeTrackUi?.PassportNo,
                placeOfBirth = RegistrationStudentsHomeTrackUi?.PlaceOfBirth,
                religion = RegistrationStudentsHomeTrackUi?.Religion,
                studentGender = SelectedGender?.id,
                studentNationality = SelectNationality?.id,
                studyGrade = SelectGrade?.id,
            };
        }
        /// <summary>
        /// Page two payload: the emirate and both phone codes are sent as lookup ids, not display
        /// names.
        /// </summary>
        HomeTrackStudentAddress CreateStudentAddressJsonModel()
        {
            return new HomeTrackStudentAddress
            {
                mobileCode = SelectMobileCode?.id,
                mobileNo = RegistrationStudentsHomeTrackUi?.MobileNo,
                residenceArea = RegistrationStudentsHomeTrackUi?.ResidenceArea,
                residenceEmirate = SelectedEmirate?.id,
                residencePhone = RegistrationStudentsHomeTrackUi?.ResidencePhone,
                residencePhoneCode = SelectResidencePhoneCode?.id,
            };
        }
        /// <summary>
        /// Unless the answer id is "1", the category selection is replaced with a fresh model and
        /// the description is emptied before the payload is built. The server then receives no
        /// category details for any other answer, and the form shows those fields cleared.
        /// </summary>
        HomeTrackStudentHealth CreateStudentHealthJsonModel()
        {
            if (SelectHaveAnyDisability?.id != "1")
            {
                SelectDisabilitySubCategory = new LookupsUiModel();
                RegistrationStudentsHomeTrackUi.DisabilityDescription = "";
            }
            return new HomeTrackStudentHealth
            {
                disability = SelectHaveAnyDisability?.id,
                disabilityCategory = SelectDisabilitySubCategory?.id,
                disabilityDescription = RegistrationStudentsHomeTrackUi?.DisabilityDescription,
            };
        }
        HomeTrackStudentEmployee CreateStudentEmployeeJsonModel()
        {
            // Same clearing rule for the employer fields, written back into the UI model so the
            // form shows them emptied as well.
            if (SelectAreYouAnEmployee?.id != "1")
            {
                RegistrationStudentsHomeTrackUi.Employer = "";
                RegistrationStudentsHomeTrackUi.EmployerEmail = "";
                RegistrationStudentsHomeTrackUi.EmployerPhone = "";
            }

            return new HomeTrackStudentEmployee
            {
                employer = RegistrationStudentsHomeTrackUi?.Employer,
                employerEmail = RegistrationStudentsHomeTrackUi?.EmployerEmail,
                employerPhone = RegistrationStudentsHomeTrackUi?.EmployerPhone,
                isEmployee = SelectAreYouAnEmployee?.id,
            };
        }
        /// <summary>
        /// Maps the stored type name back to its id by matching Name in RequiredDocumentList. If no
        /// entry has that name, FirstOrDefault returns null and reading .id throws, which ends
        /// SubmitMethodStep5 through its catch.
        /// </summary>
        HomeTrackStudentDocument CreateStudentDocumentJsonModel(AttachmentJsonModel attachment)
        {
            var DocType = RequiredDocumentList?.FirstOrDefault(x => x.Name == attachment.requiredDocuments).id;
            return new HomeTrackStudentDocument
            {
                documentType = DocType,
                File = attachment.fileContent,
                userDocumentName = attachment.fileName,
            };
        }

    }
}
