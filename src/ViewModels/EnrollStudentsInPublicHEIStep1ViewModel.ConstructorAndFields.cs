/*
 * Holds the state behind the first step of a public higher-education enrollment form. That state
 * is one enrollment model, a nationality-category pick, and many lookup collections, most of them
 * paired with a field for the current selection. The fields cover personal and contact details,
 * residence, guardian, school and disability answers, and then three matching blocks for a first,
 * second and third institution preference. Every collection here starts empty and every selection
 * starts as a new object, so no reference field is null right after construction. The constructor
 * records the title, service id, application id and status, and calls SetupCommands as its last
 * step.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {

    /// <summary>
    /// Starts true, as does _IsMotherNationalVisible two lines down, so both flags are on from
    /// construction until something assigns false.
    /// </summary>
    private bool _IsEmiratiVisible = true;
        /// <summary>
        /// Field initializers run before the constructor body, so this model already exists when
        /// the constructor stores the application id. That holds as long as the
        /// EnrollStudentsIPHEIModel property reads this field.
        /// </summary>
        private EnrollStudentsInPublicHEIJsonModel enrollStudentsIPHEIModel = new EnrollStudentsInPublicHEIJsonModel();
        private bool _IsMotherNationalVisible = true;

        /// <summary>
        /// The nationality category uses its own item type, NationalityCategoryJsonModel, not the
        /// lookup types used by the other pickers. Its list holds the same type, so a picked entry
        /// can be kept here exactly as it came from the list.
        /// </summary>
        private NationalityCategoryJsonModel selectNationalityCategory = new NationalityCategoryJsonModel();
        private ObservableCollection<NationalityCategoryJsonModel> nationalituCategoryList= new ObservableCollection<NationalityCategoryJsonModel>();
        /// <summary>
        /// These lists hold LookupsUiModel items and start empty, so a bound picker shows nothing
        /// until they are filled. Clearing and refilling the same instance raises
        /// CollectionChanged. Assigning a new collection straight to the field raises no
        /// notification at all.
        /// </summary>
        private ObservableCollection<LookupsUiModel> nationalityList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> genderList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// Like every selection field in this class, this starts as a new LookupsUiModel rather
        /// than null. Reading its members before the user picks gives the type's default values
        /// instead of throwing. A null test alone therefore cannot tell an untouched selection from
        /// a real pick.
        /// </summary>
        private ObservableCollection<LookupsUiModel> _MaritalStatusList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMaritalStatus = new LookupsUiModel();
        /// <summary>
        /// Student and mother nationality each get their own list instance, separate from
        /// nationalityList. Filling or clearing one of the three leaves the other two unchanged.
        /// </summary>
        private LookupsUiModel selectStudentNationality = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> studentNationalityList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> motherNationalityList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel selectMotherNationality = new LookupsUiModel();
        /// <summary>
        /// The passport type and place-of-issue pairs both use LookupsUiModel. A selection can be
        /// set from its list without any conversion because the item types match.
        /// </summary>
        private LookupsUiModel selectPassportType = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel> passportTypeList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel> _PassportPlaceOfIssueList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectPassportPlaceOfIssue = new LookupsUiModel();
        /// <summary>
        /// The two mobile-code lists are distinct collections with distinct selections,
        /// _selectmobilecode and _selectmobilecode2. Changing the first code's options or choice
        /// does not touch the second.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _mobileCodeList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _selectmobilecode = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _mobileCode2List = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// _EmirateList6 holds LookupsUiModel and has no selection field beside it. This differs
        /// from _EmirateList below, which holds GetEmiratModel and pairs with _SelectedEmirate.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _EmirateList6 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _selectmobilecode2 = new LookupsUiModel();

        /// <summary>
        /// The emirate pair uses GetEmiratModel while the area-of-residence pair uses LookUpData.
        /// These three item types are different classes, so a selection field can only hold an item
        /// of its own list's type.
        /// </summary>
        private ObservableCollection<GetEmiratModel>  _EmirateList = new ObservableCollection<GetEmiratModel>();
        private GetEmiratModel _SelectedEmirate = new GetEmiratModel();
        private ObservableCollection<LookUpData>  _AreaOfResidenceList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectedAreaOfResidence = new LookUpData();
        /// <summary>
        /// The residence and guardian phone codes are kept as separate lists and selections from
        /// the mobile codes above. This lets each phone field carry its own code independently.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _ResidencePhoneCodeList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectResidencePhoneCode = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _GuardianPhoneCodeList = new ObservableCollection<LookupsUiModel>();
        /// <summary>
        /// _viewData is created as an empty SchoshipDataList, and the constructor does not fill it.
        /// </summary>
        private SchoshipDataList _viewData = new SchoshipDataList();
        private LookupsUiModel _SelectGuardianPhoneCode = new LookupsUiModel();
        /// <summary>
        /// The guardian relationship, education and occupation pairs all use LookupsUiModel. Each
        /// starts with an empty list and a blank selection.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _GuardianRelationshipsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectGuardianRelationships = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _GuardianEducationsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectGuardianEducations = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _GuardianOccupationList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectGuardianOccupation = new LookupsUiModel();
        /// <summary>
        /// Only the school-type pair uses LookupsUiModel. The school zone, school, study
        /// certificate and study type pairs below it use LookUpData.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _SchoolTypesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSchoolTypes = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _SchoolJoneList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectSchoolJone = new LookUpData();
        private ObservableCollection<LookUpData>  _SchoolList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectSchool = new LookUpData();
        private ObservableCollection<LookUpData>  _StudyCertificateList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectStudyCertificate = new LookUpData();
        private ObservableCollection<LookUpData>  _StudyTypeList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectStudyType = new LookUpData();
        /// <summary>
        /// The have-any-disability and disability-category pairs hold LookupsUiModel, while the
        /// subcategory pair holds LookUpData. Note that the selection field is declared before its
        /// list in each of these three pairs.
        /// </summary>
        private LookupsUiModel _SelectHaveAnyDisability = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _HaveAnyDisabilityList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectDisabilityCategory = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _DisabilityCategoryList = new ObservableCollection<LookupsUiModel>();
        private LookUpData _SelectDisabilitySubCategory = new LookUpData();
        private ObservableCollection<LookUpData>  _DisabilitySubCategoryList = new ObservableCollection<LookUpData>();
        /// <summary>
        /// The first-preference block starts here and runs to the abroad-countries pair. It has two
        /// preference lists and one _SelectFirstPreference. The later P2 and P3 blocks repeat the
        /// same institution fields with a suffix, so adding or changing an institution field means
        /// doing it in all three blocks to keep them aligned.
        /// </summary>
        private ObservableCollection<LookUpData>  _PreferenceList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _PreferenceList1 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectFirstPreference = new LookUpData();
        /// <summary>
        /// For the Adpoly, Adveti and Fchs entries, the campus lists hold LookupsUiModel while the
        /// program lists hold LookUpData. A campus item cannot be stored in a program selection
        /// field.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AdpolyCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAdpolyCampuses = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _ADPOLYProgramList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectADPOLYProgram = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _AdvetiCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAdvetiCampuses = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _ADVETIProgramList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectADVETIProgram = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _FchsCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectFchsCampuses = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _FCHSProgramList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectFCHSProgram = new LookUpData();
        /// <summary>
        /// For the KU, MBZ, SU and RIT entries, both the campus and program lists hold
        /// LookupsUiModel. This differs from the Adpoly, Adveti and Fchs entries just above.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _KuCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKuCampuses = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _KuProgramsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKuPrograms = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _MbzCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMbzCampuses = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _MbzProgramsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMbzPrograms = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _SuCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSuCampuses = new LookupsUiModel();
        /// <summary>
        /// SU has two program lists and two program selections where the other campus-and-program
        /// entries have one. _SelectSuPrograms2 draws on a separate instance from
        /// _SelectSuPrograms.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _SuProgramsList = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel>  _SuProgramsList2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSuPrograms = new LookupsUiModel();
        private LookupsUiModel _SelectSuPrograms2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _RitCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectRitCampuses = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _RitProgramsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectRitPrograms = new LookupsUiModel();
        /// <summary>
        /// AURAK has three levels: a campus and a majors list holding LookupsUiModel, then a
        /// program list holding LookUpData.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AurakCampusesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAurakCampuses = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _AurakMajorsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAurakMajors = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _AurakProgramList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectAurakProgram = new LookUpData();
        /// <summary>
        /// One housing list sits beside five need-house selections, for UAEU, KU, SU, RIT and
        /// AURAK. Because these are separate fields, each institution's answer is stored on its own
        /// even though there is only one list field.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _HousingsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectUAEUNeedHouse = new LookupsUiModel();
        private LookupsUiModel _SelectKUNeedHouse = new LookupsUiModel();
        private LookupsUiModel _SelectSUNeedHouse = new LookupsUiModel();
        private LookupsUiModel _SelectRITNeedHouse = new LookupsUiModel();
        private LookupsUiModel _SelectAURAKNeedHouse = new LookupsUiModel();

        /// <summary>
        /// One transportation list sits beside three need-transport selections, for KU, RIT and
        /// AURAK only. UAEU and SU have no transport selection in this block.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _TransportationsList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKUNeedTransport = new LookupsUiModel();
        private LookupsUiModel _SelectRITNeedTransport = new LookupsUiModel();
        private LookupsUiModel _SelectAURAKNeedTransport = new LookupsUiModel();

        /// <summary>
        /// UAEU faculties use four separate list instances and three numbered selections. Since the
        /// lists are distinct objects, refilling one faculty list leaves the contents of the others
        /// intact.
        /// </summary>
        private ObservableCollection<LookUpData>  _UAEUFacultiesList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList1 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectUAEUFaculties1 = new LookUpData();
        private LookUpData _SelectUAEUFaculties2 = new LookUpData();
        private LookUpData _SelectUAEUFaculties3 = new LookUpData();

        /// <summary>
        /// UAEU majors use three list instances and three numbered selections, all holding
        /// LookUpData like the faculty fields.
        /// </summary>
        private ObservableCollection<LookUpData>  _UAEUMajorsList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUMajorsList1 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUMajorsList2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectUAEUMajors1 = new LookUpData();
        private LookUpData _SelectUAEUMajors2 = new LookUpData();
        private LookUpData _SelectUAEUMajors3 = new LookUpData();

        /// <summary>
        /// HCT has one college pair, then three division lists with three division selections, and
        /// three major lists with three major selections. All of these hold LookUpData.
        /// </summary>
        private ObservableCollection<LookUpData>  _HCTCollegeList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTCollege = new LookUpData();
        private ObservableCollection<LookUpData> _HCTDivisionList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTDivisionList1 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTDivisionList2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTDivision1 = new LookUpData();
        private LookUpData _SelectHCTDivision2 = new LookUpData();
        private LookUpData _SelectHCTDivision3 = new LookUpData();

        private ObservableCollection<LookUpData> _HCTMajorList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTMajorList1 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTMajorList2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTMajor1 = new LookUpData();
        private LookUpData _SelectHCTMajor2 = new LookUpData();
        private LookUpData _SelectHCTMajor3 = new LookUpData();

        /// <summary>
        /// ZU has one campus pair plus two faculty pairs and two program pairs. The second faculty
        /// and program fields carry a 2 suffix and use their own instances.
        /// </summary>
        private ObservableCollection<LookUpData> _ZUCampusList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUCampus = new LookUpData();
        private ObservableCollection<LookUpData> _ZUFacultyList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _ZUFacultyList2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUFaculty = new LookUpData();
        private LookUpData _SelectZUFaculty2 = new LookUpData();
        private ObservableCollection<LookUpData>  _ZUProgramList = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _ZUProgramList2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUProgram = new LookUpData();
        private LookUpData _SelectZUProgram2 = new LookUpData();

        /// <summary>
        /// The scholarship major-choice and program-choice pairs hold LookUpData.
        /// </summary>
        private ObservableCollection<LookUpData> _ScholarshipMajorChoiceList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectScholarshipMajorChoice = new LookUpData();
        private ObservableCollection<LookUpData> _ScholarshipProgramChoiceList = new ObservableCollection<LookUpData>();
        private LookUpData _SelectScholarshipProgramChoice = new LookUpData();

        /// <summary>
        /// The abroad-countries pair holds LookupsUiModel and is the last field of the
        /// first-preference block.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AbroadCountriesList = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAbroadCountries = new LookupsUiModel();
        /// <summary>
        /// The second-preference block starts here. It has one preference list, where the first
        /// block has two. The institution fields that follow carry a P2 suffix and mirror the first
        /// block in count and item type.
        /// </summary>
        private ObservableCollection<LookUpData>  _PreferenceList2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectSecondPreference = new LookUpData();
        /// <summary>
        /// These P2 campus and program fields match the first block one for one, including Adpoly,
        /// Adveti and Fchs programs as LookUpData and SU's two program lists. They are new
        /// instances, so second-preference choices never share a list or selection object with the
        /// first preference.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AdpolyCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAdpolyCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _ADPOLYProgramListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectADPOLYProgramP2 = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _AdvetiCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAdvetiCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _ADVETIProgramListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectADVETIProgramP2 = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _FchsCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectFchsCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _FCHSProgramListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectFCHSProgramP2 = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _KuCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKuCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _KuProgramsListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKuProgramsP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _MbzCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMbzCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _MbzProgramsListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMbzProgramsP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _SuCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSuCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _SuProgramsListP2 = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel>  _SuProgramsList2P2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSuProgramsP2 = new LookupsUiModel();
        private LookupsUiModel _SelectSuPrograms2P2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _RitCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectRitCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _RitProgramsListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectRitProgramsP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _AurakCampusesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAurakCampusesP2 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _AurakMajorsListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAurakMajorsP2 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _AurakProgramListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectAurakProgramP2 = new LookUpData();
        /// <summary>
        /// The P2 housing and transport fields repeat the first block's pattern. One housing list
        /// goes with five need-house selections, and one transport list goes with three
        /// need-transport selections.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _HousingsListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectUAEUNeedHouseP2 = new LookupsUiModel();
        private LookupsUiModel _SelectKUNeedHouseP2 = new LookupsUiModel();
        private LookupsUiModel _SelectSUNeedHouseP2 = new LookupsUiModel();
        private LookupsUiModel _SelectRITNeedHouseP2 = new LookupsUiModel();
        private LookupsUiModel _SelectAURAKNeedHouseP2 = new LookupsUiModel();

        private ObservableCollection<LookupsUiModel>  _TransportationsListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKUNeedTransportP2 = new LookupsUiModel();
        private LookupsUiModel _SelectRITNeedTransportP2 = new LookupsUiModel();
        private LookupsUiModel _SelectAURAKNeedTransportP2 = new LookupsUiModel();

        /// <summary>
        /// The P2 UAEU faculties again have four lists and three selections, and the majors have
        /// three lists and three selections. This matches the unsuffixed fields of the first block.
        /// </summary>
        private ObservableCollection<LookUpData>  _UAEUFacultiesListP2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList1P2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList2P2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList3P2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectUAEUFaculties1P2 = new LookUpData();
        private LookUpData _SelectUAEUFaculties2P2 = new LookUpData();
        private LookUpData _SelectUAEUFaculties3P2 = new LookUpData();

        private ObservableCollection<LookUpData>  _UAEUMajorsListP2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUMajorsList1P2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUMajorsList2P2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectUAEUMajors1P2 = new LookUpData();
        private LookUpData _SelectUAEUMajors2P2 = new LookUpData();
        private LookUpData _SelectUAEUMajors3P2 = new LookUpData();

        private ObservableCollection<LookUpData>  _HCTCollegeListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTCollegeP2 = new LookUpData();
        private ObservableCollection<LookUpData> _HCTDivisionListP2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTDivisionList1P2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTDivisionList2P2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTDivision1P2 = new LookUpData();
        private LookUpData _SelectHCTDivision2P2 = new LookUpData();
        private LookUpData _SelectHCTDivision3P2 = new LookUpData();

        private ObservableCollection<LookUpData> _HCTMajorListP2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTMajorList1P2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTMajorList2P2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTMajor1P2 = new LookUpData();
        private LookUpData _SelectHCTMajor2P2 = new LookUpData();
        private LookUpData _SelectHCTMajor3P2 = new LookUpData();

        /// <summary>
        /// The P2 ZU fields repeat the first block: one campus pair, and two faculty and two
        /// program pairs.
        /// </summary>
        private ObservableCollection<LookUpData>  _ZUCampusListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUCampusP2 = new LookUpData();
        private ObservableCollection<LookUpData> _ZUFacultyListP2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _ZUFacultyList2P2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUFacultyP2 = new LookUpData();
        private LookUpData _SelectZUFaculty2P2 = new LookUpData();
        private ObservableCollection<LookUpData>  _ZUProgramListP2 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _ZUProgramList2P2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUProgramP2 = new LookUpData();
        private LookUpData _SelectZUProgram2P2 = new LookUpData();

        private ObservableCollection<LookUpData> _ScholarshipMajorChoiceListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectScholarshipMajorChoiceP2 = new LookUpData();
        private ObservableCollection<LookUpData> _ScholarshipProgramChoiceListP2 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectScholarshipProgramChoiceP2 = new LookUpData();

        /// <summary>
        /// The abroad-countries pair closes the second-preference block.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AbroadCountriesListP2 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAbroadCountriesP2 = new LookupsUiModel();
        /// <summary>
        /// The third-preference block starts here, with one preference list and
        /// _SelectThirdPreference. Its institution fields carry a P3 suffix and mirror the P2 block
        /// field for field.
        /// </summary>
        private ObservableCollection<LookUpData>  _PreferenceList3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectThirdPreference = new LookUpData();
        /// <summary>
        /// These P3 campus and program fields are independent instances of the same shape as the
        /// first and second blocks. Filling a third-preference list does not change what the
        /// earlier blocks show.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AdpolyCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAdpolyCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _ADPOLYProgramListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectADPOLYProgramP3 = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _AdvetiCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAdvetiCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _ADVETIProgramListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectADVETIProgramP3 = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _FchsCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectFchsCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _FCHSProgramListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectFCHSProgramP3 = new LookUpData();
        private ObservableCollection<LookupsUiModel>  _KuCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKuCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _KuProgramsListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKuProgramsP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _MbzCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMbzCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _MbzProgramsListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectMbzProgramsP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _SuCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSuCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _SuProgramsListP3 = new ObservableCollection<LookupsUiModel>();
        private ObservableCollection<LookupsUiModel>  _SuProgramsList2P3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectSuProgramsP3 = new LookupsUiModel();
        private LookupsUiModel _SelectSuPrograms2P3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _RitCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectRitCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _RitProgramsListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectRitProgramsP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _AurakCampusesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAurakCampusesP3 = new LookupsUiModel();
        private ObservableCollection<LookupsUiModel>  _AurakMajorsListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAurakMajorsP3 = new LookupsUiModel();
        private ObservableCollection<LookUpData>  _AurakProgramListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectAurakProgramP3 = new LookUpData();
        /// <summary>
        /// The P3 housing and transport fields use the same layout as the other two blocks: five
        /// need-house selections and three need-transport selections.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _HousingsListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectUAEUNeedHouseP3 = new LookupsUiModel();
        private LookupsUiModel _SelectKUNeedHouseP3 = new LookupsUiModel();
        private LookupsUiModel _SelectSUNeedHouseP3 = new LookupsUiModel();
        private LookupsUiModel _SelectRITNeedHouseP3 = new LookupsUiModel();
        private LookupsUiModel _SelectAURAKNeedHouseP3 = new LookupsUiModel();

        private ObservableCollection<LookupsUiModel>  _TransportationsListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectKUNeedTransportP3 = new LookupsUiModel();
        private LookupsUiModel _SelectRITNeedTransportP3 = new LookupsUiModel();
        private LookupsUiModel _SelectAURAKNeedTransportP3 = new LookupsUiModel();

        /// <summary>
        /// The P3 UAEU faculty and major fields keep the four-list and three-list layouts of the
        /// earlier blocks, each with three numbered selections.
        /// </summary>
        private ObservableCollection<LookUpData>  _UAEUFacultiesListP3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList1P3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList2P3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUFacultiesList3P3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectUAEUFaculties1P3 = new LookUpData();
        private LookUpData _SelectUAEUFaculties2P3 = new LookUpData();
        private LookUpData _SelectUAEUFaculties3P3 = new LookUpData();

        private ObservableCollection<LookUpData>  _UAEUMajorsListP3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUMajorsList1P3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _UAEUMajorsList2P3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectUAEUMajors1P3 = new LookUpData();
        private LookUpData _SelectUAEUMajors2P3 = new LookUpData();
        private LookUpData _SelectUAEUMajors3P3 = new LookUpData();

        private ObservableCollection<LookUpData>  _HCTCollegeListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTCollegeP3 = new LookUpData();
        private ObservableCollection<LookUpData> _HCTDivisionListP3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTDivisionList1P3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTDivisionList2P3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTDivision1P3 = new LookUpData();
        private LookUpData _SelectHCTDivision2P3 = new LookUpData();
        private LookUpData _SelectHCTDivision3P3 = new LookUpData();

        private ObservableCollection<LookUpData> _HCTMajorListP3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTMajorList1P3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _HCTMajorList2P3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectHCTMajor1P3 = new LookUpData();
        private LookUpData _SelectHCTMajor2P3 = new LookUpData();
        private LookUpData _SelectHCTMajor3P3 = new LookUpData();

        /// <summary>
        /// The P3 ZU fields keep one campus pair and two faculty and two program pairs, matching
        /// the other blocks.
        /// </summary>
        private ObservableCollection<LookUpData>  _ZUCampusListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUCampusP3 = new LookUpData();
        private ObservableCollection<LookUpData> _ZUFacultyListP3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData> _ZUFacultyList2P3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUFacultyP3 = new LookUpData();
        private LookUpData _SelectZUFaculty2P3 = new LookUpData();
        private ObservableCollection<LookUpData>  _ZUProgramListP3 = new ObservableCollection<LookUpData>();
        private ObservableCollection<LookUpData>  _ZUProgramList2P3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectZUProgramP3 = new LookUpData();
        private LookUpData _SelectZUProgram2P3 = new LookUpData();

        private ObservableCollection<LookUpData> _ScholarshipMajorChoiceListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectScholarshipMajorChoiceP3 = new LookUpData();
        private ObservableCollection<LookUpData> _ScholarshipProgramChoiceListP3 = new ObservableCollection<LookUpData>();
        private LookUpData _SelectScholarshipProgramChoiceP3 = new LookUpData();
        
        /// <summary>
        /// The abroad-countries pair is the last field of the third block and of the class's field
        /// list.
        /// </summary>
        private ObservableCollection<LookupsUiModel>  _AbroadCountriesListP3 = new ObservableCollection<LookupsUiModel>();
        private LookupsUiModel _SelectAbroadCountriesP3 = new LookupsUiModel();
        /// <summary>
        /// applicationId defaults to null and status defaults to ServiceStatusEnum.New. A call with
        /// only a title and service id therefore leaves CRMApplicationId null and the status New.
        /// Passing both an id and a status stores them as given.
        /// </summary>
        public EnrollStudentsInPublicHEIStep1ViewModel(string title, string serviceId,
            string applicationId = null, ServiceStatusEnum status = ServiceStatusEnum.New)
        {
            // The title and service id are set first, before anything touches the model or the
            // commands.
            this.Title = title;
            this.ServiceId = serviceId;
            // The id goes onto the model through the EnrollStudentsIPHEIModel property rather than
            // the field. A null applicationId is stored as null, since nothing here checks it.
            EnrollStudentsIPHEIModel.CRMApplicationId = applicationId;
            // The status is stored before SetupCommands, so it is already set when that call runs.
            this.ApplicationStatus = status;
            // SetupCommands is the final step, so whatever it does sees the title, service id,
            // application id and status already assigned. Calling it any earlier would run it
            // before some of those assignments.
            SetupCommands();
        }
        
    }
}
