/*
 * Rebuilds a partly filled scholarship application from a saved draft so the user can continue
 * editing it. LoadDraftData fetches the draft through ServiceCatalogController.GetDraft and
 * deserializes its JSON into a ScholarshipApplication, which becomes the view model's
 * _applicationModel. It then copies each section of that model onto the bound properties. Choice
 * fields are resolved by matching the stored id against the matching option list, while free-text
 * fields are copied as they are. Several sections are gated by Show… flags on the view model, so
 * they must be read after the properties they may depend on have been assigned.
 */
using JaldeZo.API;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using JaldeZo.API.Controllers;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        /// <summary>
        /// Fills the view model from the draft stored under applicationId. Sections are restored in
        /// a fixed order: preferences, language tests, references, general data, address, health,
        /// certificates, subjects, then employment. A missing section leaves its properties
        /// untouched. Any exception stops the rest of the load, but properties assigned before it
        /// keep their values.
        /// </summary>
        private async Task LoadDraftData(string applicationId)
        {
            try
            {
                // The busy indicator is shown before the request. The finally block hides it on
                // every exit, including the two early returns below.
                CallApi.Show();
                var response = await ServiceCatalogController.GetDraft(applicationId);
                // A null or empty DraftJson means nothing was saved, so the method returns quietly
                // without an alert and the view model keeps its current state.
                if (string.IsNullOrEmpty(response.DraftJson)) return;
                // JSON whose content is the literal null deserializes to null, which the next
                // check reports as a server error.
                var draft = JsonConvert.DeserializeObject<ScholarshipApplication>(response.DraftJson);

                // The alert is awaited while the busy indicator is still visible; the indicator is
                // hidden in finally only after the user dismisses it.
                if (draft == null)
                {
                    await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, ApplicationResource.servererror, ApplicationResource.OK);
                    return;
                }

                // The deserialized draft replaces the working application model, so later saves
                // start from the draft rather than from a fresh object.
                _applicationModel = draft;
                // The CRM id from the response is written to both the model and the
                // CRMApplicationId property in one chained assignment, keeping the two in step.
                _applicationModel.CrmApplicationId = CRMApplicationId = response.CRM_Id;
                OrderNumber = response.OrderNumber;

                // 1) StudentPreferenceRequest - study preferences
                if (draft.StudentPreferenceRequest != null)
                {
                    var pref = draft.StudentPreferenceRequest;
                    if (pref.ApplicationTerm.HasValue)
                    {
                        // Nullable ints are compared as strings against the option ids. For
                        // example, an ApplicationTerm of 3 becomes "3" and selects the option
                        // whose id is "3". If no option matches, FirstOrDefault leaves the
                        // property null.
                        ApplicationTerm = ApplicationTermList.FirstOrDefault(x => x.id == pref.ApplicationTerm.ToString());
                    }
                    if (pref.ScholarshipTransferStatusId.HasValue)
                    {
                        ScholarshipTransferStatus = ScholarshipTransferStatusList.FirstOrDefault(x => x.id == pref.ScholarshipTransferStatusId.ToString());
                        if (pref.ScholarshipTransferStatusId.HasValue)
                        {
                            // The transfer status decides which transfer details are restored.
                            // Status 2 restores the location and the reason. Status 3 restores the
                            // same fields without those two. Any other value restores only the
                            // status itself.
                            switch (pref.ScholarshipTransferStatusId)
                            {
                                case 2:
                                    if (pref.ScholarshipTransferLocationId.HasValue)
                                    {
                                        ScholarshipTransferLocation = ScholarshipTransferLocationList.FirstOrDefault(x => x.id == pref.ScholarshipTransferLocationId.ToString());
                                    }
                                    if (pref.ScholarshipTransferSponsorById.HasValue)
                                    {
                                        ScholarshipTransferSponsorBy = ScholarshipTransferSponsorByList.FirstOrDefault(x => x.id == pref.ScholarshipTransferSponsorById.ToString());
                                        // The sponsor name is free text kept only when sponsor
                                        // option 2 is stored. For any other sponsor choice the
                                        // saved name is ignored.
                                        if (pref.ScholarshipTransferSponsorById == 2)
                                        {
                                            ScholarshipTransferSponsorName = pref.ScholarshipTransferSponsorName;
                                        }
                                    }
                                    ScholarshipTransferUniversityName = pref.ScholarshipTransferUniversityName;
                                    ScholarshipTransferStudentId = pref.ScholarshipTransferStudentId;
                                    if (pref.ScholarshipTransferDegreeId.HasValue)
                                    {
                                        ScholarshipTransferDegree = ScholarshipTransferDegreeList.FirstOrDefault(x => x.id == pref.ScholarshipTransferDegreeId.ToString());
                                    }
                                    ScholarshipTransferMajor = pref.ScholarshipTransferMajor;
                                    ScholarshipTransferCreditHours = pref.ScholarshipTransferCreditHours;
                                    ScholarshipTransferReason = pref.ScholarshipTransferReason;

                                    break;
                                // Unlike case 2, this branch never reads
                                // ScholarshipTransferLocationId or ScholarshipTransferReason, so
                                // any values the draft holds for them are not loaded.
                                case 3:
                                    if (pref.ScholarshipTransferSponsorById.HasValue)
                                    {
                                        ScholarshipTransferSponsorBy = ScholarshipTransferSponsorByList.FirstOrDefault(x => x.id == pref.ScholarshipTransferSponsorById.ToString());
                                        if (pref.ScholarshipTransferSponsorById == 2)
                                        {
                                            ScholarshipTransferSponsorName = pref.ScholarshipTransferSponsorName;
                                        }
                                    }
                                    ScholarshipTransferUniversityName = pref.ScholarshipTransferUniversityName;
                                    ScholarshipTransferStudentId = pref.ScholarshipTransferStudentId;
                                    if (pref.ScholarshipTransferDegreeId.HasValue)
                                    {
                                        ScholarshipTransferDegree = ScholarshipTransferDegreeList.FirstOrDefault(x => x.id == pref.ScholarshipTransferDegreeId.ToString());
                                    }
                                    ScholarshipTransferMajor = pref.ScholarshipTransferMajor;
                                    ScholarshipTransferCreditHours = pref.ScholarshipTransferCreditHours;
                                    break;
                            }
                        }
                    }
                    if (pref.AppliedScholarshipEarlyId.HasValue)
                    {
                        AppliedScholarshipEarly = AppliedScholarshipEarlyList.FirstOrDefault(x => x.id == pref.AppliedScholarshipEarlyId.ToString());
                        // The application status is restored only when the early-application
                        // answer is 1. Its free-text "other" value is restored only when the
                        // status is 9.
                        if (pref.AppliedScholarshipEarlyId == 1)
                        {
                            if (pref.AppliedApplicationStatusId.HasValue)
                            {
                                AppliedApplicationStatus = AppliedApplicationStatusList.FirstOrDefault(x => x.id == pref.AppliedApplicationStatusId.ToString());
                                if (pref.AppliedApplicationStatusId == 9)
                                {
                                    AppliedApplicationStatusOther = pref.AppliedApplicationStatusOther;
                                }
                            }
                        }
                    }
                    if (pref.UnderELLATECScholarshipId.HasValue)
                    {
                        UnderELLATECScholarship = UnderELLATECScholarshipList.FirstOrDefault(x => x.id == pref.UnderELLATECScholarshipId.ToString());
                        // The ELLATEC details are loaded only for answer 1. The status "other"
                        // text follows the same rule as above, loading only for status id 9.
                        if (pref.UnderELLATECScholarshipId == 1)
                        {
                            ELLATECScholarshipId = pref.EllatecScholarshipId;
                            ELLATECScholarshipCountry = pref.EllatecScholarshipCountry;
                            ELLATECScholarshipUniversityName = pref.EllatecScholarshipUniversityName;
                            ELLATECScholarshipMajor = pref.EllatecScholarshipMajor;
                            if (pref.EllatecScholarshipStatusId.HasValue)
                            {
                                ELLATECScholarshipStatus = ELLATECScholarshipStatusList.FirstOrDefault(x => x.id == pref.EllatecScholarshipStatusId.ToString());
                                if (pref.EllatecScholarshipStatusId == 9)
                                {
                                    ELLATECScholarshipStatusOther = pref.EllatecScholarshipStatusOther;
                                }
                            }
                        }
                    }
                    if (pref.AcceptedInUniversityId.HasValue)
                    {
                        AcceptedInUniversity = AcceptedInUniversityList.FirstOrDefault(x => x.id == pref.AcceptedInUniversityId.ToString());
                    }
                    if (pref.CountryOfStudyId.HasValue)
                    {
                        CountryOfStudy = CountryOfStudyList.FirstOrDefault(x => x.id == pref.CountryOfStudyId.ToString());
                        // The university can only be chosen after the list for the selected
                        // country exists, so it is looked up inside the country branch and only
                        // when a university id was saved.
                        if (pref.UniversityNameId.HasValue)
                        {
                            // GetUniversities is awaited with the resolved country's id before
                            // UniversityNameList is read. Without the await, the lookup below
                            // could run against an empty or stale list.
                            await GetUniversities(CountryOfStudy.id);
                            if (UniversityNameList != null && UniversityNameList.Any())
                            {
                                UniversityName = UniversityNameList.FirstOrDefault(x => x.id == pref.UniversityNameId.ToString());
                            }
                        }
                    }
                    if (pref.DegreeLevelId.HasValue)
                    {
                        DegreeLevel = DegreeLevelList.FirstOrDefault(x => x.id == pref.DegreeLevelId.ToString());
                    }
                    if (pref.FieldOfStudyId.HasValue)
                    {
                        FieldOfStudy = FieldOfStudyList.FirstOrDefault(x => x.id == pref.FieldOfStudyId.ToString());
                    }

                    AdmissionOfferMajor = pref.AdmissionOfferMajor;

                    // YearsOfStudy is held as a string on the view model, so a stored 4 becomes
                    // "4".
                    if (pref.YearsOfStudy.HasValue)
                    {
                        YearsOfStudy = pref.YearsOfStudy.ToString();
                    }
                    // Dates are assigned only when present, so a missing date keeps whatever value
                    // the property already had instead of overwriting it.
                    if (pref.StudyStartDate.HasValue)
                    {
                        StudyStartDate = pref.StudyStartDate.Value;
                    }
                    if (pref.StudyExpectedGraduationDate.HasValue)
                    {
                        StudyExpectedGraduationDate = pref.StudyExpectedGraduationDate.Value;
                    }

                    if (pref.AlreadyEnrolledId.HasValue)
                    {
                        AlreadyEnrolled = AlreadyEnrolledList.FirstOrDefault(x => x.id == pref.AlreadyEnrolledId.ToString());
                    }
                    // The GRE value is copied directly from GreScoreId, with no lookup against an
                    // option list.
                    GREScore = pref.GreScoreId;

                    if (pref.AnyLanguageProficiencyId.HasValue)
                    {
                        AnyLanguageProficiency = AnyLanguageProficiencyList.FirstOrDefault(x => x.id == pref.AnyLanguageProficiencyId.ToString());
                    }
                }

                // 2) StudentPrefLanguageRequests - Language Test list
                if (draft.StudentPrefLanguageRequests != null && draft.StudentPrefLanguageRequests.Any())
                {
                    // The language-test collection is replaced only when the draft has at least
                    // one entry. An empty or missing list keeps the current collection. A test
                    // type with no id, or with no matching option, becomes null.
                    LanguageTests = new ObservableCollection<LanguageTest>(
                        draft.StudentPrefLanguageRequests.Select(e => new LanguageTest
                        {
                            Type = e.LanguageTypeId.HasValue ? LanguageTypeList.FirstOrDefault(x => x.id == e.LanguageTypeId.ToString()) : null,
                            Score = e.LanguageScore,
                            Date = e.LanguageDate
                        }).ToList());
                }

                // 3) StudentPrefReferenceRequests - References list
                if (draft.StudentPrefReferenceRequests != null && draft.StudentPrefReferenceRequests.Any())
                {
                    // As with language tests, a new collection is built only from a non-empty
                    // list, and each reference is copied field by field.
                    References = new ObservableCollection<Reference>(
                        draft.StudentPrefReferenceRequests.Select(e => new Reference
                        {
                            RefereeName = e.RefereeName,
                            RefereePosition = e.RefereePosition,
                            PlaceOfWork = e.PlaceOfWork,
                            Email = e.Email,
                            MobileNumber = e.MobileNumber
                        }).ToList());
                }

                // 4) StudentGeneralRequest - Student Information
                if (draft.StudentGeneralRequest != null)
                {
                    var general = draft.StudentGeneralRequest;
                    if (general.AcademicYearId.HasValue)
                    {
                        AcademicYear = AcademicYearList.FirstOrDefault(x => x.id == general.AcademicYearId.ToString());
                    }
                    NameArabic = general.NameArabic;
                    NameEnglish = general.NameEnglish;
                    if (general.GenderId.HasValue)
                    {
                        Gender = GenderList.FirstOrDefault(x => x.id == general.GenderId.ToString());
                        // National service status is restored only for gender id 1. Here the
                        // stored id is already a string, so it is compared without ToString.
                        if (general.GenderId == 1 && general.NationalServiceStatusId != null)
                        {
                            NationalServiceStatus = NationalServiceStatusList.FirstOrDefault(x => x.id == general.NationalServiceStatusId);
                        }
                    }
                    DateOfBirth = general.DateofBirth;
                    PlaceOfBirth = general.PlaceOfBirth;
                    PassportNo = general.PassportNo;
                    if (general.PassportPlaceOfIssueId != null)
                    {
                        PassportPlaceOfIssue = PassportPlaceOfIssueList.FirstOrDefault(x => x.id == general.PassportPlaceOfIssueId);
                    }
                    PassportDateOfIssue = general.PassportDateOfIssue;
                    PassportDateOfExpiry = general.PassportDateofExpiry;
                    // These numeric fields are converted to text for the string-bound properties.
                    PassportUnifiedNo = general.PassportUnifiedNo.ToString();
                    AlEdhbara = general.AlEdhbara.ToString();
                    EmirateId = general.EmirateId;
                    FamilyBookNo = general.FamilyBookNo.ToString();
                    FamilyId = general.FamilyId.ToString();
                    TownId = general.TownId.ToString();
                    if (general.MaritalStatusId.HasValue)
                    {
                        MaritalStatus = MaritalStatusList.FirstOrDefault(x => x.id == general.MaritalStatusId.ToString());
                        // Dependents data is restored only for marital status ids 1, 3 and 4. The
                        // number travelling is kept only when TravelWithDependents is the string
                        // "1".
                        if (general.MaritalStatusId == 1 || general.MaritalStatusId == 3 || general.MaritalStatusId == 4)
                        {
                            MarriedDependents = general.MarriedDependents;
                            if (general.TravelWithDependents != null)
                            {
                                TravelWithDependents = TravelWithDependentsList.FirstOrDefault(x => x.id == general.TravelWithDependents);
                                if (general.TravelWithDependents == "1")
                                {
                                    NumberOfDependentsTraveling = general.NumberOfDependentsTraveling;
                                }
                            }
                        }

                    }
                }

                // 5) StudentAddressRequest - Contact details
                if (draft.StudentAddressRequest != null)
                {
                    var address = draft.StudentAddressRequest;
                    StudentEmail = address.StudentEmail;
                    if (address.MobileCode != null)
                    {
                        MobileCode = MobileCodeList.FirstOrDefault(x => x.id == address.MobileCode);
                    }
                    MobileNo = address.MobileNo?.ToString();
                    if (address.AlternativeMobileCode != null)
                    {
                        AlternativeMobileCode = MobileCodeList.FirstOrDefault(x => x.id == address.AlternativeMobileCode);
                    }
                    AlternativeMobileNo = address.AlternativeMobileNo;
                    // ShowLegalGuardian is read at this moment, from state already set above. If
                    // it is false, none of the guardian fields load, even when the draft contains
                    // them.
                    if (ShowLegalGuardian)
                    {
                        LegalGuardianName = address.LegalGuardianName;
                        if (address.LegalGuardianRelationshipId != null)
                        {
                            LegalGuardianRelationship = LegalGuardianRelationshipList.FirstOrDefault(x => x.id == address.LegalGuardianRelationshipId);
                        }
                        // This check sits outside the null check above. A null relationship id
                        // simply fails the comparison with "9".
                        if (address.LegalGuardianRelationshipId == "9")
                        {
                            LegalGuardianRelationshipOther = address.LegalGuardianRelationshipOther;
                        }
                        LegalGuardianEmail = address.LegalGuardianEmail;
                        if (address.LegalGuardianPhoneCode != null)
                        {
                            LegalGuardianPhoneCode = LegalGuardianPhoneCodeList.FirstOrDefault(x => x.id == address.LegalGuardianPhoneCode);
                        }
                        LegalGuardianPhoneNo = address.LegalGuardianPhoneNo?.ToString();
                    }
                    EmergencyContactName = address.EmergencyContactName;
                    // The emergency relationship is matched by Name rather than id and has no null
                    // guard. A name that matches no option leaves the property null.
                    EmergencyContactRelationship = EmergencyContactRelationshipList.FirstOrDefault(x => x.Name == address.EmergencyContactRelationship);
                    if (address.EmergencyContactMobileCode != null)
                    {
                        EmergencyContactMobileCode = MobileCodeList.FirstOrDefault(x => x.id == address.EmergencyContactMobileCode);
                    }
                    EmergencyContactMobileNo = address.EmergencyContactMobileNo;
                    if (address.ResidenceEmirateId != null)
                    {
                        ResidenceEmirate = ResidenceEmirateList.FirstOrDefault(x => x.id == address.ResidenceEmirateId);
                    }
                    ResidenceCity = address.ResidenceCity;

                }

                // 6) StudentHealthRequest - Health Status
                if (draft.StudentHealthRequest != null)
                {
                    var health = draft.StudentHealthRequest;
                    if (health.DisabilityId.HasValue)
                    {
                        IsDisabled = IsDisabledList.FirstOrDefault(x => x.id == health.DisabilityId.ToString());
                        if (health.DisabilityId == 1)
                        {
                            DisabilityDescription = health.DisabilityDescription;
                        }
                    }
                }

                // 7) StudentLastCertificateRequest - High school and higher education
                if (draft.StudentLastCertificateRequest != null)
                {
                    var lastCertificate = draft.StudentLastCertificateRequest;
                    if (lastCertificate.HighSchoolIssueCountryId != null)
                    {
                        HighSchoolIssueCountry = HighSchoolIssueCountryList.FirstOrDefault(x => x.id == lastCertificate.HighSchoolIssueCountryId);
                    }
                    if (lastCertificate.HighSchoolSchoolTypeId.HasValue)
                    {
                        HighSchoolSchoolType = HighSchoolSchoolTypeList.FirstOrDefault(x => x.id == lastCertificate.HighSchoolSchoolTypeId.ToString());
                    }
                    // The Show… flags in this section are evaluated line by line, after
                    // HighSchoolSchoolType, the issue country and the properties set earlier have
                    // been assigned. Reordering these statements can change which fields are
                    // restored.
                    if (ShowHighSchoolSchoolTypeOther)
                    {
                        HighSchoolSchoolTypeOther = lastCertificate.HighSchoolSchoolTypeOther;
                    }
                    if (ShowHighSchoolSchoolNameInsideUAE && lastCertificate.HighSchoolSchoolNameList != null)
                    {
                        // The inside-UAE school is a list choice keyed by
                        // HighSchoolSchoolNameList. The outside-UAE school below is plain text
                        // from HighSchoolSchoolName.
                        HighSchoolSchoolNameInsideUAE = HighSchoolSchoolNameInsideUAEList.FirstOrDefault(x => x.id == lastCertificate.HighSchoolSchoolNameList);
                    }
                    if (ShowHighSchoolSchoolNameOutsideUAE)
                    {
                        HighSchoolSchoolNameOutsideUAE = lastCertificate.HighSchoolSchoolName;
                    }
                    if (lastCertificate.HighSchoolStudySystemId.HasValue)
                    {
                        HighSchoolStudySystem = HighSchoolStudySystemList.FirstOrDefault(x => x.id == lastCertificate.HighSchoolStudySystemId.ToString());
                    }
                    if (ShowHighSchoolG12Average)
                    {
                        HighSchoolG12Average = lastCertificate.HighSchoolG12Average;
                    }
                    if (lastCertificate.HighSchoolZoneId.HasValue)
                    {
                        HighSchoolZone = HighSchoolZoneList.FirstOrDefault(x => x.id == lastCertificate.HighSchoolZoneId.ToString());
                    }
                    HighSchoolExitYear = lastCertificate.HighSchoolExitYear;
                    if (lastCertificate.HighSchoolIsEqualizedId.HasValue)
                    {
                        HighSchoolIsEqualized = HighSchoolIsEqualizedList.FirstOrDefault(x => x.id == lastCertificate.HighSchoolIsEqualizedId.ToString());
                    }
                    // EmSAT scores are converted to strings one by one. A score without a value
                    // leaves its property unchanged.
                    if (ShowEmSAT)
                    {
                        if (lastCertificate.EmSATEnglishScore.HasValue) EmSATEnglish = lastCertificate.EmSATEnglishScore.ToString();
                        if (lastCertificate.EmSATMathScore.HasValue) EmSATMath = lastCertificate.EmSATMathScore.ToString();
                        if (lastCertificate.EmSATPhysicsScore.HasValue) EmSATPhysics = lastCertificate.EmSATPhysicsScore.ToString();
                        if (lastCertificate.EmSATBiologyScore.HasValue) EmSATBiology = lastCertificate.EmSATBiologyScore.ToString();
                        if (lastCertificate.EmSATChemistryScore.HasValue) EmSATChemistry = lastCertificate.EmSATChemistryScore.ToString();
                        if (lastCertificate.EmSATArabicScore.HasValue) EmSATArabic = lastCertificate.EmSATArabicScore.ToString();
                        if (lastCertificate.EmSATComputerScienceId.HasValue) EmSATComputerScience = lastCertificate.EmSATComputerScienceId.ToString();
                    }
                    if (ShowBachelorFields)
                    {
                        GraduationInstituteName = lastCertificate.GraduationInstituteName;
                        if (lastCertificate.GraduationInstituteCountryId != null)
                        {
                            GraduationInstituteCountry = GraduationInstituteCountryList.FirstOrDefault(x => x.id == lastCertificate.GraduationInstituteCountryId);
                        }
                        // The graduation sponsor is matched by Name against the transfer sponsor
                        // option list, not by id. The master's sponsor below works the same way.
                        if (lastCertificate.GraduationSponsor != null)
                        {
                            GraduationSponsor = ScholarshipTransferSponsorByList.FirstOrDefault(x => x.Name == lastCertificate.GraduationSponsor);
                        }
                        GraduationSpecialization = lastCertificate.GraduationSpecialization;
                        GraduationCumulativeGPA = lastCertificate.GraduationCumulativeGPA;
                        GraduationCompletionYear = lastCertificate.GraduationCompletionYear;
                        if (lastCertificate.GraduationIsEqualizedId.HasValue)
                        {
                            GraduationIsEqualized = GraduationIsEqualizedList.FirstOrDefault(x => x.id == lastCertificate.GraduationIsEqualizedId.ToString());
                        }
                    }
                    if (ShowMastersFields)
                    {
                        MasterInstituteName = lastCertificate.MasterInstituteName;
                        if (lastCertificate.MasterInstituteCountryId != null)
                        {
                            MasterInstituteCountry = MasterInstituteCountryList.FirstOrDefault(x => x.id == lastCertificate.MasterInstituteCountryId);
                        }
                        if (lastCertificate.MasterSponsor != null)
                        {
                            MasterSponsor = ScholarshipTransferSponsorByList.FirstOrDefault(x => x.Name == lastCertificate.MasterSponsor);
                        }
                        MasterSpecialization = lastCertificate.MasterSpecialization;
                        MasterCumulativeGPA = lastCertificate.MasterCumulativeGPA;
                        MasterCompletionYear = lastCertificate.MasterCompletionYear;
                        // MasterIsEqualizedId is a string compared directly, while
                        // GraduationIsEqualizedId above is numeric and converted first.
                        if (lastCertificate.MasterIsEqualizedId != null)
                        {
                            MasterIsEqualized = MasterIsEqualizedList.FirstOrDefault(x => x.id == lastCertificate.MasterIsEqualizedId);
                        }
                    }
                }

                // 8) StudentLastCertificateSubjectsRequest - Certificate Subjects
                if (draft.StudentLastCertificateSubjectsRequest != null)
                {
                    var subjects = draft.StudentLastCertificateSubjectsRequest;
                    // Subjects are grouped by GradeType: 4 feeds IB, 1 feeds O level, 2 feeds AS
                    // level and 3 feeds A level.
                    if (ShowIBSubjects)
                    {
                        var ibSubjectsSaved = subjects.Where(x => x.GradeType == 4)?.ToList();
                        if (ibSubjectsSaved != null && ibSubjectsSaved.Any())
                        {
                            // Saved subjects are written by position into the existing slots of
                            // IBSubjects. The collection must already have at least as many
                            // entries as were saved, otherwise indexing throws and the catch skips
                            // all remaining sections.
                            for (var index = 0; index < ibSubjectsSaved.Count; index++)
                            {
                                IBSubjects[index].Subject = ibSubjectsSaved[index].Subject;
                                IBSubjects[index].Score = ibSubjectsSaved[index].Score;
                            }
                        }
                    }
                    if (ShowBritishSubjects)
                    {
                        var oSubjectsSaved = subjects.Where(x => x.GradeType == 1)?.ToList();
                        if (oSubjectsSaved != null && oSubjectsSaved.Any())
                        {
                            // For example, two saved O-level subjects fill OSubjects[0] and
                            // OSubjects[1], and any later slots keep their current subject and
                            // score.
                            for (var index = 0; index < oSubjectsSaved.Count; index++)
                            {
                                OSubjects[index].Subject = oSubjectsSaved[index].Subject;
                                OSubjects[index].Score = oSubjectsSaved[index].Score;
                            }
                        }
                        var asSubjectsSaved = subjects.Where(x => x.GradeType == 2)?.ToList();
                        if (asSubjectsSaved != null && asSubjectsSaved.Any())
                        {
                            // The same positional rule applies to ASSubjects: the saved count must
                            // not exceed the number of prepared slots.
                            for (var index = 0; index < asSubjectsSaved.Count; index++)
                            {
                                ASSubjects[index].Subject = asSubjectsSaved[index].Subject;
                                ASSubjects[index].Score = asSubjectsSaved[index].Score;
                            }
                        }
                        var aSubjectsSaved = subjects.Where(x => x.GradeType == 3)?.ToList();
                        if (aSubjectsSaved != null && aSubjectsSaved.Any())
                        {
                            // The A-level grade type is filled last. Only the Subject and Score of
                            // existing entries are changed; no entries are added or removed.
                            for (var index = 0; index < aSubjectsSaved.Count; index++)
                            {
                                ASubjects[index].Subject = aSubjectsSaved[index].Subject;
                                ASubjects[index].Score = aSubjectsSaved[index].Score;
                            }
                        }
                    }
                }

                // 9) StudentEmployeeRequest - Employment
                if (draft.StudentEmployeeRequest != null)
                {
                    var employment = draft.StudentEmployeeRequest;
                    if (employment.IsEmployeeId.HasValue)
                    {
                        // The employment answer is restored before ShowEmploymentFields is read,
                        // so the flag sees the loaded answer whenever it depends on it.
                        AreYouEmployed = AreYouEmployedList.FirstOrDefault(x => x.id == employment.IsEmployeeId.ToString());
                    }
                    if (ShowEmploymentFields)
                    {
                        EmployerName = employment.Employer;
                        if (employment.EmployerTypeId.HasValue)
                        {
                            EmployerType = EmployerTypeList.FirstOrDefault(x => x.id == employment.EmployerTypeId.ToString());
                        }
                        // A null years-of-experience value becomes a null string through the
                        // conditional access, not an empty one.
                        YearsOfExperience = employment.EmployeeYearOfExperiance?.ToString();
                        ManagerName = employment.EmployeeManager;
                        Designation = employment.EmployeeDesignation;
                        OfficePhone = employment.EmployerPhone;
                        OfficeEmail = employment.EmployerEmail;
                        if (employment.EmployeeOnStudyLeave.HasValue)
                        {
                            StudyLeaveStatus = StudyLeaveStatusList.FirstOrDefault(x => x.id == employment.EmployeeOnStudyLeave.ToString());
                        }
                        // The study-leave plan is gated by its own flag, read after
                        // StudyLeaveStatus has been assigned just above.
                        if (ShowStudyLeavePlan)
                        {
                            StudyLeavePlan = employment.EmployerLeavePlan;
                        }
                        if (employment.NocFromEmployer.HasValue)
                        {
                            EmployerNOC = EmployerNOCList.FirstOrDefault(x => x.id == employment.NocFromEmployer.ToString());
                        }
                        if (employment.EmployeeStudyMode.HasValue)
                        {
                            StudyMode = StudyModeList.FirstOrDefault(x => x.id == employment.EmployeeStudyMode.ToString());
                        }
                        // The leave dates are copied without a HasValue check, so a missing date
                        // in the draft overwrites the current value.
                        StudyLeaveStartDate = employment.StudyLeaveFromDate;
                        StudyLeaveEndDate = employment.StudyLeaveToDate;
                        if (employment.EmployeeLeaveSalary.HasValue)
                        {
                            StudyLeaveType = StudyLeaveTypeList.FirstOrDefault(x => x.id == employment.EmployeeLeaveSalary.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and logged but not shown to the user. The form keeps
                // whatever sections had already been restored.
                Helpers.CommonUtils.ReportException(ex);
                Console.WriteLine(ex);
            }
            finally
            {
                // Hiding the indicator here covers normal completion, both early returns and any
                // exception.
                CallApi.Hide();
            }
        }
    }
}
