/*
 * Drives a three-step form that collects current study, planned study and applicant details, and
 * submits them as one request through the concern web request object. Lookup lists come from the
 * lookups service. A chain started when the view appears fills issue countries, institutions,
 * study countries, programmes and study types. Study levels, majors and sub majors are fetched in
 * cascade as the user picks an institution, a level and a major. Each selection property parses
 * the chosen item's id into the shared WhomtoConcernUi model, which the pages for steps two and
 * three also use because they receive this same view model. ContinueCommand gets the step number
 * as a string and validates that step; it then opens the next page or, on step three, posts the
 * request and opens the happiness meter.
 */
using Flurl.Http;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.Views;
using JaldeZo.WebRequests;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Ioc;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    /// <summary>
    /// Relies on members of newBaseViewModel used throughout: NotifyPropertyChanged for bindings,
    /// HandleWebRequest for lookups and submission, Navigation for modal pages, and PageIsBusy and
    /// ChangeBusyStatus for the loading state.
    /// </summary>
    public class WhomToCocernViewModel : newBaseViewModel
    {
        /// <summary>
        /// Starts as an empty model rather than null, so OnViewAppearing can test its userProfile
        /// to decide whether the profile still needs fetching.
        /// </summary>
        private UserSerrviceProfileDetailsUiModel _userProfileData = new UserSerrviceProfileDetailsUiModel();
        private LookupsUiModel oldvalue;
        /// <summary>
        /// Holds the study level that was selected before the latest pick, so Selectstudylevel
        /// reloads majors only when the level id really changes.
        /// </summary>
        private LookupsUiModel studyleveloldvalue;


        /// <summary>
        /// Form state shared by all three steps. Selection setters write parsed ids into it,
        /// ContinueCommand validates it, and GetCreateJsonModel copies it into the request.
        /// GetUserProfileData replaces it with a fresh instance, so anything entered before that
        /// call is dropped.
        /// </summary>
        private WhomtoConcernUiModel whomtoConcernUi = new WhomtoConcernUiModel();
        /// <summary>
        /// Each lookup list below is paired with a selected item. The selected items start as empty
        /// models so bindings have a non-null value before any pick. The loaders replace each list
        /// whole through its property setter instead of adding to it, so the binding is notified
        /// once per load.
        /// </summary>
        private LookupsUiModel selectedGender = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel selectNationality = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();


        private LookupsUiModel _selectStudyCountry = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _StudyCounryList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel _selectIssueCountry = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _issuecountryList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel _selectprogram = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _programList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel _selectEductionalInstitution = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _EductionalList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel _selectstudytype = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _StudytypeList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel _selectstudylevel = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _StudylevelList = new ObservableCollection<LookupsUiModel>();

        private LookupsUiModel _selectmajor = new LookupsUiModel();
        /// <summary>
        /// This list has no initial instance, unlike its neighbours; it is first set when LoadMajor
        /// gets a successful response.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _MajorList;


        private LookupsUiModel _selectsubmajor = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _SubMajorList = new ObservableCollection<LookupsUiModel>();


        private LookupsUiModel _selectmobilecode = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> _mobileCodeList = new ObservableCollection<LookupsUiModel>();

        string _fullbase64;

        string _ImageFileName;


        /// <summary>
        /// Used to post the finished form; step three sets it to WhomtoConcernWebRequest.Instance
        /// just before posting.
        /// </summary>
        IWhomtoConcernWebRequest whomtoConcernWebRequest;
        /// <summary>
        /// Source of every lookup list and of the user profile; the constructor falls back to the
        /// shared LookupsWebRequests instance when none is passed in.
        /// </summary>
        readonly ILookupsWebRequests _lookupsWebRequests;

        #region[   Commands  ]
        /// <summary>
        /// Bound with a command parameter of "1", "2" or "3", which picks the step that
        /// WhomtoConcernExcute validates.
        /// </summary>
        public ICommand ContinueCommand { get; set; }

        public ICommand femaleCommand { get; set; }
        /// <summary>
        /// Asks for confirmation before leaving the service for the dashboard.
        /// </summary>
        public ICommand CloseService { get; set; }

        #endregion

        #region[   Properties  ]

        public UserSerrviceProfileDetailsUiModel UserProfileData

        {
            get => _userProfileData;
            set
            {
                _userProfileData = value;
                NotifyPropertyChanged(nameof(UserProfileData));
            }
        }
        public WhomtoConcernUiModel WhomtoConcernUi
        {
            get => whomtoConcernUi;
            set
            {
                whomtoConcernUi = value;
                NotifyPropertyChanged(nameof(WhomtoConcernUi));

            }
        }

        /// <summary>
        /// Like most selection setters here, a null value is ignored, so clearing the picker keeps
        /// the last choice. The id goes through int.Parse, so a non-numeric id throws out of the
        /// setter. Picking the placeholder from LoadGender (id "0") sets Gender to 0, which step
        /// three rejects.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get => selectedGender;
            set
            {
                if (value == null)
                    return;
                selectedGender = value;
                NotifyPropertyChanged(nameof(SelectedGender));
                if (selectedGender?.id != null)
                {
                    WhomtoConcernUi.Gender = int.Parse(selectedGender?.id);
                }
            }
        }
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get => genderList;
            set
            {
                genderList = value;
                NotifyPropertyChanged(nameof(GenderList));
            }
        }

        /// <summary>
        /// Writes the parsed nationality id into the form; a Nationality of 0 is refused at step
        /// three.
        /// </summary>
        public LookupsUiModel SelectNationality
        {
            get => selectNationality;
            set
            {
                if (value == null)
                    return;
                selectNationality = value;
                NotifyPropertyChanged(nameof(SelectNationality));
                if (selectNationality?.id != null)
                {
                    WhomtoConcernUi.Nationality = int.Parse(selectNationality?.id);
                }
            }
        }

        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get => nationalityList;
            set
            {
                nationalityList = value;
                NotifyPropertyChanged(nameof(NationalityList));
            }
        }

        /// <summary>
        /// Stores the study country id that step two requires to be non-zero.
        /// </summary>
        public LookupsUiModel SelectStudyCountry
        {
            get => _selectStudyCountry;
            set
            {
                if (value == null)
                    return;
                _selectStudyCountry = value;
                NotifyPropertyChanged(nameof(SelectStudyCountry));
                if (_selectStudyCountry?.id != null)
                {
                    whomtoConcernUi.StudyCountry = int.Parse(_selectStudyCountry?.id);
                }

            }
        }

        public ObservableCollection<LookupsUiModel> StudyCountryList
        {
            get => _StudyCounryList;
            set
            {
                _StudyCounryList = value;
                NotifyPropertyChanged(nameof(StudyCountryList));
            }
        }

        /// <summary>
        /// Unlike the other selectors, this one has no null guard, so null is stored here; step one
        /// tests SelectIssueCountry for null. When null is stored, the id check skips the parse and
        /// the form keeps its earlier IssueCountry value.
        /// </summary>
        public LookupsUiModel SelectIssueCountry
        {
            get => _selectIssueCountry;
            set
            {
                _selectIssueCountry = value;
                NotifyPropertyChanged(nameof(SelectIssueCountry));
                if (_selectIssueCountry?.id != null)
                {
                    whomtoConcernUi.IssueCountry = int.Parse(_selectIssueCountry?.id);
                }
            }
        }

        public ObservableCollection<LookupsUiModel> IssueCountryList
        {
            get => _issuecountryList;
            set
            {
                _issuecountryList = value;
                NotifyPropertyChanged(nameof(IssueCountryList));
            }
        }

        /// <summary>
        /// Stores the programme id; step two refuses a Programme of 0.
        /// </summary>
        public LookupsUiModel Selectprogram
        {
            get => _selectprogram;
            set
            {
                if (value == null)
                    return;
                _selectprogram = value;
                NotifyPropertyChanged(nameof(Selectprogram));
                if (Selectprogram?.id != null)
                {
                    WhomtoConcernUi.Programme = int.Parse(Selectprogram?.id);
                }
            }
        }

        public ObservableCollection<LookupsUiModel> ProgramList
        {
            get => _programList;
            set
            {
                _programList = value;
                NotifyPropertyChanged(nameof(ProgramList));
            }
        }

        /// <summary>
        /// Choosing an institution starts the cascade: the levels for that institution are fetched,
        /// and the level picks that follow fetch majors for the pair.
        /// </summary>
        public LookupsUiModel SelectEductionalInstitution
        {
            get => _selectEductionalInstitution;
            set
            {
                if (value == null)
                    return;

                oldvalue = _selectEductionalInstitution;
                _selectEductionalInstitution = value;
                NotifyPropertyChanged(nameof(SelectEductionalInstitution));
                if (_selectEductionalInstitution?.id != null)
                {
                    // Compares as text against the stored id. Example: the stored id is 0 and the
                    // user picks an item with id "5"; "5" differs from "0", so the id becomes 5
                    // and the levels for 5 load. Picking "5" again changes nothing. Loadstudylevel
                    // is async void, so the setter returns before the new list arrives.
                    if (_selectEductionalInstitution?.id != whomtoConcernUi.StudyEducationalInstitutionId.ToString())
                    {
                        whomtoConcernUi.StudyEducationalInstitutionId = int.Parse(_selectEductionalInstitution?.id);
                        Loadstudylevel(WhomtoConcernUi.StudyEducationalInstitutionId);
                    }
                }

            }
        }

        public ObservableCollection<LookupsUiModel> EductionalList
        {
            get => _EductionalList;
            set
            {
                _EductionalList = value;
                NotifyPropertyChanged(nameof(EductionalList));
            }
        }

        /// <summary>
        /// Stores the study type id; step two refuses a StudyType of 0.
        /// </summary>
        public LookupsUiModel Selectstudytype
        {
            get => _selectstudytype;
            set
            {
                if (value == null)
                    return;
                _selectstudytype = value;
                NotifyPropertyChanged(nameof(Selectstudytype));
                if (_selectstudytype?.id != null)
                {
                    WhomtoConcernUi.StudyType = int.Parse(_selectstudytype?.id);
                }
            }
        }

        public ObservableCollection<LookupsUiModel> StudytypeList
        {
            get => _StudytypeList;
            set
            {
                _StudytypeList = value;
                NotifyPropertyChanged(nameof(StudytypeList));
            }
        }

        /// <summary>
        /// The previous selection is saved before it is overwritten, so the level can be compared
        /// with the one it replaces.
        /// </summary>
        public LookupsUiModel Selectstudylevel
        {
            get => _selectstudylevel;
            set
            {
                if (value == null)
                    return;
                studyleveloldvalue = _selectstudylevel;
                _selectstudylevel = value;
                NotifyPropertyChanged(nameof(Selectstudylevel));
                if (_selectstudylevel?.id != null)
                {
                    WhomtoConcernUi.StudyLevel = int.Parse(_selectstudylevel?.id);
                    // Majors are fetched per institution and level together, so both must be
                    // non-zero before a request is made.
                    if (WhomtoConcernUi.StudyEducationalInstitutionId != 0 && WhomtoConcernUi.StudyLevel != 0)
                    {
                        // Example: the previous selection had id "3" and the new level parses to
                        // 3, so "3" equals "3" and no reload happens. Moving to level 4 gives "3"
                        // against "4", so LoadMajor(institution, 4) runs. With no previous id, the
                        // null comparison always differs, so the first pick loads.
                        if (studyleveloldvalue?.id != WhomtoConcernUi.StudyLevel.ToString())
                        {
                            LoadMajor(WhomtoConcernUi.StudyEducationalInstitutionId, WhomtoConcernUi.StudyLevel);
                        }
                    }

                }

            }
        }

        public ObservableCollection<LookupsUiModel> StudylevelList
        {
            get => _StudylevelList;
            set
            {
                _StudylevelList = value;
                NotifyPropertyChanged(nameof(StudylevelList));
            }
        }

        /// <summary>
        /// Keeps both the id and the display name, because the request sends studyMajorId and
        /// studyMajor separately.
        /// </summary>
        public LookupsUiModel SelectMajor
        {
            get => _selectmajor;
            set
            {
                if (value == null)
                    return;
                _selectmajor = value;
                NotifyPropertyChanged(nameof(SelectMajor));
                if (_selectmajor?.id != null)
                {
                    // The parse and the sub major fetch are wrapped so that a non-numeric id is
                    // swallowed. In that case StudyMajorId keeps its earlier value and no sub
                    // majors are requested.
                    try
                    {

                        WhomtoConcernUi.StudyMajorId = int.Parse(_selectmajor?.id);
                        WhomtoConcernUi.StudyMajor = _selectmajor?.Name;
                        // Sub majors are keyed by institution, level and major together, so this
                        // uses the ids already stored by the two earlier selectors.
                        LoadSubMajor(WhomtoConcernUi.StudyEducationalInstitutionId, WhomtoConcernUi.StudyLevel, WhomtoConcernUi.StudyMajorId);
                    }
                    catch (Exception)
                    {
                    }

                }


            }
        }

        public ObservableCollection<LookupsUiModel> MajorList
        {
            get => _MajorList;
            set
            {
                _MajorList = value;
                NotifyPropertyChanged(nameof(MajorList));
            }
        }

        /// <summary>
        /// Stores the sub major's Name, not its id, since the request field studySubMajor is text.
        /// </summary>
        public LookupsUiModel SelectSubMajor
        {
            get => _selectsubmajor;
            set
            {
                if (value == null)
                    return;
                _selectsubmajor = value;
                NotifyPropertyChanged(nameof(SelectSubMajor));
                if (_selectsubmajor?.id != null)
                {
                    WhomtoConcernUi.StudySubMajor = _selectsubmajor.Name;
                }

            }
        }

        public ObservableCollection<LookupsUiModel> SubMajorList
        {
            get => _SubMajorList;
            set
            {
                _SubMajorList = value;
                NotifyPropertyChanged(nameof(SubMajorList));
            }
        }


        /// <summary>
        /// The id string is kept as it is, without parsing. Step three puts it in front of the
        /// typed number for isValidMobile and sends it as mobileNumberCode.
        /// </summary>
        public LookupsUiModel SelectMobileCode
        {
            get => _selectmobilecode;
            set
            {
                if (value == null)
                    return;
                _selectmobilecode = value;
                NotifyPropertyChanged(nameof(SelectMobileCode));
                if (_selectmobilecode?.id != null)
                {
                    WhomtoConcernUi.MobileNumberCode = _selectmobilecode.id;
                }

            }
        }

        public ObservableCollection<LookupsUiModel> MobileCodeList
        {
            get => _mobileCodeList;
            set
            {
                _mobileCodeList = value;
                NotifyPropertyChanged(nameof(MobileCodeList));
            }
        }

        /// <summary>
        /// Bindable text properties; nothing in this class reads or writes them besides their own
        /// accessors.
        /// </summary>
        public string Fullbase64
        {
            get => _fullbase64;
            set
            {
                _fullbase64 = value;
                NotifyPropertyChanged(nameof(Fullbase64));
            }
        }

        public string ImageFileName
        {
            get => _ImageFileName;
            set
            {
                _ImageFileName = value;
                NotifyPropertyChanged(nameof(ImageFileName));
            }
        }
        #endregion

        #region[   Constructors  ]
        /// <summary>
        /// Both web request parameters are optional; the lookups one falls back to the shared
        /// instance. Commands are created last, once Title and the lookups source are in place.
        /// </summary>
        public WhomToCocernViewModel(string title, IWhomtoConcernWebRequest whomtoConcernWebRequest = null, ILookupsWebRequests lookupsWebRequests = null)
        {
            whomtoConcernWebRequest = whomtoConcernWebRequest ?? WhomtoConcernWebRequest.Instance;
            Title = title;
            _lookupsWebRequests = lookupsWebRequests ?? LookupsWebRequests.Instance;
            SetupCommands();
        }
        #endregion

        #region[   Methods  ]
        /// <summary>
        /// ContinueCommand is a Command&lt;object&gt;, so the command parameter reaches
        /// WhomtoConcernExcute unchanged and the step string is checked there.
        /// </summary>
        void SetupCommands()
        {
            ContinueCommand = new Command<object>(WhomtoConcernExcute);
            CloseService = new Command(CloseServiceMethod);
        }
        /// <summary>
        /// Runs the confirmation on the main thread. Only a Yes answer navigates, through an
        /// absolute Prism URI, which replaces the navigation stack with the dashboard page.
        /// </summary>
        void CloseServiceMethod(object obj)
        {


            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertError, ApplicationResource.exitmessage, ApplicationResource.Yes, ApplicationResource.No);
                if (result)
                {
                    await AppClient.CurrentContainer.Resolve<Prism.Navigation.PageNavigationService>().NavigateAsync(new Uri("/DashboardPage", UriKind.Absolute));
                }
            });

        }

        /// <summary>
        /// Checks with reflection that every form property named in validationscope has non-blank
        /// text. It returns that result, plus the localized label of the first blank property or an
        /// empty string. Names that match no property are ignored, and if none match, All over the
        /// empty sequence gives true. A non-null number such as 0 becomes the text "0" and so
        /// counts as filled. That is why step one also tests the issue country and the year count
        /// itself.
        /// </summary>
        public Tuple<bool, string> ScopeValidation(WhomtoConcernUiModel _whomtoconcern, ObservableCollection<string> validationscope)
        {
            //the fucntion return a string (the missinig filed name) to handle missing feild carefully in ui part: 

            var response = _whomtoconcern.GetType().GetProperties()
             .Where(x => validationscope.Contains(x.Name))
             .Select(c => !String.IsNullOrWhiteSpace(c?.GetValue(_whomtoconcern)?.ToString()))
             .All(p => p);


            // A second pass over the same properties collects the names of the blank ones, so the
            // first of them can serve as the key for the message.
            var properties = _whomtoconcern.GetType().GetProperties()
             .Where(x => String.IsNullOrWhiteSpace(x?.GetValue(_whomtoconcern)?.ToString()) && validationscope.Contains(x.Name))
             .Select(c => c.Name).ToList();

            // The property name is used as a resource key in the current ApplicationResource
            // culture. If the key has no entry, GetString gives null and the alert shows only the
            // generic message.
            var result = properties != null && properties.Any() ? ApplicationResource.ResourceManager?.GetString(properties?.FirstOrDefault(), ApplicationResource.Culture) : string.Empty;
            return System.Tuple.Create<bool, string>(response, result);

        }
        /// <summary>
        /// async void command handler. The three step blocks are separate ifs, but each needs a
        /// different parameter string, so at most one of them runs per call. Exceptions from any
        /// step, including failed posts and navigation, end up in the catch below and are only
        /// written to the console.
        /// </summary>
        async void WhomtoConcernExcute(object decisive)
        {
            try
            {
                ObservableCollection<string> validationscope = new ObservableCollection<string>();
                //validation part 
                if (decisive is string stepOne && string.Equals(stepOne, "1", StringComparison.OrdinalIgnoreCase))
                {
                    // Property names checked by reflection for the first page. They must match the
                    // form model's property names exactly, because Contains uses ordinal string
                    // equality.
                    validationscope = new ObservableCollection<string>() { "CurrentEducationalInstitutionName", "CurrentStudyLevel", "CurrentMajor", "IssueCountry", "currentNumberOfYears" };
                    var result = ScopeValidation(whomtoConcernUi, validationscope);// scope validation fucntion 
                    bool Response = result.Item1;
                    string missingfeild = result.Item2; // missing atributes to help when missing 
                    // Even when the reflection check passes, the issue country selection and the
                    // year count are checked directly before moving on.
                    if (Response)
                    {
                        if (SelectIssueCountry == null)
                        {
                            await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.IssueCountry, ApplicationResource.OK);
                            return;
                        }
                        if (string.IsNullOrWhiteSpace(whomtoConcernUi.CurrentNumberOfYears))
                        {
                            await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.currentNumberOfYears, ApplicationResource.OK);
                            return;
                        }
                        // The second page gets this same instance, so its bindings edit the same
                        // form and selections.
                        await Navigation.PushModalAsync(new WhomToConcernPage2(this));
                    }
                    else
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + "  " + missingfeild, ApplicationResource.OK);
                    }
                }

                // Step two checks each numeric id for 0, meaning nothing was chosen, and each text
                // count for blank. The first failure shows its field label and stops.
                if (decisive is string stepTwo && string.Equals(stepTwo, "2", StringComparison.OrdinalIgnoreCase))
                {

                    if (whomtoConcernUi.StudyType == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.TypeofStudy, ApplicationResource.OK);
                        return;
                    }

                    if (whomtoConcernUi.StudyCountry == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.StudyCountry, ApplicationResource.OK);
                        return;
                    }

                    if (whomtoConcernUi.StudyEducationalInstitutionId == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.EducetionalInstetuation, ApplicationResource.OK);
                        return;
                    }

                    if (whomtoConcernUi.StudyLevel == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.StudyLevel, ApplicationResource.OK);
                        return;
                    }

                    if (whomtoConcernUi.StudyMajorId == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.Major, ApplicationResource.OK);
                        return;
                    }

                    // A sub major is optional: when no sub major item is selected, the text "0" is
                    // sent in its place.
                    if (SelectSubMajor == null)
                    {
                        whomtoConcernUi.StudySubMajor = "0";
                    }

                    if (string.IsNullOrWhiteSpace(whomtoConcernUi.NumberOfYears))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.NumberofYears, ApplicationResource.OK);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(whomtoConcernUi.NumberOfCreditHours))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.NumberOfCreditHours, ApplicationResource.OK);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(whomtoConcernUi.NumberOfSemesters))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.Numberofsemester, ApplicationResource.OK);
                        return;
                    }

                    if (whomtoConcernUi.Programme == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.Programme, ApplicationResource.OK);
                        return;
                    }


                    // The third page opens first, and then nationality and gender are filled only
                    // if they are still empty. LoadNationality is async void, so its list can
                    // arrive after the page is shown.
                    await Navigation.PushModalAsync(new WhomToConcernPage3(this));

                    if (NationalityList.Count == 0)
                        LoadNationality();
                    if (GenderList?.Count == 0)
                        LoadGender();
                }
                // Step three validates the applicant fields in order and then submits. Each failed
                // check shows an alert and returns before anything is posted.
                if (decisive is string stepThree && string.Equals(stepThree, "3", StringComparison.OrdinalIgnoreCase))
                {


                    if (string.IsNullOrWhiteSpace(whomtoConcernUi.ApplicantName))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.ApplicantName, ApplicationResource.OK);
                        return;
                    }

                    if (SelectMobileCode == null)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumberCode, ApplicationResource.OK);
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(whomtoConcernUi.MobileNumber))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.MobileNumber, ApplicationResource.OK);
                        return;
                    }

                    // The typed number must be exactly 7 characters, separate from the code chosen
                    // in SelectMobileCode.
                    if (whomtoConcernUi.MobileNumber.Length != 7)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.validation_Mobile, ApplicationResource.OK);
                        return;
                    }
                    // The code id and the number are joined without a separator, e.g. "123" +
                    // "4567890" gives "1234567890", and that whole string is what isValidMobile
                    // checks.
                    if (!(ValidationUtils.isValidMobile(whomtoConcernUi.MobileNumberCode + whomtoConcernUi.MobileNumber)))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.Validation_ValidmobileNumber, ApplicationResource.OK);
                        return;
                    }

                    if (whomtoConcernUi.Gender == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.Gender, ApplicationResource.OK);
                        return;
                    }

                    // Null or empty is refused first, so the length check that follows can read
                    // Length safely.
                    if (string.IsNullOrEmpty(whomtoConcernUi.identityNumber))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.EmirateID, ApplicationResource.OK);
                        return;
                    }

                    // Any identity number whose length is not exactly 18 characters is rejected
                    // with its own message.
                    if (whomtoConcernUi.identityNumber.Length != 18)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.Valid_emirateid, ApplicationResource.OK);

                        return;
                    }


                    if (string.IsNullOrEmpty(whomtoConcernUi.Email))
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.Email, ApplicationResource.OK);
                        return;
                    }


                    if (whomtoConcernUi.Nationality == 0)
                    {
                        await CustomAlert.DisplayAlert(
                              AlertTypeEnum.Error,
                              ApplicationResource.AlertInfo,
                              ApplicationResource.GmMessage + " " + ApplicationResource.Nationality, ApplicationResource.OK);
                        return;
                    }



                    // Returns without posting when the page is already marked busy, so a second
                    // tap while a request runs does not post again.
                    if (PageIsBusy) return;
                    var whomtoconcernsubmit = GetCreateJsonModel();
                    if (whomtoconcernsubmit == null)
                        return;
                    whomtoConcernWebRequest = WhomtoConcernWebRequest.Instance;
                    // The post is attempted only when a request object comes back; a null request
                    // ends step three silently.
                    var createRequest = whomtoConcernWebRequest.PoatWhomeTosubmit(whomtoconcernsubmit);
                    if (createRequest != null)
                    {
                        // Shows the loader while posting. On success, the second item of the
                        // result carries the applicationId that is passed on.
                        var createresult = await HandleWebRequest(createRequest, showLoader: true, ApplicationResource.Loading);
                        if (createresult.Item1)
                        {
                            // Opens the happiness meter on the main thread with the service type
                            // number as text and the new application id, flagged as neither a
                            // payment nor a general service.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushModalAsync(new HappinessMeterView(((int)ServieTypes.WhometoConcern).ToString(), createresult.Item2.applicationId, isPayment: false, isGeneral: false, crmId: null));
                            });
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }




        /// <summary>
        /// Fire-and-forget load of nationalities from the lookups service; a failed or thrown
        /// request leaves NationalityList as it was.
        /// </summary>
        async void LoadNationality()
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcerNationality();
                if (whomtoconcernRequest != null)
                {
                    var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                    if (whomtoConcernresult.Item1)
                    {
                        NationalityList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Third link of the appearing chain. It fills the study countries and then, if programmes
        /// are still empty, awaits Loadprograms.
        /// </summary>
        async Task LoadStudyCountry()
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetstudyCountries();
                if (whomtoconcernRequest != null)
                {
                    var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                    if (whomtoConcernresult.Item1)
                    {
                        StudyCountryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                        // The empty check stops the chain once a list is filled, so later
                        // appearings skip requests for lists already loaded.
                        if (ProgramList.Count == 0)
                            await Loadprograms();

                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Second link of the chain. It has no try of its own; it is awaited inside
        /// LoadIssueCountry's try, so its exceptions are swallowed there.
        /// </summary>
        private async Task LoadEductionalInst()
        {
            var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcerEductionalInstetution();
            if (whomtoconcernRequest != null)
            {
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                if (whomtoConcernresult.Item1)
                {
                    EductionalList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                    // Continues the chain to the study countries only while that list is still
                    // empty.
                    if (StudyCountryList.Count == 0)
                        await LoadStudyCountry();
                }
            }
        }

        /// <summary>
        /// Called from Selectstudylevel with the current institution and level. It replaces
        /// MajorList with the response and leaves the list as it was when the request fails.
        /// </summary>
        async void LoadMajor(int eductionalid, int studylevel)
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcerMajor(eductionalid, studylevel);
                if (whomtoconcernRequest != null)
                {
                    var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                    if (whomtoConcernresult.Item1)
                    {
                        MajorList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// First link of the chain started by OnViewAppearing. It uses the same countries lookup as
        /// LoadStudyCountry, so both lists hold the same entries, and it goes on to the
        /// institutions if they are empty.
        /// </summary>
        private async Task LoadIssueCountry()
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetstudyCountries();
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                if (whomtoConcernresult.Item1)
                {
                    IssueCountryList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                    if (EductionalList.Count == 0)
                        await LoadEductionalInst();

                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Called from SelectMajor with the three ids that key a sub major list. Failures are
        /// swallowed, leaving the previous SubMajorList.
        /// </summary>
        async void LoadSubMajor(int eductionalid, int levelid, int majorid)
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcerSubMajor(eductionalid, levelid, majorid);
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                if (whomtoConcernresult.Item1)
                {
                    SubMajorList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills the mobile code list. OnViewAppearing awaits this before fetching the profile, so
        /// GetUserProfileData can find the code that matches the profile's number.
        /// </summary>
        private async Task LoadMobilecode()
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcerMobileCode();
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                if (whomtoConcernresult.Item1)
                {
                    MobileCodeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Builds gender locally rather than fetching it. The first entry is a placeholder with id
        /// "0", so selecting it leaves Gender at 0 and step three refuses it. Both name fields use
        /// the same localized resource text.
        /// </summary>
        void LoadGender()
        {
            try
            {
                List<LookupsJsonModel> list = new List<LookupsJsonModel>{
                     new LookupsJsonModel{arabicName=ApplicationResource.Gender,englishName=ApplicationResource.Gender,id="0"},
                      new LookupsJsonModel{arabicName=ApplicationResource.Male,englishName=ApplicationResource.Male,id="1"},
                      new LookupsJsonModel{arabicName=ApplicationResource.Female,englishName=ApplicationResource.Female,id="2"},

                    };
                GenderList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(list));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Last link of the chain, reached from Loadprograms when study types are still empty.
        /// </summary>
        private async Task Loadstudytype()
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcerstudytype();
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
                if (whomtoConcernresult.Item1)
                {
                    StudytypeList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one shows the loader, because it runs after a user pick
        /// rather than inside the appearing busy state.
        /// </summary>
        async void Loadstudylevel(int eductionalid)
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcernstudylevel(eductionalid);
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest, showLoader: true, ApplicationResource.Loading);
                if (whomtoConcernresult.Item1)
                {
                    StudylevelList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fourth link of the chain. It fills programmes and then awaits Loadstudytype if that list
        /// is still empty.
        /// </summary>
        private async Task Loadprograms()
        {
            try
            {
                var whomtoconcernRequest = _lookupsWebRequests.GetWhomTocConcernPrograms();
                var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);

                if (whomtoConcernresult.Item1)
                {
                    ProgramList = new ObservableCollection<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(whomtoConcernresult.Item2.list));
                    if (StudytypeList.Count == 0)
                        await Loadstudytype();
                }

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Turns the validated form into the request model, writing every numeric id and count as
        /// text via ToString. The institution name comes from the selected lookup item, while the
        /// other names come from the form. Phone, fax and notes are copied as entered, since no
        /// step checks them.
        /// </summary>
        WhomtoConcernJsonModel GetCreateJsonModel()
        {

            var data = new WhomtoConcernJsonModel()
            {
                currentEducationalInstitutionName = WhomtoConcernUi.CurrentEducationalInstitutionName,
                currentStudyLevel = WhomtoConcernUi.CurrentStudyLevel,
                currentMajor = WhomtoConcernUi.CurrentMajor,
                issueCountryId = WhomtoConcernUi.IssueCountry.ToString(),
                currentNumberOfYears = WhomtoConcernUi.CurrentNumberOfYears.ToString(),
                studyTypeId = WhomtoConcernUi.StudyType.ToString(),
                studyCountryId = WhomtoConcernUi.StudyCountry.ToString(),
                studyEducationalInstitutionId = WhomtoConcernUi.StudyEducationalInstitutionId.ToString(),
                studyEducationalInstitutionName = SelectEductionalInstitution.Name,
                studyLevelId = WhomtoConcernUi.StudyLevel.ToString(),
                studyMajor = WhomtoConcernUi.StudyMajor,
                studyMajorId = WhomtoConcernUi.StudyMajorId.ToString(),
                studySubMajor = WhomtoConcernUi.StudySubMajor,
                studyNumberOfYears = WhomtoConcernUi.NumberOfYears.ToString(),
                studyNumberOfCreditHours = WhomtoConcernUi.NumberOfCreditHours.ToString(),
                studyNumberOfSemesters = WhomtoConcernUi.NumberOfSemesters.ToString(),
                studyProgramId = WhomtoConcernUi.Programme.ToString(),
                applicantName = WhomtoConcernUi.ApplicantName,
                mobileNumber = WhomtoConcernUi.MobileNumber,
                mobileNumberCode = WhomtoConcernUi.MobileNumberCode,
                phoneNumber = WhomtoConcernUi.PhoneNumber,
                fax = WhomtoConcernUi.Fax,
                genderId = WhomtoConcernUi.Gender.ToString(),
                idNumber = WhomtoConcernUi.identityNumber,
                nationalityId = WhomtoConcernUi.Nationality.ToString(),
                notes = WhomtoConcernUi.Remarks,
            };
            return data;
        }


        /// <summary>
        /// async void override. The busy state covers the whole load. The issue country chain runs
        /// first, then the mobile codes, then the profile, each awaited in turn, and each is
        /// skipped when its data is already present.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();
            ChangeBusyStatus(true, ApplicationResource.Loading);

            if (IssueCountryList.Count == 0)
                await LoadIssueCountry();

            if (MobileCodeList.Count == 0)
                await LoadMobilecode();
            // Fetching the profile only while it is missing matters because GetUserProfileData
            // replaces the whole form; doing it on every appearing would wipe what the user
            // entered.
            if (UserProfileData.userProfile == null)
            {
                await GetUserProfileData();
            }
            ChangeBusyStatus(false);
        }

        /// <summary>
        /// On success it stores the profile and starts a fresh form with the email, name and number
        /// taken from it. On failure it keeps the current form and fills only the email from
        /// Settings. An exception thrown here is not caught in this method.
        /// </summary>
        public async Task GetUserProfileData()
        {
            var whomtoconcernRequest = _lookupsWebRequests.GetServiceUserProfile();

            var whomtoConcernresult = await HandleWebRequest(whomtoconcernRequest);
            if (whomtoConcernresult.Item1)
            {
                UserProfileData = UserSerrviceProfileDetailsUiModel.GetUiFromJsonModel(whomtoConcernresult.Item2);
                WhomtoConcernUi = new WhomtoConcernUiModel();
                WhomtoConcernUi.Email = UserProfileData.userProfile.email;
                WhomtoConcernUi.ApplicantName = UserProfileData.userProfile.studentName;

                // The full contact number is stored first, so it stays in place when the split
                // below fails.
                WhomtoConcernUi.MobileNumber = UserProfileData.userProfile.contactNo;

                try
                {
                    // Splits the contact number into a three-character code and the seven
                    // characters after it. Example: "1234567890" gives code "123" and number
                    // "4567890". A shorter or null number throws, the catch swallows it, and the
                    // full number from above stays.
                    var MobileNumberCode = UserProfileData.userProfile.contactNo.Substring(0, 3);
                    var MobileNumber = UserProfileData.userProfile.contactNo.Substring(3, 7);

                    // Selects the mobile code item whose id equals the split code. If none
                    // matches, FirstOrDefault gives null and the setter ignores it, so the earlier
                    // selection stays.
                    SelectMobileCode = MobileCodeList?.FirstOrDefault(x => x.id == MobileNumberCode);
                    WhomtoConcernUi.MobileNumber = MobileNumber;

                }
                catch (Exception ex)
                {
                }

            }
            else
            {
                // Applies to the form that is already in place, since no new form is created when
                // the profile request fails.
                WhomtoConcernUi.Email = Settings.email;
            }
        }
        #endregion



    }

}
