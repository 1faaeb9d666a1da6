/*
 * Binds the personal-detail pickers of an enrolment form: nationality category, gender, marital
 * status, student and mother nationality, passport type, passport place of issue and mobile code.
 * Each picker has a list property and a selection property. The selection setter copies the picked
 * item's id into EnrollStudentsIPHEIModel, using int.Parse for integer fields and storing the
 * string as-is otherwise. The nationality category also switches the visibility of two nationality
 * sections and preselects a student nationality by name. A gender change reloads the HCT college,
 * ZU campus and ZU faculty lists for all three preference tabs, then resets every school, study
 * and institution selection that depends on them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeZo.API.Controllers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using Plugin.Settings;
using Xamarin.Forms;
using JaldeZo.Model;
using SkiaSharp;

namespace JaldeZo.ViewModels
{
    public partial class EnrollStudentsInPublicHEIStep1ViewModel : newBaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// Unlike the other properties here, this one stores through SetProperty instead of
        /// assigning the field and calling NotifyPropertyChanged itself.
        /// </summary>
        public EnrollSInPublicHEILookupsJsonModel EnrollPublicHEILookups
        {
            get => _EnrollPublicHEILookups;
            set => SetProperty(ref _EnrollPublicHEILookups, value);
        }

        /// <summary>
        /// The nationality category drives two sections. Category 1 hides the Emirati section,
        /// shows the mother-nationality section and preselects "United Arab Emirates". Category 2
        /// does the reverse and preselects the "Select" entry. Any other value shows both sections.
        /// </summary>
        public LookupsUiModel SelectedNationality
        {
            get
            {
                return selectedNationality;
            }
            set
            {
                // A null assignment, for example from a picker being cleared, is dropped. The
                // previous selection stays, and neither the notification nor the model update
                // runs.
                if (value == null)
                    return;


                selectedNationality = value;
                NotifyPropertyChanged(nameof(SelectedNationality));

                // A null id leaves NationalityCategoryId at its earlier value, and the branch
                // below then acts on that older category. int.Parse turns "1" into 1 but throws
                // FormatException for non-numeric text.
                if (selectedNationality?.id != null)
                {
                    EnrollStudentsIPHEIModel.NationalityCategoryId = int.Parse(selectedNationality?.id);
                }

                // Example: an item with id "1" sets NationalityCategoryId to 1 and takes this
                // branch. Id "2" takes the next branch, and id "3" falls through to the last
                // branch.
                if (EnrollStudentsIPHEIModel.NationalityCategoryId == 1) //UAE
                {
                    IsEmiratiVisible = false;
                    IsMotherNationalVisible = true;
                    // If no entry's Name matches exactly, or StudentNationalityList is null,
                    // FirstOrDefault or the ?. operator yields null. The SelectStudentNationality
                    // setter ignores null, so the earlier student nationality stays. The explicit
                    // notification still fires in that case.
                    SelectStudentNationality = StudentNationalityList?.FirstOrDefault(x => x.Name == "United Arab Emirates");
                    NotifyPropertyChanged("SelectStudentNationality");
                }
                else if (EnrollStudentsIPHEIModel.NationalityCategoryId == 2) //Non-UAE
                {
                    IsMotherNationalVisible = false;
                    IsEmiratiVisible = true;
                    // The placeholder entry found by name goes through the
                    // SelectStudentNationality setter. If its id is null, that setter increments
                    // firstNav instead of writing StudentNationalityId.
                    SelectStudentNationality = StudentNationalityList?.FirstOrDefault(x => x.Name == "Select");
                    NotifyPropertyChanged("SelectStudentNationality");
                }
                else
                {
                    // This also covers a category of 0, for example before any category has been
                    // parsed into the model.
                    IsEmiratiVisible = true;
                    IsMotherNationalVisible = true;
                }
            }
        }

        /// <summary>
        /// Only stores and notifies; choosing a category is handled entirely by
        /// SelectedNationality.
        /// </summary>
        public ObservableCollection<LookupsUiModel> NationalityList
        {
            get
            {
                return nationalityList;
            }
            set
            {
                nationalityList = value;
                NotifyPropertyChanged("NationalityList");
            }
        }

        /// <summary>
        /// Parses the gender id into GenderId. A non-zero gender then triggers a reload of the
        /// gender-dependent institution lists and a reset of everything chosen below them on the
        /// form.
        /// </summary>
        public LookupsUiModel SelectedGender
        {
            get
            {
                return selectedGender;
            }
            set
            {
                // Null is ignored, so clearing the gender picker neither reloads lists nor resets
                // any selections.
                if (value == null)
                    return;


                selectedGender = value;
                NotifyPropertyChanged(nameof(SelectedGender));

                // A null id leaves GenderId at its previous value. The reload below is skipped
                // anyway, because its condition checks the id as well.
                if (selectedGender?.id != null)
                {
                    EnrollStudentsIPHEIModel.GenderId = int.Parse(selectedGender?.id);
                }

                // Both checks must pass. An item with id "0" parses to GenderId 0 and skips the
                // reload, so lists and selections from any earlier gender stay in place.
                if (selectedGender?.id != null && EnrollStudentsIPHEIModel.GenderId != 0)
                {
                    // The work is handed to the main thread through
                    // Device.BeginInvokeOnMainThread, and the setter does not wait for it. Because
                    // the lambda awaits three controller calls, the new lists and the resets can
                    // land after the setter has returned.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The three lookups run one after another, each filtered by GenderId. Each
                        // result is copied into three separate ObservableCollections, one per
                        // preference tab (no suffix, P2, P3), so each tab's picker binds its own
                        // collection. An empty result list keeps that tab's previous collection
                        // instead of clearing it.
                        LookUpModel hctCollege = await EnrollStudentsInPublicHEIController.GetHCTColleges(EnrollStudentsIPHEIModel.GenderId);
                        if (hctCollege.list.Count > 0)
                        {
                            HCTCollegeList = new ObservableCollection<LookUpData>(hctCollege.list);
                            HCTCollegeListP2 = new ObservableCollection<LookUpData>(hctCollege.list);
                            HCTCollegeListP3 = new ObservableCollection<LookUpData>(hctCollege.list);
                        }

                        // Same pattern as the HCT block, feeding the ZU campus pickers of all
                        // three tabs. This call starts only after the HCT call has completed.
                        LookUpModel ZUCampus = await EnrollStudentsInPublicHEIController.GetZUCampuses(EnrollStudentsIPHEIModel.GenderId);
                        if (ZUCampus.list.Count > 0)
                        {
                            ZUCampusList = new ObservableCollection<LookUpData>(ZUCampus.list);
                            ZUCampusListP2 = new ObservableCollection<LookUpData>(ZUCampus.list);
                            ZUCampusListP3 = new ObservableCollection<LookUpData>(ZUCampus.list);
                        }

                        // ZU faculties load last. A zero count here again keeps the previous
                        // faculty lists.
                        LookUpModel ZUFaculty = await EnrollStudentsInPublicHEIController.GetZUFaculties(EnrollStudentsIPHEIModel.GenderId);
                        if (ZUFaculty.list.Count > 0)
                        {
                            ZUFacultyList = new ObservableCollection<LookUpData>(ZUFaculty.list);
                            ZUFacultyListP2 = new ObservableCollection<LookUpData>(ZUFaculty.list);
                            ZUFacultyListP3 = new ObservableCollection<LookUpData>(ZUFaculty.list);
                        }

                        // After the reload, the school and study cascade is emptied. This covers
                        // the lists, the bound selections and the ids in the model, so no choice
                        // made under the earlier gender remains on the form or in the model.
                        SchoolJoneList = new ObservableCollection<LookUpData>();
                        SchoolList = new ObservableCollection<LookUpData>();
                        StudyCertificateList = new ObservableCollection<LookUpData>();
                        StudyTypeList = new ObservableCollection<LookUpData>();

                        // Selections are replaced with new empty instances rather than null. Each
                        // replacement is followed by an explicit notification.
                        SelectSchoolTypes = new LookupsUiModel();
                        SelectSchoolJone = new LookUpData();
                        SelectSchool = new LookUpData();
                        SelectStudyCertificate = new LookUpData();
                        SelectStudyType = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectSchoolTypes));
                        NotifyPropertyChanged(nameof(SelectSchoolJone));
                        NotifyPropertyChanged(nameof(SelectSchool));
                        NotifyPropertyChanged(nameof(SelectStudyCertificate));
                        NotifyPropertyChanged(nameof(SelectStudyType));

                        // The matching model ids become string.Empty, including all three
                        // preference ids, so the model agrees with the blanked pickers.
                        EnrollStudentsIPHEIModel.SchoolTypeId = string.Empty;
                        EnrollStudentsIPHEIModel.SchoolJoneId = string.Empty;
                        EnrollStudentsIPHEIModel.SchoolId = string.Empty;
                        EnrollStudentsIPHEIModel.StudyCertificateId = string.Empty;
                        EnrollStudentsIPHEIModel.StudyTypeId = string.Empty;
                        EnrollStudentsIPHEIModel.Preference1 = string.Empty;
                        EnrollStudentsIPHEIModel.Preference2 = string.Empty;
                        EnrollStudentsIPHEIModel.Preference3 = string.Empty;

                        // These fields are set to null rather than to empty instances, including
                        // DisabilityCategorys, which has no list or selection reset beside it.
                        SchoolType = null;
                        SchoolJone = null;
                        School = null;
                        StudyCertificate = null;
                        StudyType = null;
                        DisabilityCategorys = null;
                        // Each preference selection is blanked together with its list. The list is
                        // replaced by an empty collection, leaving nothing to pick until it is
                        // filled again.
                        SelectFirstPreference = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectFirstPreference));
                        PreferenceList1 = new ObservableCollection<LookUpData>();
                        SelectSecondPreference = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectSecondPreference));
                        PreferenceList2 = new ObservableCollection<LookUpData>();
                        SelectThirdPreference = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectThirdPreference));
                        PreferenceList3 = new ObservableCollection<LookUpData>();


                        //UAE UNIVERSITY

                        //FIRST PREFERENCE
                        SelectUAEUFaculties1 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectUAEUFaculties1));

                        // The second- and third-tab faculty selections are blanked the same way as
                        // the first, each with its own notification.
                        SelectUAEUFaculties1P2 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectUAEUFaculties1P2));

                        SelectUAEUFaculties1P3 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectUAEUFaculties1P3));

                        // The UAEU faculty lists for all three tabs become empty collections.
                        // Unlike the HCT and ZU lists, nothing in this lambda refills them.
                        UAEUFacultiesList = new ObservableCollection<LookUpData>();
                        UAEUFacultiesListP2 = new ObservableCollection<LookUpData>();
                        UAEUFacultiesListP3 = new ObservableCollection<LookUpData>();

                        // The scholarship major choice for each tab is blanked and notified,
                        // followed by its three lists.
                        SelectScholarshipMajorChoice = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectScholarshipMajorChoice));

                        SelectScholarshipMajorChoiceP2 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectScholarshipMajorChoiceP2));

                        SelectScholarshipMajorChoiceP3 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectScholarshipMajorChoiceP3));

                        ScholarshipMajorChoiceList = new ObservableCollection<LookUpData>();
                        ScholarshipMajorChoiceListP2 = new ObservableCollection<LookUpData>();
                        ScholarshipMajorChoiceListP3 = new ObservableCollection<LookUpData>();

                        //ADPOLY

                        SelectADPOLYProgram = new LookUpData();
                        // The ADPOLY program selections and lists for the three tabs are reset the
                        // same way as the UAEU and scholarship ones above.
                        NotifyPropertyChanged(nameof(SelectADPOLYProgram));

                        SelectADPOLYProgramP2 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectADPOLYProgramP2));

                        SelectADPOLYProgramP3 = new LookUpData();
                        NotifyPropertyChanged(nameof(SelectADPOLYProgramP3));

                        ADPOLYProgramList = new ObservableCollection<LookUpData>();
                        ADPOLYProgramListP2 = new ObservableCollection<LookUpData>();
                        ADPOLYProgramListP3 = new ObservableCollection<LookUpData>();

                        //UAE UNIVERSITY
                        SelectUAEUFaculties1 = new LookUpData();
                        // From here, every institution's first-tab selections receive fresh empty
                        // objects without explicit notifications. Fields typed LookUpData get
                        // LookUpData instances, while campus, program and need-house or
                        // need-transport fields get LookupsUiModel instances.
                        SelectUAEUMajors1 = new LookUpData();
                        SelectUAEUFaculties2 = new LookUpData();
                        SelectUAEUMajors2 = new LookUpData();
                        SelectUAEUFaculties3 = new LookUpData();
                        SelectUAEUMajors3 = new LookUpData();
                        SelectUAEUNeedHouse = new LookupsUiModel();

                        //HCT
                        SelectHCTCollege = new LookUpData();

                        //First prefrence
                        SelectHCTDivision1 = new LookUpData();
                        // Division and major are blanked as a pair for each of the three HCT
                        // preferences.
                        SelectHCTMajor1 = new LookUpData();

                        //Second preference
                        SelectHCTDivision2 = new LookUpData();
                        SelectHCTMajor2 = new LookUpData();

                        //Third preference
                        SelectHCTDivision3 = new LookUpData();
                        SelectHCTMajor3 = new LookUpData();

                        //Zayed University
                        SelectZUCampus = new LookUpData();
                        // Zayed University has two faculty and program pairs per tab, plus
                        // scholarship major and program choices.
                        SelectZUFaculty = new LookUpData();
                        SelectZUProgram = new LookUpData();
                        SelectZUFaculty2 = new LookUpData();
                        SelectZUProgram2 = new LookUpData();
                        SelectScholarshipMajorChoice = new LookUpData();
                        SelectScholarshipProgramChoice = new LookUpData();

                        //ACBROAD
                        SelectAbroadCountries = new LookupsUiModel();

                        //ADPOLY
                        SelectAdpolyCampuses = new LookupsUiModel();
                        SelectADPOLYProgram = new LookUpData();

                        //ADVETI
                        SelectAdvetiCampuses = new LookupsUiModel();
                        SelectADVETIProgram = new LookUpData();

                        //FCHS
                        SelectFchsCampuses = new LookupsUiModel();
                        SelectFCHSProgram = new LookUpData();

                        //KU
                        SelectKuCampuses = new LookupsUiModel();
                        SelectKuPrograms = new LookupsUiModel();
                        // The need-house and need-transport answers are reset along with campuses
                        // and programs, so these yes/no style choices do not carry over either.
                        SelectKUNeedHouse = new LookupsUiModel();
                        SelectKUNeedTransport = new LookupsUiModel();

                        //MBZUQ
                        SelectMbzCampuses = new LookupsUiModel();
                        SelectMbzPrograms = new LookupsUiModel();

                        //SU
                        SelectSuCampuses = new LookupsUiModel();
                        SelectSuPrograms = new LookupsUiModel();
                        SelectSuPrograms2 = new LookupsUiModel();
                        SelectSUNeedHouse = new LookupsUiModel();

                        //RIT
                        SelectRitCampuses = new LookupsUiModel();
                        SelectRitPrograms = new LookupsUiModel();
                        SelectRITNeedHouse = new LookupsUiModel();
                        SelectRITNeedTransport = new LookupsUiModel();

                        //AURAK
                        SelectAurakCampuses = new LookupsUiModel();
                        SelectAurakMajors = new LookupsUiModel();
                        SelectAurakProgram = new LookUpData();
                        SelectAURAKNeedHouse = new LookupsUiModel();
                        SelectAURAKNeedTransport = new LookupsUiModel();

                        //UAE UNIVERSITY

                        //2nd prefrence tab
                        SelectUAEUFaculties1P2 = new LookUpData();
                        // The same set of resets applied to the first tab above is repeated for
                        // the second tab, with P2-suffixed properties.
                        SelectUAEUMajors1P2 = new LookUpData();
                        SelectUAEUFaculties2P2 = new LookUpData();
                        SelectUAEUMajors2P2 = new LookUpData();
                        SelectUAEUFaculties3P2 = new LookUpData();
                        SelectUAEUMajors3P2 = new LookUpData();
                        SelectUAEUNeedHouseP2 = new LookupsUiModel();

                        //HCT
                        SelectHCTCollegeP2 = new LookUpData();

                        //First prefrence
                        SelectHCTDivision1P2 = new LookUpData();
                        SelectHCTMajor1P2 = new LookUpData();

                        //Second preference
                        SelectHCTDivision2P2 = new LookUpData();
                        SelectHCTMajor2P2 = new LookUpData();

                        //Third preference
                        SelectHCTDivision3P2 = new LookUpData();
                        SelectHCTMajor3P2 = new LookUpData();

                        //Zayed University
                        SelectZUCampusP2 = new LookUpData();
                        SelectZUFacultyP2 = new LookUpData();
                        SelectZUProgramP2 = new LookUpData();
                        SelectZUFaculty2P2 = new LookUpData();
                        SelectZUProgram2P2 = new LookUpData();
                        // SelectScholarshipMajorChoiceP2 receives a second empty instance here,
                        // after the notified assignment earlier in this lambda.
                        SelectScholarshipMajorChoiceP2 = new LookUpData();
                        SelectScholarshipProgramChoiceP2 = new LookUpData();

                        //ACBROAD
                        SelectAbroadCountriesP2 = new LookupsUiModel();

                        //ADPOLY
                        SelectAdpolyCampusesP2 = new LookupsUiModel();
                        SelectADPOLYProgramP2 = new LookUpData();

                        //ADVETI
                        SelectAdvetiCampusesP2 = new LookupsUiModel();
                        SelectADVETIProgramP2 = new LookUpData();

                        //FCHS
                        SelectFchsCampusesP2 = new LookupsUiModel();
                        SelectFCHSProgramP2 = new LookUpData();

                        //KU
                        SelectKuCampusesP2 = new LookupsUiModel();
                        SelectKuProgramsP2 = new LookupsUiModel();
                        SelectKUNeedHouseP2 = new LookupsUiModel();
                        SelectKUNeedTransportP2 = new LookupsUiModel();

                        //MBZUQ
                        SelectMbzCampusesP2 = new LookupsUiModel();
                        SelectMbzProgramsP2 = new LookupsUiModel();

                        //SU
                        SelectSuCampusesP2 = new LookupsUiModel();
                        SelectSuProgramsP2 = new LookupsUiModel();
                        SelectSuPrograms2P2 = new LookupsUiModel();
                        SelectSUNeedHouseP2 = new LookupsUiModel();

                        //RIT
                        SelectRitCampusesP2 = new LookupsUiModel();
                        SelectRitProgramsP2 = new LookupsUiModel();
                        SelectRITNeedHouseP2 = new LookupsUiModel();
                        SelectRITNeedTransportP2 = new LookupsUiModel();

                        //AURAK
                        SelectAurakCampusesP2 = new LookupsUiModel();
                        SelectAurakMajorsP2 = new LookupsUiModel();
                        SelectAurakProgramP2 = new LookUpData();
                        SelectAURAKNeedHouseP2 = new LookupsUiModel();
                        SelectAURAKNeedTransportP2 = new LookupsUiModel();

                        //UAE UNIVERSITY

                        //3rd prefrence tab
                        SelectUAEUFaculties1P3 = new LookUpData();
                        // The same resets are repeated again for the third tab, with P3-suffixed
                        // properties.
                        SelectUAEUMajors1P3 = new LookUpData();
                        SelectUAEUFaculties2P3 = new LookUpData();
                        SelectUAEUMajors2P3 = new LookUpData();
                        SelectUAEUFaculties3P3 = new LookUpData();
                        SelectUAEUMajors3P3 = new LookUpData();
                        SelectUAEUNeedHouseP3 = new LookupsUiModel();

                        //HCT
                        SelectHCTCollegeP3 = new LookUpData();

                        //First prefrence
                        SelectHCTDivision1P3 = new LookUpData();
                        SelectHCTMajor1P3 = new LookUpData();

                        //Second preference
                        SelectHCTDivision2P3 = new LookUpData();
                        SelectHCTMajor2P3 = new LookUpData();

                        //Third preference
                        SelectHCTDivision3P3 = new LookUpData();
                        SelectHCTMajor3P3 = new LookUpData();

                        //Zayed University
                        SelectZUCampusP3 = new LookUpData();
                        SelectZUFacultyP3 = new LookUpData();
                        SelectZUProgramP3 = new LookUpData();
                        SelectZUFaculty2P3 = new LookUpData();
                        SelectZUProgram2P3 = new LookUpData();
                        SelectScholarshipMajorChoiceP3 = new LookUpData();
                        SelectScholarshipProgramChoiceP3 = new LookUpData();

                        //ACBROAD
                        SelectAbroadCountriesP3 = new LookupsUiModel();

                        //ADPOLY
                        SelectAdpolyCampusesP3 = new LookupsUiModel();
                        SelectADPOLYProgramP3 = new LookUpData();

                        //ADVETI
                        SelectAdvetiCampusesP3 = new LookupsUiModel();
                        SelectADVETIProgramP3 = new LookUpData();

                        //FCHS
                        SelectFchsCampusesP3 = new LookupsUiModel();
                        SelectFCHSProgramP3 = new LookUpData();

                        //KU
                        SelectKuCampusesP3 = new LookupsUiModel();
                        SelectKuProgramsP3 = new LookupsUiModel();
                        SelectKUNeedHouseP3 = new LookupsUiModel();
                        SelectKUNeedTransportP3 = new LookupsUiModel();

                        //MBZUQ
                        SelectMbzCampusesP3 = new LookupsUiModel();
                        SelectMbzProgramsP3 = new LookupsUiModel();

                        //SU
                        SelectSuCampusesP3 = new LookupsUiModel();
                        SelectSuProgramsP3 = new LookupsUiModel();
                        SelectSuPrograms2P3 = new LookupsUiModel();
                        SelectSUNeedHouseP3 = new LookupsUiModel();

                        //RIT
                        SelectRitCampusesP3 = new LookupsUiModel();
                        SelectRitProgramsP3 = new LookupsUiModel();
                        SelectRITNeedHouseP3 = new LookupsUiModel();
                        SelectRITNeedTransportP3 = new LookupsUiModel();

                        //AURAK
                        SelectAurakCampusesP3 = new LookupsUiModel();
                        SelectAurakMajorsP3 = new LookupsUiModel();
                        SelectAurakProgramP3 = new LookUpData();
                        SelectAURAKNeedHouseP3 = new LookupsUiModel();
                        SelectAURAKNeedTransportP3 = new LookupsUiModel();



                        //PREFERENCE TAB VISIBILITY VARS

                        //1st Preference Tab Var Visibility
                        IsUAEUniversity = false;
                        // Eleven visibility flags per tab are set to false, one per institution
                        // block reset above. This hides every institution section on all three
                        // preference tabs.
                        IsHigherCTVisible = false;
                        IsZayedUniversityVisible = false;
                        IsABROADVisible = false;
                        IsADPOLYVisible = false;
                        IsMBZUniversityVisible = false;
                        IsKUSTVisible = false;
                        IsADVETIVisible = false;
                        IsSorbonneUniversityVisible = false;
                        IsRITVisible = false;
                        IsAURAKVisible = false;

                        //2nd Preference Tab Var Visibility
                        IsUAEUniversityP2 = false;
                        // Second-tab flags, matching the first tab's eleven one for one.
                        IsHigherCTVisibleP2 = false;
                        IsZayedUniversityVisibleP2 = false;
                        IsABROADVisibleP2 = false;
                        IsADPOLYVisibleP2 = false;
                        IsMBZUniversityVisibleP2 = false;
                        IsKUSTVisibleP2 = false;
                        IsADVETIVisibleP2 = false;
                        IsSorbonneUniversityVisibleP2 = false;
                        IsRITVisibleP2 = false;
                        IsAURAKVisibleP2 = false;

                        //3rd Preference Tab Var Visibility
                        IsUAEUniversityP3 = false;
                        // Third-tab flags. This is the last step of the gender-change work.
                        IsHigherCTVisibleP3 = false;
                        IsZayedUniversityVisibleP3 = false;
                        IsABROADVisibleP3 = false;
                        IsADPOLYVisibleP3 = false;
                        IsMBZUniversityVisibleP3 = false;
                        IsKUSTVisibleP3 = false;
                        IsADVETIVisibleP3 = false;
                        IsSorbonneUniversityVisibleP3 = false;
                        IsRITVisibleP3 = false;
                        IsAURAKVisibleP3 = false;
                    });
                }
            }
        }

        /// <summary>
        /// Only stores and notifies; the gender-dependent reload is triggered by SelectedGender,
        /// not by replacing this list.
        /// </summary>
        public ObservableCollection<LookupsUiModel> GenderList
        {
            get
            {
                return genderList;
            }
            set
            {
                genderList = value;
                NotifyPropertyChanged("GenderList");
            }
        }
        /// <summary>
        /// Replacing the list does not touch SelectMaritalStatus or MaritalStatusId.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MaritalStatusList
        {
            get => _MaritalStatusList;
            set
            {
                _MaritalStatusList = value;
                NotifyPropertyChanged(nameof(MaritalStatusList));
            }
        }
        /// <summary>
        /// This setter has no null check. Null is stored and notified, while MaritalStatusId keeps
        /// its earlier value because the parse is skipped. A non-numeric id makes int.Parse throw
        /// FormatException.
        /// </summary>
        public LookupsUiModel SelectMaritalStatus
        {
            get => _SelectMaritalStatus;
            set
            {
                _SelectMaritalStatus = value;
                NotifyPropertyChanged(nameof(SelectMaritalStatus));

                if (_SelectMaritalStatus?.id != null)
                {
                    EnrollStudentsIPHEIModel.MaritalStatusId = int.Parse(_SelectMaritalStatus?.id);
                }
            }
        }

        /// <summary>
        /// The student nationality id is stored as a string without parsing. A non-null id also
        /// shows the national service id field, which nothing in this setter hides again.
        /// </summary>
        public LookupsUiModel SelectStudentNationality
        {
            get
            {
                return selectStudentNationality;
            }
            set
            {
                // Null is dropped here. This is why an unmatched name lookup in
                // SelectedNationality leaves the previous student nationality in place.
                if (value == null)
                    return;

                selectStudentNationality = value;
                NotifyPropertyChanged(nameof(SelectStudentNationality));

                if (selectStudentNationality?.id != null)
                {
                    EnrollStudentsIPHEIModel.StudentNationalityId = selectStudentNationality?.id;

                    IsNationalServiceIdVisible = true;

                }
                else
                {
                    // This is the only effect of a selection whose id is null. The item is still
                    // stored and notified, but StudentNationalityId and IsNationalServiceIdVisible
                    // stay as they were.
                    firstNav++;
                }
            }
        }

        /// <summary>
        /// SelectedNationality searches this list by Name. If it has not been set yet, the
        /// preselection there finds nothing.
        /// </summary>
        public ObservableCollection<LookupsUiModel> StudentNationalityList
        {
            get
            {
                return studentNationalityList;
            }
            set
            {
                studentNationalityList = value;
                NotifyPropertyChanged("StudentNationalityList");
            }
        }
        /// <summary>
        /// Only stores and notifies; picking from it goes through SelectMotherNationality.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MotherNationalityList
        {
            get
            {
                return motherNationalityList;
            }
            set
            {
                motherNationalityList = value;
                NotifyPropertyChanged("MotherNationalityList");
            }
        }

        /// <summary>
        /// Mother nationality follows the same pattern as student nationality: null is ignored and
        /// a non-null id is copied as a string. There is no counter and no visibility side effect.
        /// </summary>
        public LookupsUiModel SelectMotherNationality
        {
            get
            {
                return selectMotherNationality;
            }
            set
            {
                if (value == null)
                    return;

                selectMotherNationality = value;
                NotifyPropertyChanged(nameof(SelectMotherNationality));

                if (selectMotherNationality?.id != null)
                {
                    EnrollStudentsIPHEIModel.MotherNationalityId = selectMotherNationality?.id;
                }
            }
        }

        /// <summary>
        /// The passport type id is parsed into an int. A null id leaves PassportTypeId unchanged,
        /// and non-numeric text throws FormatException.
        /// </summary>
        public LookupsUiModel SelectPassportType
        {
            get
            {
                return selectPassportType;
            }
            set
            {
                if (value == null)
                    return;

                selectPassportType = value;
                NotifyPropertyChanged(nameof(SelectPassportType));

                if (selectPassportType?.id != null)
                {
                    EnrollStudentsIPHEIModel.PassportTypeId = int.Parse(selectPassportType?.id);
                }
            }
        }

        /// <summary>
        /// Only stores and notifies, with no effect on the current passport type selection.
        /// </summary>
        public ObservableCollection<LookupsUiModel> PassportTypeList
        {
            get =>
            passportTypeList;
            set
            {
                passportTypeList = value;
                NotifyPropertyChanged(nameof(PassportTypeList));
            }
        }

        /// <summary>
        /// Only stores and notifies, with no effect on the current place-of-issue selection.
        /// </summary>
        public ObservableCollection<LookupsUiModel> PassportPlaceOfIssueList
        {
            get
            {
                return _PassportPlaceOfIssueList;
            }
            set
            {
                _PassportPlaceOfIssueList = value;
                NotifyPropertyChanged(nameof(PassportPlaceOfIssueList));
            }
        }

        /// <summary>
        /// This setter has no null check. Assigning null stores and notifies it, then takes the
        /// else branch and increments firstPassPlacenav. An item whose id is null does the same.
        /// </summary>
        public LookupsUiModel SelectPassportPlaceOfIssue
        {
            get
            {
                return _SelectPassportPlaceOfIssue;
            }
            set
            {
                _SelectPassportPlaceOfIssue = value;
                NotifyPropertyChanged(nameof(SelectPassportPlaceOfIssue));

                if (_SelectPassportPlaceOfIssue?.id != null)
                {
                    EnrollStudentsIPHEIModel.PassportPlaceOfIssueId = _SelectPassportPlaceOfIssue?.id;

                }
                else
                {
                    // Example: two assignments with a null id raise firstPassPlacenav by 2, while
                    // PassportPlaceOfIssueId keeps its last non-null value.
                    firstPassPlacenav++;
                }
            }
        }

        /// <summary>
        /// Only stores and notifies; the chosen code reaches the model through SelectMobileCode.
        /// </summary>
        public ObservableCollection<LookupsUiModel> MobileCodeList
        {
            get =>
            _mobileCodeList;
            set
            {
                _mobileCodeList = value;
                NotifyPropertyChanged(nameof(MobileCodeList));
            }
        }

        /// <summary>
        /// The mobile code's id is copied as a string into MobileCode. Null assignments are
        /// ignored, so the previous code stays selected and stored.
        /// </summary>
        public LookupsUiModel SelectMobileCode
        {
            get =>
            _selectmobilecode;
            set
            {
                if (value == null)
                    return;

                _selectmobilecode = value;
                NotifyPropertyChanged(nameof(SelectMobileCode));

                if (_selectmobilecode?.id != null)
                {
                    EnrollStudentsIPHEIModel.MobileCode = _selectmobilecode.id;
                }
            }
        }

        #endregion Public Properties


    }
}
