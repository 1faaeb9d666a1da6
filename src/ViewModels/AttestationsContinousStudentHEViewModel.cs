/*
 * Runs a three-step attestation request form whose picker selections and entries all feed one
 * shared AttestationfModel, which is posted at the end. Each Select* setter turns the chosen
 * lookup's string id into the matching model field. Choosing an institute resets the study level
 * and major and reloads study levels, and choosing a study level reloads majors. OnViewAppearing
 * loads the step-one lookups and then prefills the model from the user profile; ContinueCommand
 * checks step one, then step two, then submits. Each lookup list is fetched only while it is
 * empty, so a list that loaded once is reused and a failed load is tried again the next time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// One instance is shared by the first page and by the step-two and step-three pages, which
    /// receive it through their constructors, so all three pages bind to the same model and lists.
    /// </summary>
    public class AttestationsContinousStudentHEViewModel : newBaseViewModel
    {
        #region Attributes

        /// <summary>
        /// Source of every lookup list here and of the user profile used to prefill step one.
        /// </summary>
        private readonly ILookupsWebRequests _lookupsWebRequests;
        /// <summary>
        /// Sends the finished model when ContinueCommand runs with a parameter other than the two
        /// step names.
        /// </summary>
        private readonly IAttestationsContinousStudentHEWebRequest _attestationWebRequests;
        /// <summary>
        /// Stored from the constructor argument.
        /// </summary>
        private readonly int _serviceid;
        private string _Requestid;
        #endregion
        #region Commands
        /// <summary>
        /// Its command parameter picks the action: "GoToStepTwo" checks step one, "GoToStepThree"
        /// checks step two, and any other value submits the request.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        /// <summary>
        /// The parameter "FirstStep" asks for confirmation before closing the first page; any other
        /// value closes the current page at once.
        /// </summary>
        public ICommand BackButton { get; set; }
        /// <summary>
        /// Asks for confirmation, then leaves the whole flow for the dashboard.
        /// </summary>
        public ICommand CloseService { get; set; }
        public ICommand femaleCommand { get; set; }
        #endregion

        #region Properties
        private UserSerrviceProfileDetailsUiModel _userProfileData = new UserSerrviceProfileDetailsUiModel();

        public UserSerrviceProfileDetailsUiModel UserProfileData
        {
            get { return _userProfileData; }
            set { _userProfileData = value; NotifyPropertyChanged("UserProfileData"); }
        }
        /// <summary>
        /// Request body filled by the setters below and by the pages' bindings. GetUserProfileData
        /// replaces the whole object, so bindings must go through AttestationfModel, whose setter
        /// raises the change notice.
        /// </summary>
        private AttestationsContinousStudentHEJsonModel attestationModel = new AttestationsContinousStudentHEJsonModel();

        public AttestationsContinousStudentHEJsonModel AttestationfModel
        {
            get { return attestationModel; }
            set { attestationModel = value; NotifyPropertyChanged("AttestationfModel"); }
        }

        private LookupsUiModel selectedGender = new LookupsUiModel();

        public LookupsUiModel SelectedGender
        {
            get { return selectedGender; }
            set
            {
                // A null value is dropped, so the last selection and the id already written to the
                // model both stay unchanged.
                if (value == null)
                    return;
                selectedGender = value;
                NotifyPropertyChanged("SelectedGender");
                if (selectedGender?.id != null)
                {
                    // The lookup id is a string and is parsed here: "2" gives genderId 2, and the
                    // placeholder "0" gives 0, which Step1Validation treats as no choice. An id
                    // that is not numeric makes int.Parse throw inside the setter.
                    AttestationfModel.genderId = int.Parse(selectedGender?.id);
                }
            }
        }

        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> GenderList
        {
            get { return genderList; }
            set { genderList = value; NotifyPropertyChanged("GenderList"); }
        }

        private LookupsUiModel selectNationality = new LookupsUiModel();

        public LookupsUiModel SelectNationality
        {
            get { return selectNationality; }
            set
            {
                if (value == null)
                    return;
                selectNationality = value;
                NotifyPropertyChanged("SelectNationality");
                if (selectNationality?.id != null)
                {
                    // The placeholder entry is not added to the nationality list, so a parsed 0
                    // here can only come from a server item with id "0".
                    AttestationfModel.nationalityId = int.Parse(selectNationality?.id);
                }
            }
        }

        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get { return nationalityList; }
            set { nationalityList = value; NotifyPropertyChanged("NationalityList"); }
        }

        private LookupsUiModel _selectmobilecode = new LookupsUiModel();

        public LookupsUiModel SelectMobileCode
        {
            get { return _selectmobilecode; }
            set
            {
                if (value == null)
                    return;
                _selectmobilecode = value;
                NotifyPropertyChanged("SelectMobileCode");
                if (_selectmobilecode?.id != null)
                {
                    // The mobile code stays a string with no parsing. Step1Validation later joins
                    // it directly to mobileNumber.
                    AttestationfModel.mobileCode = _selectmobilecode.id;
                }
            }
        }

        private ObservableCollection<LookupsUiModel> _mobileCodeList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> MobileCodeList
        {
            get { return _mobileCodeList; }
            set { _mobileCodeList = value; NotifyPropertyChanged("MobileCodeList"); }
        }

        private LookupsUiModel selectEmirate = new LookupsUiModel();

        public LookupsUiModel SelectEmirate
        {
            get { return selectEmirate; }
            set
            {
                if (value == null)
                    return;
                selectEmirate = value;
                NotifyPropertyChanged("SelectEmirate");
                if (selectEmirate?.id != null)
                {
                    // GetUserProfileData fills emirateId straight from the profile, and a matching
                    // selection here writes the same value again.
                    AttestationfModel.emirateId = int.Parse(selectEmirate?.id);
                }
            }
        }

        private ObservableCollection<LookupsUiModel> emirateList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> EmirateList
        {
            get { return emirateList; }
            set { emirateList = value; NotifyPropertyChanged("EmirateList"); }
        }

        private LookupsUiModel selectInstitute = new LookupsUiModel();

        public LookupsUiModel SelectInstitute
        {
            get { return selectInstitute; }
            set
            {
                if (value == null)
                    return;
                selectInstitute = value;
                NotifyPropertyChanged("SelectInstitute");
                // Changing the institute makes the old study level and major invalid, so both ids
                // go back to 0 and step two rejects them until new ones are picked. The
                // SelectStudyLevel and SelectMajor objects keep their old values; only the model
                // ids are reset.
                if (selectInstitute?.id != null)
                {
                    AttestationfModel.instituteId = int.Parse(selectInstitute?.id);
                    AttestationfModel.studyLevelId = 0;
                    AttestationfModel.majorId = 0;
                    // Started without await, so the setter returns before the study levels arrive.
                    // When the id is "0", LoadStudyLevel does nothing and the old StudyLevelList
                    // stays.
                    LoadStudyLevel();

                    // Majors depend on both the institute and the study level, so the old list is
                    // emptied until a study level is chosen again.
                    MajorList.Clear();
                }
            }
        }

        private ObservableCollection<LookupsUiModel> instituteList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> InstituteList
        {
            get { return instituteList; }
            set { instituteList = value; NotifyPropertyChanged("InstituteList"); }
        }


        private LookupsUiModel selectStudyLevel = new LookupsUiModel();

        public LookupsUiModel SelectStudyLevel
        {
            get { return selectStudyLevel; }
            set
            {
                if (value == null)
                    return;
                selectStudyLevel = value;
                NotifyPropertyChanged("SelectStudyLevel");
                if (selectStudyLevel?.id != null)
                {
                    // A new study level makes the major id invalid, so it is reset before
                    // LoadMajor, which is also not awaited, loads majors for this institute and
                    // level.
                    AttestationfModel.studyLevelId = int.Parse(selectStudyLevel?.id);
                    AttestationfModel.majorId = 0;
                    LoadMajor();

                }
            }
        }

        private ObservableCollection<LookupsUiModel> studyLevelList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> StudyLevelList
        {
            get { return studyLevelList; }
            set { studyLevelList = value; NotifyPropertyChanged("StudyLevelList"); }
        }

        private LookupsUiModel selectMajor = new LookupsUiModel();

        public LookupsUiModel SelectMajor
        {
            get { return selectMajor; }
            set
            {
                if (value == null)
                    return;
                selectMajor = value;
                NotifyPropertyChanged("SelectMajor");
                if (selectMajor?.id != null)
                {
                    AttestationfModel.majorId = int.Parse(selectMajor?.id);

                }
            }
        }

        private ObservableCollection<LookupsUiModel> majorList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> MajorList
        {
            get { return majorList; }
            set { majorList = value; NotifyPropertyChanged("MajorList"); }
        }

        private LookupsUiModel selectConcentration = new LookupsUiModel();

        public LookupsUiModel SelectConcentration
        {
            get { return selectConcentration; }
            set
            {
                if (value == null)
                    return;
                selectConcentration = value;
                NotifyPropertyChanged("SelectConcentration");
                if (selectConcentration?.id != null)
                {
                    // LoadConcentration adds a placeholder with id "0". Choosing it sets
                    // concentrationId to 0, which Step2Validation rejects.
                    AttestationfModel.concentrationId = int.Parse(selectConcentration?.id);
                }
            }
        }

        private ObservableCollection<LookupsUiModel> concentrationList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> ConcentrationList
        {
            get { return concentrationList; }
            set { concentrationList = value; NotifyPropertyChanged("ConcentrationList"); }
        }

        private LookupsUiModel selectPurposeOfAttesteation = new LookupsUiModel();

        public LookupsUiModel SelectPurposeOfAttesteation
        {
            get { return selectPurposeOfAttesteation; }
            set
            {
                if (value == null)
                    return;
                selectPurposeOfAttesteation = value;
                NotifyPropertyChanged("SelectPurposeOfAttesteation");
                if (selectPurposeOfAttesteation?.id != null)
                {
                    // The fixed list from LoadPurposeOfAttestation gives 0 for the prompt entry, 1
                    // and 2 for the two real choices.
                    AttestationfModel.purposeOfAttestation = int.Parse(selectPurposeOfAttesteation?.id);
                }
            }
        }

        private ObservableCollection<LookupsUiModel> purposeOfAttesteationList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> PurposeOfAttesteationList
        {
            get { return purposeOfAttesteationList; }
            set { purposeOfAttesteationList = value; NotifyPropertyChanged("PurposeOfAttesteationList"); }
        }

        private LookupsUiModel selectCountry = new LookupsUiModel();

        public LookupsUiModel SelectCountry
        {
            get { return selectCountry; }
            set
            {
                if (value == null)
                    return;
                selectCountry = value;
                NotifyPropertyChanged("SelectCountry");
                if (selectCountry?.id != null)
                {
                    // The step-three country ends up in transferCountryId. NavigateToSteps posts
                    // the model without checking this value first.
                    AttestationfModel.transferCountryId = int.Parse(selectCountry?.id);
                }
            }
        }

        private ObservableCollection<LookupsUiModel> countryList = new ObservableCollection<LookupsUiModel>();

        public ObservableCollection<LookupsUiModel> CountryList
        {
            get { return countryList; }
            set { countryList = value; NotifyPropertyChanged("CountryList"); }
        }
        #endregion
        /// <summary>
        /// Lookups load one after another before the profile because GetUserProfileData looks up
        /// the profile's values in these lists. If a list were still empty, the match would give
        /// null, the setter would ignore it, and the picker would show no choice.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            ChangeBusyStatus(true, ApplicationResource.Loading);
            if (GenderList.Count == 0)
            {
                // Gender is a fixed local list, so it needs no await.
                LoadGender();
            }

            if (NationalityList.Count == 0)
            {
                await LoadNationality();
            }
            if (MobileCodeList.Count == 0)
            {
                await LoadMobilecode();
            }


            if (EmirateList.Count == 0)
            {
                await LoadEmirate();
            }
            // The profile is fetched only while the applicant name is empty. If the fetch fails
            // the name stays empty, so the next appearance tries again, while a filled-in name
            // keeps a later appearance from replacing the user's entries.
            if (string.IsNullOrEmpty(AttestationfModel.applicantName))
            {
                await GetUserProfileData();
            }
            // Each loader catches its own exceptions, so this line is reached even when a request
            // fails.
            ChangeBusyStatus(false);
        }

        #region Constructor
        /// <summary>
        /// The web request dependencies can be passed in. When they are not, the shared Instance
        /// singletons are used.
        /// </summary>
        public AttestationsContinousStudentHEViewModel(string title, int serviceid,
            IAttestationsContinousStudentHEWebRequest attestationWebRequests = null,
            ILookupsWebRequests lookupsWebRequests = null)
        {
            Title = title;
            _serviceid = serviceid;
            _attestationWebRequests = attestationWebRequests ?? AttestationsContinousStudentHEWebRequest.Instance;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            SetupCommands();
        }

        private void SetupCommands()
        {
            ContinueCommand = new Command(NavigateToSteps);
            BackButton = new Command(GoToPreviousPage);
            CloseService = new Command(CloseServiceMethod);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Every failure here, including a null step making step.Equals throw, ends in the generic
        /// server-error dialog.
        /// </summary>
        private async void NavigateToSteps(object step)
        {

            try
            {
                if (step.Equals("GoToStepTwo"))
                {
                    // Step1Validation is async void and is not awaited. It shows its own alerts
                    // and catches its own errors, so this method returns before the checks finish.
                    Step1Validation();
                }
                else if (step.Equals("GoToStepThree"))
                {
                    Step2Validation();
                }
                else
                {
                    // Any parameter other than the two step names means the final step, so the
                    // whole model is posted.
                    var createresult =
                     await HandleWebRequest(
                         _attestationWebRequests.PostAttestationsContinousStudentHE(AttestationfModel), true, ApplicationResource.Loading);
                    if (createresult.didSucceed)
                    {
                        // The next page is pushed on the main thread and gets the applicationId
                        // returned by the post. If the request did not succeed, nothing more
                        // happens here.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Navigation.PushModalAsync(new HappinessMeterView(6589.ToString(), createresult.responses.applicationId, true,false, null, 4));
                        });
                    }
                }
            }
            catch (Exception ee)
            {
                ShowDialog(ApplicationResource.servererror);
            }

        }

        /// <summary>
        /// The checks run in form order, and the first one that fails shows a single alert and
        /// stops. Step two opens only when all pass.
        /// </summary>
        private async void Step1Validation()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(AttestationfModel.applicantName))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage+ " "+ApplicationResource.ApplicantName , ApplicationResource.OK,
                       null);
                    return;
                }
                if (SelectMobileCode==null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumberCode, ApplicationResource.OK,
                       null);
                    return;
                }
                if (string.IsNullOrWhiteSpace(AttestationfModel.mobileNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber, ApplicationResource.OK,
                       null);
                    return;
                }
                // The mobile number must be exactly seven characters, so "1234567" passes this
                // check and "123456" fails before the pattern check below runs.
                if (AttestationfModel.mobileNumber.Length != 7)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.validation_Mobile, ApplicationResource.OK,
                       null);
                    return;
                }
                // The code and the number are joined with no separator, so code "05" and number
                // "1234567" are checked as "051234567".
                if (!ValidationUtils.isValidMobile(AttestationfModel.mobileCode + AttestationfModel.mobileNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK,
                       null);
                    return;
                }
                // A genderId of 0 covers both no choice and the placeholder entry with id "0" from
                // LoadGender.
                if (SelectedGender == null || AttestationfModel.genderId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.Gender, ApplicationResource.OK,
                       null);
                    return;
                }
                if (string.IsNullOrEmpty(AttestationfModel.idNumber))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.GmMessage + " " + ApplicationResource.EmirateID, ApplicationResource.OK,
                        null);
                    return;
                }
                // Only the length is checked here, which must be exactly 18 characters; the
                // content is not checked.
                if (AttestationfModel.idNumber.Length != 18)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.Valid_emirateid, ApplicationResource.OK,
                        null);
                    return;
                }
                if (string.IsNullOrEmpty(AttestationfModel.Email))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK,
                        null);
                    return;
                }
                if (SelectNationality == null || AttestationfModel.nationalityId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                        ApplicationResource.GmMessage + " " + ApplicationResource.Nationality, ApplicationResource.OK,
                        null);
                    return;
                }
                if (SelectEmirate == null || AttestationfModel.emirateId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                         ApplicationResource.GmMessage + " " + ApplicationResource.Emirate, ApplicationResource.OK,
                        null);
                    return;
                }
                // The step-two page opens first and its lookups load afterwards, under the busy
                // indicator, so the pickers fill in while the page is visible.
                await Navigation.PushModalAsync(new AttestationsContinousStudentHEStep2(this));
                ChangeBusyStatus(true, ApplicationResource.Loading);
                if (InstituteList.Count == 0)
                {
                    await LoadInstitute();
                }
                if (ConcentrationList.Count == 0)
                {
                    await LoadConcentration();
                }
                if (PurposeOfAttesteationList.Count == 0)
                {
                    // Purpose of attestation is a fixed local list, so it is not awaited.
                    LoadPurposeOfAttestation();
                }
                ChangeBusyStatus(false);

            }
            catch (Exception ee)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// Each selection check tests the model id, not the Select* object, because the placeholder
        /// entries and the institute reset both leave an id of 0.
        /// </summary>
        private async void Step2Validation()
        {
            try
            {
                if (AttestationfModel.instituteId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.Institution, ApplicationResource.OK,
                       null);
                    return;
                }
                if (AttestationfModel.studyLevelId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.StudyLevel, ApplicationResource.OK,
                       null);
                    return;
                }
                if (AttestationfModel.majorId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.GeneralMajor, ApplicationResource.OK,
                       null);
                    return;
                }
                if (AttestationfModel.concentrationId == 0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.Concentration, ApplicationResource.OK,
                       null);
                    return;
                }
                // The number of documents is a string, so only empty or null fails; the content is
                // not checked.
                if (string.IsNullOrEmpty(AttestationfModel.numberOfDocuments))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.Noofdocuments, ApplicationResource.OK,
                       null);
                    return;
                }
                if (string.IsNullOrEmpty(AttestationfModel.studentId))
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.StudentNumber, ApplicationResource.OK,
                       null);
                    return;
                }
                if (AttestationfModel.purposeOfAttestation==0)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo,
                       ApplicationResource.GmMessage + " " + ApplicationResource.PurposeOfAttesteation, ApplicationResource.OK,
                       null);
                    return;
                }
                // Countries are needed only on step three, so they are loaded after that page
                // opens and only if the list is still empty.
                await Navigation.PushModalAsync(new AttestationsContinousStudentHEStep3(this));
                if (CountryList.Count==0)
                {
                  await  LoadCountry();
                }
            }
            catch (Exception ee)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }
        /// <summary>
        /// The confirm dialog runs on the main thread. The absolute "/DashboardPage" Uri makes
        /// Prism replace the navigation stack instead of adding a page to it.
        /// </summary>
        private void CloseServiceMethod(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool IsConfirmed = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError,
                       ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (IsConfirmed)
                {
                    await AppClient.CurrentContainer.Resolve<PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
            });
        }

        /// <summary>
        /// Only leaving the first page asks for confirmation, because that leaves the flow. Later
        /// pages go back one step at once.
        /// </summary>
        private async void GoToPreviousPage(object step)
        {
            try
            {
                if (step.Equals("FirstStep"))
                {
                    var IsConfirmed = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                    if (IsConfirmed)
                        await Navigation.PopModalAsync();

                }
                else
                {
                    await Navigation.PopModalAsync();
                }

            }
            catch (Exception ee)
            {
                ShowDialog(ApplicationResource.servererror);
            }
        }

        /// <summary>
        /// A fixed list whose first entry, with id "0", acts as the prompt. Ids "1" and "2" are
        /// compared with profile.gender.ToString() in GetUserProfileData.
        /// </summary>
        private void LoadGender()
        {
            try
            {
                var list = new List<LookupsJsonModel>()
                {
                    new LookupsJsonModel() {arabicName = ApplicationResource.Gender,englishName = ApplicationResource.Gender, id = "0"},
                    new LookupsJsonModel() {arabicName = ApplicationResource.Male,englishName = ApplicationResource.Male,id = "1"},
                    new LookupsJsonModel() {arabicName = ApplicationResource.Female,englishName = ApplicationResource.Female,id = "2"}
                };

                // Replacing the whole collection, not filling the old one, raises GenderList's
                // change notice so the picker rebinds.
                GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(list));
            }
            catch (Exception ee)
            {

            }
        }
        /// <summary>
        /// When the request fails, NationalityList stays empty, so OnViewAppearing tries again on
        /// the next appearance. Exceptions are swallowed.
        /// </summary>
        private async Task LoadNationality()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHENationalities());

                if (result.didSucceed)
                {
                    NationalityList =
                        new ObservableCollection<LookupsUiModel>(
                            LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception ee)
            {

            }
        }
        /// <summary>
        /// Item ids from this list become the mobileCode string through SelectMobileCode.
        /// </summary>
        private async Task LoadMobilecode()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHEMobileCode());

                if (result.didSucceed)
                {
                    MobileCodeList =
                        new ObservableCollection<LookupsUiModel>(
                            LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception ee)
            {

            }
        }



        private async Task LoadEmirate()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHEEmirates());

                if (result.didSucceed)
                {
                    EmirateList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception ee)
            {

            }
        }

        /// <summary>
        /// A placeholder with id "0" is put ahead of the server items, so the picker starts on an
        /// entry that means no institute; choosing it sets instituteId to 0.
        /// </summary>
        private async Task LoadInstitute()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHEInstitutes());

                if (result.didSucceed)
                {
                    var list = new List<LookupsJsonModel>();
                    list.Add(new LookupsJsonModel() { id = "0", arabicName = "اختر", englishName = "select" });
                    list.AddRange(result.responses.list);
                    InstituteList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(list));
                }
            }
            catch (Exception ee)
            {

            }
        }

        /// <summary>
        /// Reads the selectInstitute field, not the setter argument. The setter assigns that field
        /// before starting this load.
        /// </summary>
        private async Task LoadStudyLevel()
        {
            try
            {
                if (selectInstitute?.id != null)
                {
                    // The placeholder "0" is skipped, so no request is made and StudyLevelList
                    // keeps its old items.
                    if (selectInstitute?.id != "0")
                    {
                        var instituteid = int.Parse(selectInstitute?.id);
                        // For institute id "12", this asks for the study levels of institute 12.
                        var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHEStudyLevel(instituteid), true, ApplicationResource.Loading);
                        if (result.didSucceed)
                        {
                            StudyLevelList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                        }
                    }
                }

            }
            catch (Exception ee)
            {

            }

        }
        /// <summary>
        /// Majors need both an institute and a study level that are neither null nor the
        /// placeholder "0". For institute "12" and level "3", this calls GetAttestationHEMajor(12,
        /// 3).
        /// </summary>
        private async Task LoadMajor()
        {
            try
            {
                if (selectInstitute?.id != null)
                {
                    if (selectInstitute?.id != "0")
                    {
                        if (selectStudyLevel?.id != null)
                        {
                            if (selectStudyLevel?.id != "0")
                            {
                                var instituteid = int.Parse(selectInstitute?.id);
                                var studyLId = int.Parse(selectStudyLevel?.id);
                                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHEMajor(instituteid, studyLId), true, ApplicationResource.Loading);
                                if (result.didSucceed)
                                {
                                    MajorList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception ee)
            {

            }

        }
        /// <summary>
        /// The same placeholder-first pattern as LoadInstitute, so a concentration is required.
        /// </summary>
        private async Task LoadConcentration()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHEConcentrations());

                if (result.didSucceed)
                {
                    var list = new List<LookupsJsonModel>();
                    list.Add(new LookupsJsonModel() { id = "0", arabicName = "اختر", englishName = "select" });
                    list.AddRange(result.responses.list);
                    ConcentrationList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(list));
                }
            }
            catch (Exception ee)
            {

            }
        }
        /// <summary>
        /// Values 1 and 2 are the two purpose choices, and 0 is the prompt rejected by
        /// Step2Validation.
        /// </summary>
        private void LoadPurposeOfAttestation()
        {
            try
            {
                var list = new List<LookupsJsonModel>()
                {
                    new LookupsJsonModel() {arabicName = ApplicationResource.PurposeOfAttesteation,englishName = ApplicationResource.PurposeOfAttesteation, id = "0"},
                   new LookupsJsonModel() {arabicName =ApplicationResource.InsideUAE ,englishName = ApplicationResource.InsideUAE, id = "1"},
                    new LookupsJsonModel() {arabicName = ApplicationResource.OutsideUAE,englishName = ApplicationResource.OutsideUAE,id = "2"}
                };

                PurposeOfAttesteationList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(list));
            }
            catch (Exception ee)
            {

            }
        }
        /// <summary>
        /// Fills the step-three country picker. A failed request leaves it empty, and
        /// Step2Validation tries again on the next pass.
        /// </summary>
        private async Task LoadCountry()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetAttestationHECountries(), true, ApplicationResource.Loading);

                if (result.didSucceed)
                {
                    CountryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(result.responses.list));
                }
            }
            catch (Exception ee)
            {

            }
        }
        /// <summary>
        /// Builds a new model from the profile and matches each value to its lookup list. The lists
        /// must already be loaded, which OnViewAppearing does before calling this.
        /// </summary>
        public async Task GetUserProfileData()
        {
            try
            {
                var result = await HandleWebRequest(_lookupsWebRequests.GetUserProfile());
                if (result.didSucceed)
                {
                    var profile = result.responses.profile;
                    // A new model is created before any Select* assignment, because those setters
                    // write into AttestationfModel and would otherwise write into the object being
                    // thrown away.
                    AttestationfModel = new AttestationsContinousStudentHEJsonModel();
                    // The parts are joined with single spaces, so an empty middle name gives two
                    // spaces: "A", "" and "B" become "A  B".
                    AttestationfModel.applicantName = profile.firstName + " " + profile.middleName + " " + profile.lastName;
                    // Set directly so the model has the gender even when the lookup below finds no
                    // match and the setter ignores the null.
                    AttestationfModel.genderId = profile.gender;
                    SelectedGender = GenderList.FirstOrDefault(s => s.id == profile.gender.ToString());
                    // A negative nationality is stored as 0, so step one asks for a choice. The
                    // lookup below still uses the raw value, so -1 searches for "-1" and leaves
                    // the selection unchanged.
                    AttestationfModel.nationalityId = profile.nationality < 0 ? 0 : profile.nationality;
                    SelectNationality = NationalityList.FirstOrDefault(s => s.id == profile.nationality.ToString());
                    AttestationfModel.idNumber = profile.emiratesId;
                    AttestationfModel.mobileCode = profile.MobileAreaCode;
                    // With a match, the setter writes the same code back into mobileCode. With no
                    // match, the value set on the line above stays.
                    SelectMobileCode = MobileCodeList.FirstOrDefault(s => s.id == profile.MobileAreaCode.ToString());
                    AttestationfModel.mobileNumber = profile.mobileNumber;
                    AttestationfModel.Email = profile.Email;
                    AttestationfModel.emirateId = profile.emirate;
                    SelectEmirate = EmirateList.FirstOrDefault(s => s.id == profile.emirate.ToString());
                }
                else
                {
                    // When the profile request fails, only the email is filled, from Settings, and
                    // applicantName stays empty so the next appearance fetches the profile again.
                    AttestationfModel.Email = Settings.email;
                }
            }
            catch (Exception ee)
            {
                // Unlike the lookup loaders, an error here shows the server-error dialog.
                ShowDialog(ApplicationResource.servererror);
            }

        }
#endregion


    }


}
