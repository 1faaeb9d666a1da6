/*
 * Fills the scholarship application form's picker lists from reference data. LoadLookups awaits
 * the scholarship lookups, then the emirates, then the passport issue places, and later the
 * scholarship countries. Each set of raw entries is turned into LookupsUiModel lists, some sorted
 * or filtered first, and assigned to the view-model properties the form binds to. A property is
 * only assigned when its source is non-null, or non-empty for the controller results, so otherwise
 * it keeps its previous value. A failure anywhere stops the remaining assignments but leaves
 * earlier ones in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.API.Controllers;
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        private async Task LoadLookups()
        {
            // Shown before the first await and hidden in the finally block, so the busy indicator
            // goes away whether loading succeeds or throws.
            CallApi.Show();
            try
            {
                // The raw result is kept in Lookups as well as used below. If it is null, the
                // emirates and passport calls still run, and the first member access on res then
                // throws a NullReferenceException, which the catch absorbs.
                var res = await ScholarshipController.GetScholarshipLookups();
                Lookups = res;

                var emirates = await ConfigurationController.GetEmirates();
                var emiratesList = new List<LookupsUiModel>();
                // A null or empty result leaves emiratesList empty, and then ResidenceEmirateList
                // is not assigned further down.
                if (emirates != null && emirates.Any())
                    emiratesList = emirates.Select(emirate => new LookupsUiModel
                    {
                        id = emirate.Id.ToString(), Name = emirate.Name
                    }).ToList();
                // Sorts alphabetically by Name using string.CompareTo. A null Name on the
                // left-hand item of a comparison throws, which ends the whole load through the
                // catch.
                if (emiratesList.Any())
                    emiratesList.Sort((a, b) => a.Name.CompareTo(b.Name));


                var passportIssuePlaces = await ConfigurationController.GetPassportIssuePlaces();
                var passportPlaces = new List<LookupsUiModel>();
                if (passportIssuePlaces != null && passportIssuePlaces.Any())
                    passportPlaces = passportIssuePlaces.Select(place => new LookupsUiModel
                    {
                        id = place.Id.ToString(), Name = place.Name
                    }).ToList();
                if (passportPlaces.Any())
                    passportPlaces.Sort((a, b) => a.Name.CompareTo(b.Name));

                if (res.YesNos != null)
                {
                    // Each yes/no property gets its own List from a separate conversion call, so
                    // adding or removing entries in one list does not change the others.
                    AppliedScholarshipEarlyList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    UnderELLATECScholarshipList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    AcceptedInUniversityList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    AlreadyEnrolledList = new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    AnyLanguageProficiencyList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    TravelWithDependentsList = new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    IsDisabledList = new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                    EmployerNOCList = new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.YesNos));
                }

                if (res.ApplicationTerms != null)
                {
                    ApplicationTermList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.ApplicationTerms));
                }

                if (res.ShipTransferStatus != null)
                {
                    // Sorts res.ShipTransferStatus in place by id compared as text, not as a
                    // number. For example, ids "2" and "10" end up with "10" first.
                    res.ShipTransferStatus.Sort((a, b) => a.id.CompareTo(b.id));
                    ScholarshipTransferStatusList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.ShipTransferStatus));
                }

                if (res.ShipTransferLocation != null)
                {
                    ScholarshipTransferLocationList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.ShipTransferLocation));
                }

                if (res.ShipTransferSponsorBy != null)
                {
                    ScholarshipTransferSponsorByList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.ShipTransferSponsorBy));
                }

                if (res.ShipTransferDegree != null)
                {
                    // Replaces res.ShipTransferDegree with only the entries whose id is "3", "4",
                    // "5" or "9", then sorts what remains by text id.
                    res.ShipTransferDegree = res.ShipTransferDegree.Where(x =>
                        x.id == "3" || x.id == "4" || x.id == "5" || x.id == "9").ToList();
                    res.ShipTransferDegree.Sort((a, b) => a.id.CompareTo(b.id));
                    // DegreeMainList is built once. The transfer-degree and degree-level lists are
                    // new List objects made from it, so their membership can change independently
                    // of DegreeMainList.
                    DegreeMainList = new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.ShipTransferDegree));
                    ScholarshipTransferDegreeList =
                        new List<LookupsUiModel>(DegreeMainList);
                    DegreeLevelList =
                        new List<LookupsUiModel>(DegreeMainList);
                }

                if (res.AppliedStatus != null)
                {
                    AppliedApplicationStatusList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.AppliedStatus));
                }

                if (res.ApprovalStatus != null)
                {
                    ELLATECScholarshipStatusList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.ApprovalStatus));
                }

                if (res.Countries != null)
                {
                    var countriesList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.Countries));
                    // Countries from the scholarship lookups are sorted by Name here, separately
                    // from the countries fetched from ConfigurationController further down.
                    countriesList.Sort((a, b) => a.Name.CompareTo(b.Name));
                    CountryOfStudyList = new List<LookupsUiModel>(countriesList);
                }

                if (res.MajorGroups != null)
                {
                    FieldOfStudyList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.MajorGroups));
                }

                if (res.Languages != null)
                {
                    LanguageTypeList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.Languages));
                }

                if (res.AcademicYears != null)
                {
                    AcademicYearList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.AcademicYears));
                }

                if (res.Gender != null)
                {
                    GenderList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.Gender));
                }

                if (res.NationalServiceStatus != null)
                {
                    res.NationalServiceStatus.Sort((a, b) => a.id.CompareTo(b.id));
                    NationalServiceStatusList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.NationalServiceStatus));
                }

                // Uses the sorted passport places built earlier. If there are none,
                // PassportPlaceOfIssueList keeps whatever value it had.
                if (passportPlaces.Any()) PassportPlaceOfIssueList = new List<LookupsUiModel>(passportPlaces);

                if (res.MaritalStatus != null)
                {
                    MaritalStatusList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.MaritalStatus));
                }

                if (res.MobilePhoneCodes != null)
                {
                    MobileCodeList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.MobilePhoneCodes));
                }

                if (res.Relationships != null)
                {
                    // Guardian and emergency-contact relationships come from two separate
                    // conversions of the same source, so each list can be changed on its own.
                    LegalGuardianRelationshipList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.Relationships));
                    EmergencyContactRelationshipList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.Relationships));
                }

                if (res.PhoneCodes != null)
                {
                    LegalGuardianPhoneCodeList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.PhoneCodes));
                }

                if (emiratesList.Any()) ResidenceEmirateList = new List<LookupsUiModel>(emiratesList);
                
                // This third configuration call is awaited only after most properties are set. If
                // it throws, the properties from SchoolTypes onward are never assigned.
                var countriesForScholarship = await ConfigurationController.GetCountriesForScholarship();
                
                var countries = new List<LookupsUiModel>();
                if (countriesForScholarship != null && countriesForScholarship.Any())
                    countries = countriesForScholarship.Select(c => new LookupsUiModel
                    {
                        id = c.Id.ToString(), Name = c.Name
                    }).ToList();
                // This if guards only the Sort on the next line. The block below is a separate
                // check, whatever the indentation suggests.
                if (countries.Any())
                    countries.Sort((a, b) => a.Name.CompareTo(b.Name));
                    
                    if (countries.Any())
                    {
                        // The three institute-country properties each get their own copy of the
                        // sorted countries list.
                        HighSchoolIssueCountryList = new List<LookupsUiModel>(countries);
                        GraduationInstituteCountryList = new List<LookupsUiModel>(countries);
                        MasterInstituteCountryList = new List<LookupsUiModel>(countries);
                    }

                if (res.SchoolTypes != null)
                {
                    // School types are sorted in place by text id. The main list and the working
                    // list are then built by two separate conversions, so filtering the working
                    // list leaves the main list whole.
                    res.SchoolTypes.Sort((a, b) => a.id.CompareTo(b.id));
                    HighSchoolSchoolTypeMainList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.SchoolTypes));
                    HighSchoolSchoolTypeList = new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.SchoolTypes));
                }

                if (res.Schools != null)
                {
                    HighSchoolSchoolNameInsideUAEList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.Schools));
                }

                if (res.StudyCertificates != null)
                {
                    HighSchoolStudySystemList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.StudyCertificates));
                }

                if (res.SchoolZones != null)
                {
                    HighSchoolZoneList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.SchoolZones));
                }

                if (res.EquivalencyStatus != null)
                {
                    res.EquivalencyStatus.Sort((a, b) => a.id.CompareTo(b.id));
                    // The sort comes first, so each filtered list keeps text-id order. The
                    // high-school list drops ids "4" and "6", while the graduation and master
                    // lists keep only "4", "6" and "9". For example, ids {"1", "4", "6", "9"} give
                    // high school {"1", "9"} and graduation {"4", "6", "9"}, so "9" appears in
                    // both.
                    HighSchoolIsEqualizedList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.EquivalencyStatus.Where(x =>
                            x.id != "4" && x.id != "6").ToList()));
                    GraduationIsEqualizedList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.EquivalencyStatus.Where(x =>
                            x.id == "4" || x.id == "6" || x.id == "9").ToList()));
                    // Built by its own filter and conversion, so it does not share a List with
                    // GraduationIsEqualizedList even though both hold the same ids.
                    MasterIsEqualizedList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.EquivalencyStatus.Where(x =>
                            x.id == "4" || x.id == "6" || x.id == "9").ToList()));
                }

                if (res.EmployerType != null)
                {
                    EmployerTypeList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.EmployerType));
                }

                if (res.EmployeeLeaveTypes != null)
                {
                    // StudyLeaveStatusList takes its entries from EmployeeLeaveTypes, while
                    // StudyLeaveTypeList further down takes them from EmployeeSalaryTypes.
                    StudyLeaveStatusList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.EmployeeLeaveTypes));
                }

                if (res.StudyMode != null)
                {
                    StudyModeList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.StudyMode));
                }

                if (res.EmployeeSalaryTypes != null)
                {
                    StudyLeaveTypeList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.EmployeeSalaryTypes));
                }

                if (res.IsEmployee != null)
                {
                    // Last assignment in the sequence, so any earlier exception leaves
                    // AreYouEmployedList unset.
                    AreYouEmployedList =
                        new List<LookupsUiModel>(LookupsUiModel.GetListUiFromJsonModel(res.IsEmployee));
                }
            }
            catch (Exception e)
            {
                // Only the message is written and nothing is rethrown, so the awaiting caller
                // completes normally even when some lists were never filled.
                Console.WriteLine(e.Message);
            }
            finally
            {
                // Runs after both success and failure.
                CallApi.Hide();
            }
        }
    }
}
