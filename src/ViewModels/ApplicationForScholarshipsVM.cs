/*
 * Holds the state behind a multi-section scholarship application form: a backing field for each
 * answer, a lookup list for each dropdown, visibility flags for conditional sections, and the
 * commands the view binds to. The constructor stores the service and application identifiers,
 * turns the incoming status into two flags (whether fields can be edited and whether documents can
 * be resubmitted), calls SetupCommands, and then seeds four high-school subject lists with fixed
 * row counts and required markers. Public list and flag properties write through the base class's
 * SetProperty. The application model starts with SourceChannel 2, one blank language test and two
 * blank references.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Navigation;
using JaldeZo.Model.Scholarship;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        #region loop - Radio button - 2
        /// <summary>
        /// Dropdown selections are held as LookupsUiModel objects rather than ids; each stays null
        /// until the user picks a value or a draft fills it.
        /// </summary>
        Model.UiModels.LookupsUiModel _applicationTerm;
        Model.UiModels.LookupsUiModel _scholarshipTransferStatus;
        Model.UiModels.LookupsUiModel _scholarshipTransferLocation;
        Model.UiModels.LookupsUiModel _scholarshipTransferSponsorBy;
        /// <summary>
        /// Free-text transfer answers are plain strings, including credit hours, so no numeric
        /// parsing or range check happens in these fields.
        /// </summary>
        string _scholarshipTransferSponsorName;
        string _scholarshipTransferUniversityName;
        string _scholarshipTransferStudentId;
        Model.UiModels.LookupsUiModel _scholarshipTransferDegree;
        string _scholarshipTransferMajor;
        string _scholarshipTransferCreditHours;
        string _scholarshipTransferReason;
        // Applied Scholarship - Loop 4 + 6
        Model.UiModels.LookupsUiModel _appliedScholarshipEarly;
        /// <summary>
        /// Paired with the free-text field below, which holds the user's own wording when the
        /// chosen status does not cover their case.
        /// </summary>
        Model.UiModels.LookupsUiModel _appliedApplicationStatus;
        string _appliedApplicationStatusOther;
        // Loop 6
        Model.UiModels.LookupsUiModel _underELLATECScholarship;
        /// <summary>
        /// ELLATEC details are entered as free text rather than picked from lookups, apart from the
        /// status selection.
        /// </summary>
        string _ellatecScholarshipId;
        string _ellatecScholarshipCountry;
        string _ellatecScholarshipUniversityName;
        string _ellatecScholarshipMajor;
        Model.UiModels.LookupsUiModel _ellatecScholarshipStatus;
        string _ellatecScholarshipStatusOther;
        // Loop 2
        Model.UiModels.LookupsUiModel _acceptedInUniversity;
        /// <summary>
        /// Country, university, degree level and field of study are separate selections, each with
        /// its own list further down in the class.
        /// </summary>
        Model.UiModels.LookupsUiModel _countryOfStudy;
        Model.UiModels.LookupsUiModel _universityName;
        Model.UiModels.LookupsUiModel _degreeLevel;
        Model.UiModels.LookupsUiModel _fieldOfStudy;
        /// <summary>
        /// Admission-offer major and years of study are entered as text, so a value like "4" is
        /// stored as the string, not as a number.
        /// </summary>
        string _admissionOfferMajor;
        string _yearsOfStudy;
        /// <summary>
        /// Nullable dates let "no date chosen yet" be told apart from an actual date, which a
        /// non-nullable DateTime could not express.
        /// </summary>
        System.DateTime? _studyStartDate;
        System.DateTime? _studyExpectedGraduationDate;
        Model.UiModels.LookupsUiModel _alreadyEnrolled;
        // Loop 9
        string _greScore;
        Model.UiModels.LookupsUiModel _anyLanguageProficiency;
        // Visibility
        bool _showTransferLocation, _showTransferReason, _showAllTransferFields;
        bool _showTransferSponsorName, _showAppliedApplicationStatus, _showAppliedApplicationStatusOther;
        bool _showELLATECScholarshipFields, _showELLATECScholarshipStatusOther;
        bool _showLanguageTests, _showReferences, _showGREScore;
        /// <summary>
        /// Like the other flags, these two start false.
        /// </summary>
        bool _showScholarshipTransferDegree, _showFieldOfStudy;

        #endregion

        // Lookups
        Model.UiModels.LookupsUiModel _academicYear;
        // Section 3: Personal Details
        string _nameArabic, _nameEnglish;
        /// <summary>
        /// Personal-details selections start as null, meaning nothing has been chosen yet.
        /// </summary>
        Model.UiModels.LookupsUiModel _gender;
        Model.UiModels.LookupsUiModel _nationalServiceStatus;
        /// <summary>
        /// Null until a birth date is picked.
        /// </summary>
        System.DateTime? _dateOfBirth;
        string _placeOfBirth;
        string _passportNo;
        Model.UiModels.LookupsUiModel _passportPlaceOfIssue;
        /// <summary>
        /// Issue and expiry dates share one declaration; both start null, so there is no value to
        /// compare until both are set.
        /// </summary>
        System.DateTime? _passportDateOfIssue, _passportDateOfExpiry;
        string _passportUnifiedNo;
        /// <summary>
        /// Identity and document numbers are stored as strings, so the digits are kept exactly as
        /// typed and nothing is parsed into a number.
        /// </summary>
        string _alEdhbara, _emirateId, _familyBookNo, _familyId, _townId;
        Model.UiModels.LookupsUiModel _maritalStatus;
        /// <summary>
        /// Dependent counts are held as text rather than integers.
        /// </summary>
        string _marriedDependents;
        Model.UiModels.LookupsUiModel _travelWithDependents;
        string _numberOfDependentsTraveling;
        /// <summary>
        /// These dependent and national-service flags also start false, so those inputs begin
        /// hidden.
        /// </summary>
        bool _showNationalServiceStatus, _showNumberOfDependentsTraveling;
        bool _showMarriedDependents, _showTravelWithDependents;

        // Section 4: Contact Info
        string _studentEmail;
        /// <summary>
        /// Phone numbers are split into a dial-code selection and a separate text number for each
        /// contact.
        /// </summary>
        Model.UiModels.LookupsUiModel _mobileCode;
        string _mobileNo;
        Model.UiModels.LookupsUiModel _alternativeMobileCode;
        string _alternativeMobileNo;
        string _legalGuardianName;
        Model.UiModels.LookupsUiModel _legalGuardianRelationship;
        /// <summary>
        /// Free-text relationship used when the chosen guardian relationship needs wording of its
        /// own.
        /// </summary>
        string _legalGuardianRelationshipOther;
        string _legalGuardianEmail;
        string _emergencyContactName;
        Model.UiModels.LookupsUiModel _emergencyContactRelationship;
        Model.UiModels.LookupsUiModel _emergencyContactMobileCode;
        string _emergencyContactMobileNo;
        Model.UiModels.LookupsUiModel _legalGuardianPhoneCode;
        string _legalGuardianPhoneNo;
        Model.UiModels.LookupsUiModel _residenceEmirate;
        string _residenceCity;
        /// <summary>
        /// Guardian, guardian-relationship-other and emergency-contact groups all start hidden.
        /// </summary>
        bool _showLegalGuardian, _showLegalGuardianRelationshipOther, _showEmergencyContactFields;

        // Section 5: Disability
        Model.UiModels.LookupsUiModel _isDisabled;
        /// <summary>
        /// The description and its visibility flag start empty and false, so the description input
        /// is hidden at first.
        /// </summary>
        string _disabilityDescription;
        bool _showDisabilityDescription;

        // Section 8: High School
        Model.UiModels.LookupsUiModel _highSchoolIssueCountry;
        Model.UiModels.LookupsUiModel _highSchoolSchoolType;
        /// <summary>
        /// Typed text that goes with the school-type selection when the list choice needs the
        /// user's own wording.
        /// </summary>
        string _highSchoolSchoolTypeOther;
        /// <summary>
        /// Two school-name fields: a lookup selection for schools inside the UAE and free text for
        /// schools outside it.
        /// </summary>
        Model.UiModels.LookupsUiModel _highSchoolSchoolNameInsideUAE;
        string _highSchoolSchoolNameOutsideUAE;
        Model.UiModels.LookupsUiModel _highSchoolStudySystem;
        /// <summary>
        /// The grade-12 average is stored as text and is not parsed here.
        /// </summary>
        string _highSchoolG12Average;
        Model.UiModels.LookupsUiModel _highSchoolZone;
        string _highSchoolExitYear;
        Model.UiModels.LookupsUiModel _highSchoolIsEqualized;
        /// <summary>
        /// Each EmSAT score is its own string, one per subject, with no numeric check at this
        /// level.
        /// </summary>
        string _emSATEnglish, _emSATMath, _emSATPhysics, _emSATChemistry, _emSATBiology, _emSATArabic, _emSATComputerScience;

        /// <summary>
        /// Like the other flags, these high-school flags begin false.
        /// </summary>
        bool _showHighSchoolSchoolTypeOther;
        bool _showHighSchoolSchoolNameInsideUAE, _showHighSchoolSchoolNameOutsideUAE;
        bool _showBachelorFields, _showMastersFields;
        /// <summary>
        /// Flags for the IB, British-system, EmSAT and grade-12-average groups; all start false.
        /// </summary>
        bool _showIBSubjects, _showBritishSubjects, _showEmSAT, _showHighSchoolG12Average;

        // Subject collections for Loop 7 / 14 / 15 / 16
        List<HighschoolSubject> _ibSubjects;
        List<HighschoolSubject> _oSubjects;
        List<HighschoolSubject> _asSubjects;
        List<HighschoolSubject> _aSubjects;

        // Bachelor University
        string _graduationInstituteName;
        /// <summary>
        /// Bachelor details mix free text (institute, specialization, GPA, year) with lookup
        /// selections (country, sponsor, equalization).
        /// </summary>
        Model.UiModels.LookupsUiModel _graduationInstituteCountry;
        Model.UiModels.LookupsUiModel _graduationSponsor;
        string _graduationSpecialization;
        string _graduationCumulativeGPA;
        string _graduationCompletionYear;
        Model.UiModels.LookupsUiModel _graduationIsEqualized;

        // Masters - University
        string _masterInstituteName;
        /// <summary>
        /// Master's details use the same mix of text fields and lookup selections as the bachelor
        /// block.
        /// </summary>
        Model.UiModels.LookupsUiModel _masterInstituteCountry;
        Model.UiModels.LookupsUiModel _masterSponsor;
        string _masterSpecialization;
        string _masterCumulativeGPA;
        string _masterCompletionYear;
        Model.UiModels.LookupsUiModel _masterIsEqualized;

        // Section 9: Employment
        Model.UiModels.LookupsUiModel _areYouEmployed;
        /// <summary>
        /// Employment answers are strings except for the yes/no and category selections.
        /// </summary>
        string _employerName;
        Model.UiModels.LookupsUiModel _employerType;
        string _yearsOfExperience;
        string _managerName;
        string _designation;
        string _officePhone;
        string _officeEmail;
        Model.UiModels.LookupsUiModel _studyLeaveStatus;
        string _studyLeavePlan;
        Model.UiModels.LookupsUiModel _employerNOC;
        Model.UiModels.LookupsUiModel _studyMode;
        /// <summary>
        /// Study-leave start and end dates are nullable and start null.
        /// </summary>
        System.DateTime? _studyLeaveStartDate;
        System.DateTime? _studyLeaveEndDate;
        Model.UiModels.LookupsUiModel _studyLeaveType;
        /// <summary>
        /// Both employment flags start false, hiding the employment and study-leave-plan inputs at
        /// first.
        /// </summary>
        bool _showEmploymentFields, _showStudyLeavePlan;


        // Service and Application IDs
        string ServiceId { get; set; }
        string CRMApplicationId { get; set; }
        string OrderNumber { get; set; }
        string BackendRequestId { get; set; }
        /// <summary>
        /// No initializer, so this field is null until something assigns a list.
        /// </summary>
        List<Model.UiModels.DocumentUIModel> attachments;
        /// <summary>
        /// Holds the last saved draft as a string; it is null until set.
        /// </summary>
        string LastSavedDraft { get; set; }

        // Form state flags
        bool _draftLoaded = false;
        /// <summary>
        /// Backing fields for the status-driven flags, set through their properties in the
        /// constructor.
        /// </summary>
        bool _editFieldsEnabled;
        bool _canResubmitDocs;
        /// <summary>
        /// Null until the Lookups property is assigned.
        /// </summary>
        Model.Scholarship.ScholarshipLookupsModel _lookups;

        /// <summary>
        /// The order matters: identifiers and status are stored first, then the flags, then
        /// SetupCommands, then the subject rows are built. applicationId and backendRequestId
        /// default to null, and status defaults to New.
        /// </summary>
        public ApplicationForScholarshipsVM(string title, string serviceId, string applicationId = null, Enums.ServiceStatusEnum status = Enums.ServiceStatusEnum.New, string backendRequestId = null)
        {
            Title = title;
            ServiceId = serviceId;
            CRMApplicationId = applicationId;
            ApplicationStatus = status;
            BackendRequestId = backendRequestId;

            // Status maps to two flags. New or Draft gives an editable form with no resubmission.
            // Approved, Rejected or InProgress gives a read-only form with document resubmission
            // allowed. Any other status gives neither, for example read-only with no resubmission.
            switch (status)
            {
                case Enums.ServiceStatusEnum.New:
                case Enums.ServiceStatusEnum.Draft:
                    EditFieldsEnabled = true;
                    CanResubmitDocs = false;
                    break;
                case Enums.ServiceStatusEnum.Approved:
                case Enums.ServiceStatusEnum.Rejected:
                case Enums.ServiceStatusEnum.InProgress:
                    EditFieldsEnabled = false;
                    CanResubmitDocs = true;
                    break;
                default:
                    EditFieldsEnabled = false;
                    CanResubmitDocs = false;
                    break;
            }

            // Runs after the edit and resubmit flags are assigned, so both already hold their
            // status-based values when SetupCommands executes.
            SetupCommands();

            // IB subjects (Loop 7): all required, HL grades
            _ibSubjects = new List<HighschoolSubject>();
            // Six IB rows with Ids 1 to 6, all GradeType 4 and all required.
            for (int i = 1; i <= 6; i++)
                _ibSubjects.Add(new HighschoolSubject { Id = i, GradeType = 4, IsRequired = true });

            // O-Level subjects (Loop 15): First 5 required
            _oSubjects = new List<HighschoolSubject>();
            // Seven O-Level rows. IsRequired is i <= 5, so rows 1 to 5 are required and rows 6 and
            // 7 are optional.
            for (int i = 1; i <= 7; i++)
                _oSubjects.Add(new HighschoolSubject { Id = i, GradeType = 1, IsRequired = i <= 5 });

            // AS-Level subjects (Loop 14): First 2 required
            _asSubjects = new List<HighschoolSubject>();
            // Six AS-Level rows with GradeType 2. Only rows 1 and 2 pass i <= 2, so rows 3 to 6
            // are optional.
            for (int i = 1; i <= 6; i++)
                _asSubjects.Add(new HighschoolSubject { Id = i, GradeType = 2, IsRequired = i <= 2 });

            // A-Level subjects (Loop 16)
            _aSubjects = new List<HighschoolSubject>();
            // Four A-Level rows with GradeType 3, all optional.
            for (int i = 1; i <= 4; i++)
                _aSubjects.Add(new HighschoolSubject { Id = i, GradeType = 3, IsRequired = false });
        }

        /// <summary>
        /// A plain auto-property with no change notification. Assigning it after construction does
        /// not recompute EditFieldsEnabled or CanResubmitDocs, because only the constructor's
        /// switch derives them.
        /// </summary>
        public Enums.ServiceStatusEnum ApplicationStatus { get; set; }

        /// <summary>
        /// Set from the status in the constructor; true only for New or Draft.
        /// </summary>
        public bool EditFieldsEnabled
        {
            get => _editFieldsEnabled;
            set => SetProperty(ref _editFieldsEnabled, value);
        }

        /// <summary>
        /// Set from the status in the constructor; true only for Approved, Rejected or InProgress.
        /// </summary>
        public bool CanResubmitDocs
        {
            get => _canResubmitDocs;
            set => SetProperty(ref _canResubmitDocs, value);
        }

        /// <summary>
        /// Writes go through SetProperty, unlike ApplicationStatus.
        /// </summary>
        public Model.Scholarship.ScholarshipLookupsModel Lookups
        {
            get => _lookups;
            set => SetProperty(ref _lookups, value);
        }

        /// <summary>
        /// The getter returns the field initialized further down, so it is never null unless null
        /// is assigned explicitly.
        /// </summary>
        public Model.Scholarship.ScholarshipApplication ApplicationModel
        {
            get => _applicationModel;
            set => SetProperty(ref _applicationModel, value);
        }

        /// <summary>
        /// SetProperty only sees the list reference being replaced. Adding items to the existing
        /// List&lt;T&gt; raises no collection events, so new items reach the view only when a new
        /// list is assigned.
        /// </summary>
        public List<Model.UiModels.LookupsUiModel> DegreeMainList
        {
            get => _degreeMainList;
            set => SetProperty(ref _degreeMainList, value);
        }
        /// <summary>
        /// Same rule: assign a new list to publish a change to the term options.
        /// </summary>
        public List<Model.UiModels.LookupsUiModel> ApplicationTermList
        {
            get => _applicationTermList;
            set => SetProperty(ref _applicationTermList, value);
        }
        /// <summary>
        /// Transfer status options, empty until a new list is assigned.
        /// </summary>
        public List<Model.UiModels.LookupsUiModel> ScholarshipTransferStatusList
        {
            get => _scholarshipTransferStatusList;
            set => SetProperty(ref _scholarshipTransferStatusList, value);
        }
        public List<Model.UiModels.LookupsUiModel> ScholarshipTransferLocationList
        {
            get => _scholarshipTransferLocationList;
            set => SetProperty(ref _scholarshipTransferLocationList, value);
        }
        public List<Model.UiModels.LookupsUiModel> ScholarshipTransferSponsorByList
        {
            get => _scholarshipTransferSponsorByList;
            set => SetProperty(ref _scholarshipTransferSponsorByList, value);
        }
        public List<Model.UiModels.LookupsUiModel> ScholarshipTransferDegreeList
        {
            get => _scholarshipTransferDegreeList;
            set => SetProperty(ref _scholarshipTransferDegreeList, value);
        }

        /// <summary>
        /// Starts as the empty list created by its field initializer.
        /// </summary>
        public List<Model.UiModels.LookupsUiModel> AppliedScholarshipEarlyList
        {
            get => _appliedScholarshipEarlyList;
            set => SetProperty(ref _appliedScholarshipEarlyList, value);
        }
        public List<Model.UiModels.LookupsUiModel> AppliedApplicationStatusList
        {
            get => _appliedApplicationStatusList;
            set => SetProperty(ref _appliedApplicationStatusList, value);
        }
        public List<Model.UiModels.LookupsUiModel> UnderELLATECScholarshipList
        {
            get => _underELLATECScholarshipList;
            set => SetProperty(ref _underELLATECScholarshipList, value);
        }
        public List<Model.UiModels.LookupsUiModel> ELLATECScholarshipStatusList
        {
            get => _ellatecScholarshipStatusList;
            set => SetProperty(ref _ellatecScholarshipStatusList, value);
        }
        /// <summary>
        /// Like the others, this list must be replaced, not mutated, for the change to go through
        /// SetProperty.
        /// </summary>
        public List<Model.UiModels.LookupsUiModel> AcceptedInUniversityList
        {
            get => _acceptedInUniversityList;
            set => SetProperty(ref _acceptedInUniversityList, value);
        }
        public List<Model.UiModels.LookupsUiModel> CountryOfStudyList
        {
            get => _countryOfStudyList;
            set => SetProperty(ref _countryOfStudyList, value);
        }
        public List<Model.UiModels.LookupsUiModel> UniversityNameList
        {
            get => _universityNameList;
            set => SetProperty(ref _universityNameList, value);
        }
        public List<Model.UiModels.LookupsUiModel> DegreeLevelList
        {
            get => _degreeLevelList;
            set => SetProperty(ref _degreeLevelList, value);
        }
        public List<Model.UiModels.LookupsUiModel> FieldOfStudyList
        {
            get => _fieldOfStudyList;
            set => SetProperty(ref _fieldOfStudyList, value);
        }
        public List<Model.UiModels.LookupsUiModel> AlreadyEnrolledList
        {
            get => _alreadyEnrolledList;
            set => SetProperty(ref _alreadyEnrolledList, value);
        }

        // Loop 9
        public List<Model.UiModels.LookupsUiModel> AnyLanguageProficiencyList
        {
            // Returns the empty list from its initializer until a list is assigned.
            get => _anyLanguageProficiencyList;
            set => SetProperty(ref _anyLanguageProficiencyList, value);
        }
        /// <summary>
        /// Language test type options; same replace-to-notify rule as the other lists.
        /// </summary>
        public List<Model.UiModels.LookupsUiModel> LanguageTypeList
        {
            get => _languageTypeList;
            set => SetProperty(ref _languageTypeList, value);
        }
        #region Commands
        /// <summary>
        /// Command properties have public setters, so they hold null until something assigns them.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        public ICommand BackButton { get; set; }
        public ICommand CloseService { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand AddLanguageTestCommand { get; set; }
        public ICommand DeleteLanguageTestCommand { get; set; }
        /// <summary>
        /// Expression-bodied, so each read builds a new Command&lt;string&gt;. The command
        /// parameter is used as the URL and handed to Launcher.OpenAsync, which opens it with the
        /// platform's default handler.
        /// </summary>
        public ICommand DownloadTemplateCommand => new Xamarin.Forms.Command<string>(
            async (url) => { await Xamarin.Essentials.Launcher.OpenAsync(url); });
        /// <summary>
        /// Settable like the other commands; null until assigned.
        /// </summary>
        public ICommand ViewNextCommand { get; set; }
        public ICommand ResubmitDocsCommand { get; set; }

        // Backing fields
        private Model.Scholarship.ScholarshipApplication _applicationModel = new Model.Scholarship.ScholarshipApplication
        {
            SourceChannel = 2
        };
        /// <summary>
        /// Every lookup list starts empty rather than null, so bound dropdowns have a list to read
        /// from the start.
        /// </summary>
        private List<Model.UiModels.LookupsUiModel> _degreeMainList = new List<Model.UiModels.LookupsUiModel>();

        // Loop 1
        List<Model.UiModels.LookupsUiModel> _applicationTermList = new List<Model.UiModels.LookupsUiModel>();

        // Loop 2
        List<Model.UiModels.LookupsUiModel> _scholarshipTransferStatusList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _scholarshipTransferLocationList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _scholarshipTransferSponsorByList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _scholarshipTransferDegreeList = new List<Model.UiModels.LookupsUiModel>();

        // Loop 3
        List<Model.UiModels.LookupsUiModel> _appliedScholarshipEarlyList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _appliedApplicationStatusList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _underELLATECScholarshipList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _ellatecScholarshipStatusList = new List<Model.UiModels.LookupsUiModel>();

        // Loop 4
        List<Model.UiModels.LookupsUiModel> _acceptedInUniversityList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _countryOfStudyList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _universityNameList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _degreeLevelList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _fieldOfStudyList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _alreadyEnrolledList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Label text starts from the localized resource string rather than a literal, so it
        /// follows the app's language.
        /// </summary>
        string _studyExpectedGraduationDateText = Resources.ApplicationResource.StudyExpectedGraduationDate;

        // Loop 9
        List<Model.UiModels.LookupsUiModel> _anyLanguageProficiencyList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _languageTypeList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Starts with one blank LanguageTest, so the form shows one test row at first. Unlike the
        /// List fields, an ObservableCollection raises events when items are added or removed.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Model.Scholarship.LanguageTest> _languageTests = new System.Collections.ObjectModel.ObservableCollection<Model.Scholarship.LanguageTest>(
            new List<Model.Scholarship.LanguageTest> { new Model.Scholarship.LanguageTest() }
        );
        /// <summary>
        /// Starts with two blank Reference entries, so two reference rows are present from the
        /// start.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Model.Scholarship.Reference> _references = new System.Collections.ObjectModel.ObservableCollection<Model.Scholarship.Reference>(
            new List<Model.Scholarship.Reference> { new Model.Scholarship.Reference(), new Model.Scholarship.Reference() }
        );

        // Lookup lists for dropdowns
        List<Model.UiModels.LookupsUiModel> _academicYearList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Personal-details dropdown sources, each starting as an empty list.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _genderList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _nationalServiceStatusList = new List<Model.UiModels.LookupsUiModel>();

        /// <summary>
        /// Passport-issue, marital and travel-with-dependents options, each empty at start.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _passportPlaceOfIssueList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _maritalStatusList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _travelWithDependentsList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Dial-code options for the phone inputs.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _mobileCodeList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Guardian relationship and phone-code options.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _legalGuardianRelationshipList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _legalGuardianPhoneCodeList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _emergencyContactRelationshipList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _residenceEmirateList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Disability yes/no options.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _isDisabledList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// High-school dropdown sources, each empty at start.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _highSchoolIssueCountryList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _highSchoolSchoolTypeList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _highSchoolSchoolNameInsideUAEList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _highSchoolStudySystemList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _highSchoolZoneList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _highSchoolIsEqualizedList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Graduation and master's country and equalization options.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _graduationInstituteCountryList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _graduationIsEqualizedList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _masterInstituteCountryList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _masterIsEqualizedList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// Employment dropdown sources start empty.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _areYouEmployedList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _employerTypeList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _studyLeaveStatusList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _employerNOCList = new List<Model.UiModels.LookupsUiModel>();
        List<Model.UiModels.LookupsUiModel> _studyModeList = new List<Model.UiModels.LookupsUiModel>();
        /// <summary>
        /// The last lookup list, for study-leave type; it starts empty like the rest.
        /// </summary>
        List<Model.UiModels.LookupsUiModel> _studyLeaveTypeList = new List<Model.UiModels.LookupsUiModel>();
        #endregion
    }
}
