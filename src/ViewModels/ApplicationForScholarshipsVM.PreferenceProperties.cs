/*
 * Holds the preference section of the scholarship application view model: bindable lookup, text
 * and date properties whose setters store the value through Prism's SetProperty and then switch
 * the Show* flags the page uses to reveal or hide dependent fields. Picking a transfer status sets
 * the transfer flags, the graduation date label and, through UpdateDegreesLists, both degree
 * lists. Picking a country of study starts an asynchronous university lookup that later replaces
 * UniversityNameList. Picking a degree level switches a group of section flags. Several lookup
 * setters ignore null, so clearing their picker keeps the previous selection and the flags it
 * produced.
 */
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;
using JaldeZo.Resources;
using System.Collections.ObjectModel;
using JaldeZo.API.Controllers;
using JaldeZo.Model;
using Newtonsoft.Json;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        #region Private vars


        // Scholarship Transfer / Exchange Fields

        // Other Applications

        // Past Scholarship

        // Admission Details

        // Other


        #endregion
        #region Public vars


        // Fields for Admission Details
        #endregion

        #region Properties

        // Appllication Term
        public LookupsUiModel ApplicationTerm
        {
            get { return _applicationTerm; }
            set { SetProperty(ref _applicationTerm, value); }
        }

        // Scholarship Transfer / Exchange Fields
        public LookupsUiModel ScholarshipTransferStatus
        {
            get { return _scholarshipTransferStatus; }
            set {
                // The value is stored before the switch, even when null; a null value gives a null
                // id, which matches no case, so every flag keeps its previous state.
                SetProperty(ref _scholarshipTransferStatus, value);
                // Only ids "1", "2" and "3" change anything; any other id stores the selection but
                // leaves all flags and lists as they were.
                switch (value?.id)
                {
                    // Transfer shows every transfer field and uses the degree lists without id
                    // "9".
                    case "2": // Transfer
                        ShowTransferLocation = true;
                        ShowTransferReason = true;
                        ShowAllTransferFields = true;
                        ShowScholarshipTransferDegree = true;
                        // The sponsor name rule is re-checked here because a sponsor may have been
                        // chosen while another status hid the field; it uses the same id "2" test
                        // as the ScholarshipTransferSponsorBy setter.
                        if (ScholarshipTransferSponsorBy?.id == "2")
                            ShowTransferSponsorName = true;
                        else
                            ShowTransferSponsorName = false;
                        ShowFieldOfStudy = true;
                        // Passing true removes the entry with id "9" from both degree lists; the
                        // other cases pass false and restore the full DegreeMainList.
                        UpdateDegreesLists(true);
                        StudyExpectedGraduationDateText = ApplicationResource.StudyExpectedGraduationDate;
                        break;
                    // Exchange hides every transfer-only field, including the sponsor name
                    // whatever sponsor is selected, but keeps field of study.
                    case "1": // Exchange Program
                        ShowTransferLocation = false;
                        ShowTransferReason = false;
                        ShowAllTransferFields = false;
                        ShowScholarshipTransferDegree = false;
                        ShowTransferSponsorName = false;
                        ShowFieldOfStudy = true;
                        UpdateDegreesLists(false);
                        StudyExpectedGraduationDateText = ApplicationResource.StudyExpectedGraduationDate;
                        break;
                    // Summer course keeps the general transfer block and the sponsor rule, but
                    // hides location, reason, transfer degree and field of study.
                    case "3": // Summer Course
                        ShowTransferLocation = false;
                        ShowTransferReason = false;
                        ShowAllTransferFields = true;
                        ShowScholarshipTransferDegree = false;
                        if (ScholarshipTransferSponsorBy?.id == "2")
                            ShowTransferSponsorName = true;
                        else
                            ShowTransferSponsorName = false;
                        ShowFieldOfStudy = false;
                        UpdateDegreesLists(false);
                        // Only this case swaps the date label to the completion wording; the other
                        // two cases put back the graduation wording.
                        StudyExpectedGraduationDateText = ApplicationResource.StudyExpectedCompletionDate;
                        break;
                }
            }
        }
        public LookupsUiModel ScholarshipTransferLocation
        {
            get { return _scholarshipTransferLocation; }
            // A null value is dropped, so clearing the picker leaves the previous location
            // selected.
            set { if(value != null) SetProperty(ref _scholarshipTransferLocation, value); }
        }
        public LookupsUiModel ScholarshipTransferSponsorBy
        {
            get { return _scholarshipTransferSponsorBy; }
            // Null is ignored here, so ShowTransferSponsorName keeps its last value when the
            // picker is cleared.
            set {
                if(value != null)
                {
                    SetProperty(ref _scholarshipTransferSponsorBy, value);
                    // Only sponsor id "2" reveals the sponsor name field; any other id hides it,
                    // although the typed name stays in ScholarshipTransferSponsorName.
                    if (value.id == "2")
                        ShowTransferSponsorName = true;
                    else
                        ShowTransferSponsorName = false;
                }
            }
        }
        public string ScholarshipTransferSponsorName
        {
            get { return _scholarshipTransferSponsorName; }
            set { SetProperty(ref _scholarshipTransferSponsorName, value); }
        }
        public string ScholarshipTransferUniversityName
        {
            get { return _scholarshipTransferUniversityName; }
            set { SetProperty(ref _scholarshipTransferUniversityName, value); }
        }
        public string ScholarshipTransferStudentId
        {
            get { return _scholarshipTransferStudentId; }
            set { SetProperty(ref _scholarshipTransferStudentId, value); }
        }
        public LookupsUiModel ScholarshipTransferDegree
        {
            get { return _scholarshipTransferDegree; }
            set { SetProperty(ref _scholarshipTransferDegree, value); }
        }
        public string ScholarshipTransferMajor
        {
            get { return _scholarshipTransferMajor; }
            set { SetProperty(ref _scholarshipTransferMajor, value); }
        }
        public string ScholarshipTransferCreditHours
        {
            get { return _scholarshipTransferCreditHours; }
            set { SetProperty(ref _scholarshipTransferCreditHours, value); }
        }
        public string ScholarshipTransferReason
        {
            get { return _scholarshipTransferReason; }
            set { SetProperty(ref _scholarshipTransferReason, value); }
        }

        // Other Applications
        public LookupsUiModel AppliedScholarshipEarly
        {
            get { return _appliedScholarshipEarly; }
            set {
                // Id "1" reveals the status picker; any other id hides both the status picker and
                // its free-text field. The stored AppliedApplicationStatus is not cleared.
                if (value != null)
                {
                    SetProperty(ref _appliedScholarshipEarly, value);
                    if (value.id == "1")
                    {
                        // The Other flag is not recomputed here, so after a hide and re-show it
                        // stays false until AppliedApplicationStatus is set again.
                        ShowAppliedApplicationStatus = true;
                    }
                    else
                    {
                        ShowAppliedApplicationStatus = false;
                        ShowAppliedApplicationStatusOther = false;
                    }
                }
            }
        }

        public LookupsUiModel AppliedApplicationStatus
        {
            get { return _appliedApplicationStatus; }
            set {
                if (value != null)
                {
                    SetProperty(ref _appliedApplicationStatus, value);
                    // Status id "9" reveals the free-text box; every other status hides it without
                    // clearing AppliedApplicationStatusOther.
                    if (value.id == "9")
                        ShowAppliedApplicationStatusOther = true;
                    else
                        ShowAppliedApplicationStatusOther = false;
                }
            }
        }

        public string AppliedApplicationStatusOther
        {
            get { return _appliedApplicationStatusOther; }
            set { SetProperty(ref _appliedApplicationStatusOther, value); }
        }

        // Past Scholarship
        public LookupsUiModel UnderELLATECScholarship
        {
            get { return _underELLATECScholarship; }
            set {
                if (value != null)
                {
                    SetProperty(ref _underELLATECScholarship, value);
                    // Id "1" reveals the past scholarship fields; any other id hides them and the
                    // status Other box, keeping whatever values were entered.
                    if (value.id == "1")
                    {
                        ShowELLATECScholarshipFields = true;
                    }
                    else
                    {
                        ShowELLATECScholarshipFields = false;
                        ShowELLATECScholarshipStatusOther = false;
                    }
                }
            }
        }
        public string ELLATECScholarshipId
        {
            get { return _ellatecScholarshipId; }
            set { SetProperty(ref _ellatecScholarshipId, value); }
        }
        public string ELLATECScholarshipCountry
        {
            get { return _ellatecScholarshipCountry; }
            set { SetProperty(ref _ellatecScholarshipCountry, value); }
        }
        public string ELLATECScholarshipUniversityName
        {
            get { return _ellatecScholarshipUniversityName; }
            set { SetProperty(ref _ellatecScholarshipUniversityName, value); }
        }
        public string ELLATECScholarshipMajor
        {
            get { return _ellatecScholarshipMajor; }
            set { SetProperty(ref _ellatecScholarshipMajor, value); }
        }

        public LookupsUiModel ELLATECScholarshipStatus
        {
            get { return _ellatecScholarshipStatus; }
            set {
                if (value != null)
                {
                    // Status id "9" reveals ELLATECScholarshipStatusOther; every other id hides
                    // it.
                    SetProperty(ref _ellatecScholarshipStatus, value);
                    if (value?.id == "9")
                        ShowELLATECScholarshipStatusOther = true;
                    else
                        ShowELLATECScholarshipStatusOther = false;
                }
            }
        }

        public string ELLATECScholarshipStatusOther
        {
            get { return _ellatecScholarshipStatusOther; }
            set { SetProperty(ref _ellatecScholarshipStatusOther, value); }
        }

        // Admission Details
        public LookupsUiModel AcceptedInUniversity
        {
            get { return _acceptedInUniversity; }
            // A null value is dropped, so clearing the picker keeps the old answer.
            set { if(value != null) SetProperty(ref _acceptedInUniversity, value); }
        }
        public LookupsUiModel CountryOfStudy
        {
            get { return _countryOfStudy; }
            set {
                // Unlike most lookups here, null is stored; only a non-null country triggers the
                // university lookup.
                SetProperty(ref _countryOfStudy, value);
                if (value != null)
                {
                    // The returned task is not awaited, so the setter returns at once and
                    // UniversityNameList changes later, when the response arrives. UniversityName
                    // is not reset when the country changes.
                    GetUniversities(value.id);
                }
            }
        }
        public LookupsUiModel UniversityName
        {
            get { return _universityName; }
            set { SetProperty(ref _universityName, value); }
        }
        public LookupsUiModel DegreeLevel
        {
            get { return _degreeLevel; }
            set { 
                SetProperty(ref _degreeLevel, value);
                // A null level maps to 0 and falls to the default case. Otherwise the id string is
                // parsed, for example "4" becomes 4 and selects Bachelor. An id that is not
                // numeric makes Convert.ToInt32 throw.
                switch (_degreeLevel != null ? Convert.ToInt32(value.id) : 0)
                {
                    // Diploma shows only the legal guardian and EmSAT sections. Unlike the other
                    // cases, it leaves ShowLegalGuardianRelationshipOther unchanged.
                    case 3: // Diploma
                        ShowReferences = false;
                        ShowBachelorFields = false;
                        ShowMastersFields = false;
                        ShowGREScore = false;
                        ShowLegalGuardian = true;
                        ShowEmergencyContactFields = false;
                        ShowEmSAT = true;
                        break;
                    // Bachelor shows references, bachelor fields, GRE score and emergency
                    // contacts, and hides the guardian and EmSAT sections.
                    case 4: // Bachelor
                        ShowReferences = true;
                        ShowBachelorFields = true;
                        ShowMastersFields = false;
                        ShowGREScore = true;
                        ShowLegalGuardian = false;
                        ShowLegalGuardianRelationshipOther = false;
                        ShowEmergencyContactFields = true;
                        ShowEmSAT = false;
                        break;
                    // Masters matches Bachelor, with the masters fields also shown.
                    case 5: // Masters (MBA)
                        ShowReferences = true;
                        ShowBachelorFields = true;
                        ShowMastersFields = true;
                        ShowGREScore = true;
                        ShowLegalGuardian = false;
                        ShowLegalGuardianRelationshipOther = false;
                        ShowEmergencyContactFields = true;
                        ShowEmSAT = false;
                        break;
                    // Fellowship shows only references and emergency contacts.
                    case 9: // Fellowship
                        ShowReferences = true;
                        ShowBachelorFields = false;
                        ShowMastersFields = false;
                        ShowGREScore = false;
                        ShowLegalGuardian = false;
                        ShowLegalGuardianRelationshipOther = false;
                        ShowEmergencyContactFields = true;
                        ShowEmSAT = false;
                        break;
                    // Null, 0 or any unlisted number hides every section this setter controls.
                    default:
                        ShowReferences = false;
                        ShowBachelorFields = false;
                        ShowMastersFields = false;
                        ShowGREScore = false;
                        ShowLegalGuardian = false;
                        ShowLegalGuardianRelationshipOther = false;
                        ShowEmergencyContactFields = false;
                        ShowEmSAT = false;
                        break;
                }
            }
        }

        public LookupsUiModel FieldOfStudy
        {
            get { return _fieldOfStudy; }
            set { SetProperty(ref _fieldOfStudy, value); }
        }

        public string AdmissionOfferMajor
        {
            get { return _admissionOfferMajor; }
            set { SetProperty(ref _admissionOfferMajor, value); }
        }
        public string YearsOfStudy
        {
            get { return _yearsOfStudy; }
            set { SetProperty(ref _yearsOfStudy, value); }
        }
        public DateTime? StudyStartDate
        {
            get { return _studyStartDate; }
            set { SetProperty(ref _studyStartDate, value); }
        }
        public DateTime? StudyExpectedGraduationDate
        {
            get { return _studyExpectedGraduationDate; }
            set { SetProperty(ref _studyExpectedGraduationDate, value); }
        }
        /// <summary>
        /// Bound label text for the end date field, set by the ScholarshipTransferStatus setter.
        /// </summary>
        public string StudyExpectedGraduationDateText
        {
            get { return _studyExpectedGraduationDateText; }
            set { SetProperty(ref _studyExpectedGraduationDateText, value); }
        }
        public LookupsUiModel AlreadyEnrolled
        {
            get { return _alreadyEnrolled; }
            // A null value is dropped, so clearing keeps the prior answer.
            set { if(value != null) SetProperty(ref _alreadyEnrolled, value); }
        }
        public string GREScore
        {
            get { return _greScore; }
            set { SetProperty(ref _greScore, value); }
        }
        public LookupsUiModel AnyLanguageProficiency
        {
            get { return _anyLanguageProficiency; }
            set {
                if (value != null)
                {
                    SetProperty(ref _anyLanguageProficiency, value);
                    // Only id "1" reveals the language tests. Id "2" and any other id hide them,
                    // but entries already in LanguageTests are kept.
                    switch (value.id)
                    {
                        case "1":
                            ShowLanguageTests = true;
                            break;
                        case "2":
                            ShowLanguageTests = false;
                            break;
                        default:
                            ShowLanguageTests = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Rows are added and removed one at a time by AddLanguageTest and DeleteLanguageTest.
        /// </summary>
        public ObservableCollection<LanguageTest> LanguageTests
        {
            get { return _languageTests; }
            set { SetProperty(ref _languageTests, value); }
        }
        public ObservableCollection<Reference> References
        {
            get { return _references; }
            set { SetProperty(ref _references, value); }
        }
        /// <summary>
        /// The Show* flags from here down are notifying booleans for view visibility; in this code,
        /// their values are set by the selection setters above.
        /// </summary>
        public bool ShowTransferLocation
        {
            get { return _showTransferLocation; }
            set { SetProperty(ref _showTransferLocation, value); }
        }
        public bool ShowTransferReason
        {
            get { return _showTransferReason; }
            set { SetProperty(ref _showTransferReason, value); }
        }
        public bool ShowAllTransferFields
        {
            get { return _showAllTransferFields; }
            set { SetProperty(ref _showAllTransferFields, value); }
        }
        public bool ShowTransferSponsorName
        {
            get { return _showTransferSponsorName; }
            set { SetProperty(ref _showTransferSponsorName, value); }
        }
        public bool ShowAppliedApplicationStatus
        {
            get { return _showAppliedApplicationStatus; }
            set { SetProperty(ref _showAppliedApplicationStatus, value); }
        }
        public bool ShowAppliedApplicationStatusOther
        {
            get { return _showAppliedApplicationStatusOther; }
            set { SetProperty(ref _showAppliedApplicationStatusOther, value); }
        }
        public bool ShowELLATECScholarshipFields
        {
            get { return _showELLATECScholarshipFields; }
            set { SetProperty(ref _showELLATECScholarshipFields, value); }
        }
        public bool ShowELLATECScholarshipStatusOther
        {
            get { return _showELLATECScholarshipStatusOther; }
            set { SetProperty(ref _showELLATECScholarshipStatusOther, value); }
        }
        public bool ShowLanguageTests
        {
            get { return _showLanguageTests; }
            set { SetProperty(ref _showLanguageTests, value); }
        }
        public bool ShowReferences
        {
            get { return _showReferences; }
            set { SetProperty(ref _showReferences, value); }
        }
        public bool ShowGREScore
        {
            get { return _showGREScore; }
            set { SetProperty(ref _showGREScore, value); }
        }
        public bool ShowScholarshipTransferDegree
        {
            get { return _showScholarshipTransferDegree; }
            set { SetProperty(ref _showScholarshipTransferDegree, value); }
        }
        public bool ShowFieldOfStudy
        {
            get { return _showFieldOfStudy; }
            set { SetProperty(ref _showFieldOfStudy, value); }
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Appends one empty test. The guard compares with exactly 3, so a list that already holds
        /// three entries is left unchanged.
        /// </summary>
        private void AddLanguageTest()
        {
            if (LanguageTests.Count == 3)
                return;

            LanguageTests.Add(new LanguageTest());
        }

        /// <summary>
        /// Removes the most recently added test but never empties the list. At exactly one entry
        /// the call does nothing.
        /// </summary>
        private void DeleteLanguageTest()
        {
            if (LanguageTests.Count == 1)
                return;

            LanguageTests.RemoveAt(LanguageTests.Count - 1);
        }
        
        /// <summary>
        /// Shows the CallApi indicator around the request and hides it once the response arrives.
        /// An exception from the request propagates before Hide runs.
        /// </summary>
        private async Task GetUniversities(string countryId)
        {
            CallApi.Show();
            UniversitiesResponse resp = await ScholarshipController.GetUniversities(countryId);
            CallApi.Hide();
            // Only status 200 updates the list; any other status leaves the previous
            // UniversityNameList in place.
            if (resp.Status == 200)
            {
                // Sorts the response list in place by Name using string.CompareTo, so "Zayed
                // University" and "Abu Dhabi University" end up as "Abu Dhabi University", "Zayed
                // University".
                resp.List.Sort(delegate (LookupsUiModel a, LookupsUiModel b) {
                    return a.Name.CompareTo(b.Name);
                });
                // A new List object is assigned instead of changing the existing one, so the
                // property receives a different instance on each successful lookup.
                UniversityNameList = new List<LookupsUiModel>(resp.List);
            }
        }

        /// <summary>
        /// With DegreeMainList ids 3, 4, 5 and 9, true gives both lists 3, 4 and 5, and false gives
        /// all four. Each list gets its own copy. A DegreeLevel already set to id "9" is not
        /// cleared when it is filtered out.
        /// </summary>
        private void UpdateDegreesLists(bool filterExchangeProgram)
        {
            // The filtered list is built on every call, even when false means it is not used.
            var list = DegreeMainList.Where(x => x.id != "9").ToList();
            ScholarshipTransferDegreeList = new List<LookupsUiModel>(filterExchangeProgram ? list : DegreeMainList);
            DegreeLevelList = new List<LookupsUiModel>(filterExchangeProgram ? list : DegreeMainList);
        }
        #endregion
    }
}
