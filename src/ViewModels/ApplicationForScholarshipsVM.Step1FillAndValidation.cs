/*
 * Copies the first step of a scholarship application from the view model's bound form properties
 * into the request objects held on _applicationModel, and checks those same properties before they
 * are sent. ValidateStep1 walks the form in display order, shows one localized message for the
 * first missing or malformed answer and returns false; it returns true only when every check
 * passes. FillPropertiesIntoApplicationStep1 builds fresh request objects and copies conditional
 * answers only when their controlling choice selects them. Neither method calls the other, so a
 * caller that wants only checked data in the model has to run ValidateStep1 before the fill.
 */
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        /// <summary>
        /// Lookup option lists the form binds to, each assigned through SetProperty so bindings can
        /// be notified; neither method in this file reads these three lists.
        /// </summary>
        public List<LookupsUiModel> AcademicYearList
        {
            get { return _academicYearList; }
            set { SetProperty(ref _academicYearList, value); }
        }
        public List<LookupsUiModel> GenderList
        {
            get { return _genderList; }
            set { SetProperty(ref _genderList, value); }
        }
        public List<LookupsUiModel> NationalServiceStatusList
        {
            get { return _nationalServiceStatusList; }
            set { SetProperty(ref _nationalServiceStatusList, value); }
        }

        /// <summary>
        /// Builds a new StudentPreferenceRequest on each call, so any field whose gate is not met
        /// stays at its default instead of carrying over an earlier answer. Selected lookup items
        /// are reduced to their id through a null-conditional chain, so an unselected item gives
        /// null rather than throwing.
        /// </summary>
        private void FillPropertiesIntoApplicationStep1()
        {
            var studentPreferenceRequest = new StudentPreferenceRequest();

            // With no term selected, ApplicationTerm is null and the request gets a null term.
            studentPreferenceRequest.ApplicationTerm = ApplicationTerm?.id?.ToNullableInt();

            // The transfer status picks which transfer fields are copied: Yes copies all of them,
            // NotYet copies the same set without location, degree and reason, and any other value
            // or null copies none.
            studentPreferenceRequest.ScholarshipTransferStatusId = ScholarshipTransferStatus?.id?.ToNullableInt();
            if (studentPreferenceRequest.ScholarshipTransferStatusId == (int)TransferScholarshipOption.Yes)
            {
                studentPreferenceRequest.ScholarshipTransferLocationId = ScholarshipTransferLocation?.id?.ToNullableInt();
                studentPreferenceRequest.ScholarshipTransferSponsorById = ScholarshipTransferSponsorBy?.id?.ToNullableInt();
                // The free-text sponsor name is kept only when the sponsor choice is Other; with
                // any other sponsor it stays unset even if text was typed earlier.
                if (studentPreferenceRequest.ScholarshipTransferSponsorById == (int)TransferScholarshipSponsorBy.Other)
                {
                    studentPreferenceRequest.ScholarshipTransferSponsorName = ScholarshipTransferSponsorName;
                }
                studentPreferenceRequest.ScholarshipTransferUniversityName = ScholarshipTransferUniversityName;
                studentPreferenceRequest.ScholarshipTransferStudentId = ScholarshipTransferStudentId;
                studentPreferenceRequest.ScholarshipTransferDegreeId = ScholarshipTransferDegree?.id?.ToNullableInt();
                studentPreferenceRequest.ScholarshipTransferMajor = ScholarshipTransferMajor;
                studentPreferenceRequest.ScholarshipTransferCreditHours = ScholarshipTransferCreditHours;
                studentPreferenceRequest.ScholarshipTransferReason = ScholarshipTransferReason;
            }
            else if (studentPreferenceRequest.ScholarshipTransferStatusId == (int)TransferScholarshipOption.NotYet)
            {
                studentPreferenceRequest.ScholarshipTransferSponsorById = ScholarshipTransferSponsorBy?.id?.ToNullableInt();
                if (studentPreferenceRequest.ScholarshipTransferSponsorById == (int)TransferScholarshipSponsorBy.Other)
                {
                    studentPreferenceRequest.ScholarshipTransferSponsorName = ScholarshipTransferSponsorName;
                }
                studentPreferenceRequest.ScholarshipTransferUniversityName = ScholarshipTransferUniversityName;
                studentPreferenceRequest.ScholarshipTransferStudentId = ScholarshipTransferStudentId;
                studentPreferenceRequest.ScholarshipTransferMajor = ScholarshipTransferMajor;
                studentPreferenceRequest.ScholarshipTransferCreditHours = ScholarshipTransferCreditHours;
            }

            // The applied-early answer is compared with the literal id 1; only then are the
            // earlier application status and, for status Other, its free text copied.
            studentPreferenceRequest.AppliedScholarshipEarlyId = AppliedScholarshipEarly?.id?.ToNullableInt();
            if (studentPreferenceRequest.AppliedScholarshipEarlyId == 1)
            {
                studentPreferenceRequest.AppliedApplicationStatusId = AppliedApplicationStatus?.id?.ToNullableInt();
                if (studentPreferenceRequest.AppliedApplicationStatusId == (int)ApplicationStatusOther.Other)
                {
                    studentPreferenceRequest.AppliedApplicationStatusOther = AppliedApplicationStatusOther;
                }
            }

            // Same gating as above: ELLATEC details are copied only when the answer id is 1, and
            // the status free text only when the status is Other.
            studentPreferenceRequest.UnderELLATECScholarshipId = UnderELLATECScholarship?.id?.ToNullableInt();
            if (studentPreferenceRequest.UnderELLATECScholarshipId == 1)
            {
                studentPreferenceRequest.EllatecScholarshipId = ELLATECScholarshipId;
                studentPreferenceRequest.EllatecScholarshipCountry = ELLATECScholarshipCountry;
                studentPreferenceRequest.EllatecScholarshipUniversityName = ELLATECScholarshipUniversityName;
                studentPreferenceRequest.EllatecScholarshipMajor = ELLATECScholarshipMajor;
                studentPreferenceRequest.EllatecScholarshipStatusId = ELLATECScholarshipStatus?.id?.ToNullableInt();
                // The enum is qualified with its namespace here, while the other enums in this
                // method are referenced by bare name.
                if (studentPreferenceRequest.EllatecScholarshipStatusId == (int)Model.Scholarship.ELLATECScholarshipStatusOther.Other)
                {
                    studentPreferenceRequest.EllatecScholarshipStatusOther = ELLATECScholarshipStatusOther;
                }
            }

            // These answers are copied whatever the transfer, early-application or ELLATEC choices
            // were.
            studentPreferenceRequest.AcceptedInUniversityId = AcceptedInUniversity?.id?.ToNullableInt();
            studentPreferenceRequest.CountryOfStudyId = CountryOfStudy?.id?.ToNullableInt();
            studentPreferenceRequest.UniversityNameId = UniversityName?.id?.ToNullableInt();
            studentPreferenceRequest.DegreeLevelId = DegreeLevel?.id?.ToNullableInt();
            studentPreferenceRequest.FieldOfStudyId = FieldOfStudy?.id?.ToNullableInt();
            studentPreferenceRequest.AdmissionOfferMajor = AdmissionOfferMajor;
            // YearsOfStudy is text on the view model, so it is converted here; a null value stays
            // null.
            studentPreferenceRequest.YearsOfStudy = YearsOfStudy?.ToNullableInt();

            studentPreferenceRequest.StudyStartDate = StudyStartDate;
            studentPreferenceRequest.StudyExpectedGraduationDate = StudyExpectedGraduationDate;

            studentPreferenceRequest.AlreadyEnrolledId = AlreadyEnrolled?.id?.ToNullableInt();

            // The GRE score is passed through as the raw string without conversion, even though
            // the target name ends in Id.
            studentPreferenceRequest.GreScoreId = GREScore;
            studentPreferenceRequest.AnyLanguageProficiencyId = AnyLanguageProficiency?.id?.ToNullableInt();

            // Language tests are sent only when proficiency id is 1 and at least one test exists.
            // Each field uses null-conditional access, so a null test entry yields a request with
            // null fields instead of an exception.
            var studentPrefLanguageRequests = new List<StudentPrefLanguageRequest>();
            if (studentPreferenceRequest.AnyLanguageProficiencyId == 1 && LanguageTests.Count!=0)
            {
                foreach (var test in LanguageTests)
                {
                    studentPrefLanguageRequests.Add(new StudentPrefLanguageRequest
                    {
                        LanguageTypeId = test?.Type?.id?.ToNullableInt(),
                        LanguageScore = test?.Score,
                        LanguageDate = test?.Date
                    });
                }
            }

            var studentPrefReferenceRequests = new List<StudentPrefReferenceRequest>();
            // A null DegreeLevelId makes this lifted comparison false, so no degree level means no
            // references. Levels 4 and above include every entry in References. Validation uses
            // ShowReferences as its gate instead of this id check.
            if (studentPreferenceRequest.DegreeLevelId >= 4)
            {
                foreach (var referenceRequest in References)
                {
                    studentPrefReferenceRequests.Add(new StudentPrefReferenceRequest
                    {
                        RefereeName = referenceRequest.RefereeName,
                        RefereePosition = referenceRequest.RefereePosition,
                        PlaceOfWork = referenceRequest.PlaceOfWork,
                        Email = referenceRequest.Email,
                        MobileNumber = referenceRequest.MobileNumber
                    });
                }
            }

            // Identity fields come from the signed-in profile in Settings, not from the form.
            var studentGeneralSSORequest = new StudentGeneralSSORequest
            {
                UserId = Settings.UserProfile.ItemID,
                UserName = Settings.UserProfile.UserName,
                ResidentialStatus = Settings.UserProfile.ResidentialStatus,
                EmirateId = Settings.UserProfile.EmiratesIdNumber
            };
            // The application id and both request objects are replaced on every call.
            _applicationModel.CrmApplicationId = CRMApplicationId;
            _applicationModel.StudentGeneralSSORequest = studentGeneralSSORequest;
            _applicationModel.StudentPreferenceRequest = studentPreferenceRequest;
            // The language and reference lists are assigned only when non-empty; when a list is
            // empty, _applicationModel keeps whatever value it had before this call.
            if (studentPrefLanguageRequests.Count!=0)
            {
                _applicationModel.StudentPrefLanguageRequests = studentPrefLanguageRequests;
            }
            if (studentPrefReferenceRequests.Count!=0)
            {
                _applicationModel.StudentPrefReferenceRequests = studentPrefReferenceRequests;
            }
        }

        /// <summary>
        /// Each check awaits ShowValidationError and returns false at once, so the user sees only
        /// the first problem, in form order. The Show flags decide which conditional fields are
        /// required, and most free-text checks use IsNullOrWhiteSpace, so whitespace-only input
        /// counts as missing.
        /// </summary>
        private async Task<bool> ValidateStep1()
        {
            if (ApplicationTerm==null)
            {
                await ShowValidationError(ApplicationResource.ApplicationTerm);
                return false;
            }
            if (ScholarshipTransferStatus == null)
            {
                await ShowValidationError(ApplicationResource.ScholarshipTransferStatus);
                return false;
            }
            // Location is required only while the form shows it; otherwise a null location passes.
            if (ShowTransferLocation && ScholarshipTransferLocation == null)
            {
                await ShowValidationError(ApplicationResource.ScholarshipTransferLocation);
                return false;
            }
            // Sponsor, university, student id, major and credit hours are all required inside this
            // block. Degree and sponsor name have their own extra flags.
            if (ShowAllTransferFields)
            {
                if (ScholarshipTransferSponsorBy == null)
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferSponsorBy);
                    return false;
                }
                if (ShowTransferSponsorName && string.IsNullOrWhiteSpace(ScholarshipTransferSponsorName))
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferSponsorName);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ScholarshipTransferUniversityName))
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferUniversityName);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ScholarshipTransferStudentId))
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferStudentId);
                    return false;
                }
                if (ShowScholarshipTransferDegree && ScholarshipTransferDegree == null)
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferDegree);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ScholarshipTransferMajor))
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferMajor);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ScholarshipTransferCreditHours))
                {
                    await ShowValidationError(ApplicationResource.ScholarshipTransferCreditHours);
                    return false;
                }
            }
            // The transfer reason is checked outside the ShowAllTransferFields block, so its own
            // flag alone decides whether it is required.
            if (ShowTransferReason && string.IsNullOrWhiteSpace(ScholarshipTransferReason))
            {
                await ShowValidationError(ApplicationResource.ScholarshipTransferReason);
                return false;
            }
            if (AppliedScholarshipEarly == null)
            {
                await ShowValidationError(ApplicationResource.AppliedScholarshipEarly);
                return false;
            }
            // Status and its Other text each have their own flag, so the Other text is required
            // only when that flag is set, whatever the status check found.
            if (ShowAppliedApplicationStatus && AppliedApplicationStatus == null)
            {
                await ShowValidationError(ApplicationResource.AppliedApplicationStatus);
                return false;
            }
            if (ShowAppliedApplicationStatusOther && string.IsNullOrWhiteSpace(AppliedApplicationStatusOther))
            {
                await ShowValidationError(ApplicationResource.AppliedApplicationStatusOther);
                return false;
            }
            if (UnderELLATECScholarship == null)
            {
                await ShowValidationError(ApplicationResource.UnderELLATECScholarship);
                return false;
            }
            if (ShowELLATECScholarshipFields)
            {
                if (string.IsNullOrWhiteSpace(ELLATECScholarshipId))
                {
                    // Message word order depends on the saved language: with "en" the message is
                    // Valid, a space, then the label; in any other language it is the label, a
                    // space, then Valid. The same pattern builds every "valid" message below.
                    await ShowValidationError(Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.ELLATECScholarshipId : ApplicationResource.ELLATECScholarshipId + " " + ApplicationResource.Valid);
                    return false;
                }
                // Country must be non-blank and pass the alphabetic-with-spaces check. Either
                // failure gives the same message, which ends with ": " and the alphabetic hint,
                // e.g. "Valid <label>: <hint>" in English.
                if (string.IsNullOrWhiteSpace(ELLATECScholarshipCountry) || !ValidationUtils.IsValidAlphabeticWithSpaces(ELLATECScholarshipCountry))
                {
                    var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.ELLATECScholarshipCountry : ApplicationResource.ELLATECScholarshipCountry + " " + ApplicationResource.Valid;
                    message += ": " + ApplicationResource.AlphabeticValidationMessage;
                    await ShowValidationError(message);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ELLATECScholarshipUniversityName) || !ValidationUtils.IsValidAlphabeticWithSpaces(ELLATECScholarshipUniversityName))
                {
                    var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.ELLATECScholarshipUniversityName : ApplicationResource.ELLATECScholarshipUniversityName + " " + ApplicationResource.Valid;
                    message += ": " + ApplicationResource.AlphabeticValidationMessage;
                    await ShowValidationError(message);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(ELLATECScholarshipMajor) || !ValidationUtils.IsValidAlphabeticWithSpaces(ELLATECScholarshipMajor))
                {
                    var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.ELLATECScholarshipMajor : ApplicationResource.ELLATECScholarshipMajor + " " + ApplicationResource.Valid;
                    message += ": " + ApplicationResource.AlphabeticValidationMessage;
                    await ShowValidationError(message);
                    return false;
                }
                // Inside the ELLATEC block the status is required after the three text fields
                // pass.
                if (ELLATECScholarshipStatus == null)
                {
                    await ShowValidationError(ApplicationResource.ELLATECScholarshipStatus);
                    return false;
                }
            }
            // The status Other text is checked outside the block, controlled only by its own flag.
            if (ShowELLATECScholarshipStatusOther && string.IsNullOrWhiteSpace(ELLATECScholarshipStatusOther))
            {
                await ShowValidationError(ApplicationResource.ELLATECScholarshipStatusOther);
                return false;
            }
            if (AcceptedInUniversity == null)
            {
                await ShowValidationError(ApplicationResource.AcceptedInUniversity);
                return false;
            }
            if (CountryOfStudy == null)
            {
                await ShowValidationError(ApplicationResource.StudyCountry);
                return false;
            }
            if (UniversityName == null)
            {
                await ShowValidationError(ApplicationResource.UniversityName);
                return false;
            }
            if (ShowFieldOfStudy && FieldOfStudy == null)
            {
                await ShowValidationError(ApplicationResource.FieldOfStudy);
                return false;
            }
            // Only null is rejected here, so an empty or whitespace major passes, unlike the
            // fields checked with IsNullOrWhiteSpace.
            if (AdmissionOfferMajor == null)
            {
                await ShowValidationError(ApplicationResource.AdmissionOfferMajor);
                return false;
            }
            // YearsOfStudy must pass IsValidNumber with argument 2; the message uses the
            // language-ordered "valid" wording.
            if (!ValidationUtils.IsValidNumber(YearsOfStudy, 2))
            {
                await ShowValidationError(Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.YearsOfStudy : ApplicationResource.YearsOfStudy + " " + ApplicationResource.Valid);
                return false;
            }
            if (StudyStartDate == null)
            {
                await ShowValidationError(ApplicationResource.StudyStartDate);
                return false;
            }
            if (StudyExpectedGraduationDate == null)
            {
                // This message uses the StudyExpectedGraduationDateText property instead of a
                // resource string.
                await ShowValidationError(StudyExpectedGraduationDateText);
                return false;
            }
            if (AlreadyEnrolled == null)
            {
                await ShowValidationError(ApplicationResource.AlreadyEnrolled);
                return false;
            }
            // GRE is optional: an empty value passes, and a non-empty one is checked only while
            // the field is shown.
            if (ShowGREScore && !string.IsNullOrEmpty(GREScore) && !ValidationUtils.IsValidNumber(GREScore, 3))
            {
                await ShowValidationError(Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.GREScore : ApplicationResource.GREScore + " " + ApplicationResource.Valid);
                return false;
            }
            if (AnyLanguageProficiency == null)
            {
                await ShowValidationError(ApplicationResource.AnyLanguageProficiency);
                return false;
            }
            // The loop stops at the first bad test. Messages number tests from 1 using i + 1, so
            // the third test is labeled 3. Each test is checked for type, then score, then date.
            if (ShowLanguageTests)
            {
                var allValid = true;
                for (int i = 0; i < LanguageTests.Count; i++)
                {
                    if (LanguageTests[i].Type == null)
                    {
                        await ShowValidationError(ApplicationResource.LanguageType + $" {i + 1}");
                        allValid = false;
                        break;
                    }
                    // Type id "1" scores go through IsValidIELTSScore and type id "2" through
                    // IsValidNumber with argument 3; any other type gets no score check, only the
                    // date check.
                    if (LanguageTests[i].Type?.id == "1")
                    {
                        if (!ValidationUtils.IsValidIELTSScore(LanguageTests[i].Score))
                        {
                            var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.LanguageScore + $" {i + 1}" : ApplicationResource.LanguageScore + $" {i + 1}" + " " + ApplicationResource.Valid;
                            await ShowValidationError(message);
                            allValid = false;
                            break;
                        }
                    }
                    else if (LanguageTests[i].Type?.id == "2")
                    {
                        if (!ValidationUtils.IsValidNumber(LanguageTests[i].Score, 3))
                        {
                            var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.LanguageScore + $" {i + 1}" : ApplicationResource.LanguageScore + $" {i + 1}" + " " + ApplicationResource.Valid;
                            await ShowValidationError(message);
                            allValid = false;
                            break;
                        }
                    }

                    // The date is checked only after the score passes, so a test with both
                    // problems reports only the score.
                    if (LanguageTests[i].Date == null)
                    {
                        await ShowValidationError(ApplicationResource.LanguageScoreDate + $" {i + 1}");
                        allValid = false;
                        break;
                    }
                }

                // break leaves only the for loop, so allValid carries the failure out to the
                // method's return.
                if (!allValid)
                {
                    return false;
                }
            }
            // Each reference is checked in order: name, position, place of work (alphanumeric),
            // email, then mobile number via IsValidNumber with argument 50. The first failure
            // stops the loop and is numbered from 1.
            if (ShowReferences)
            {
                var allValid = true;
                for (int i = 0; i < References.Count; i++)
                {
                    if (!ValidationUtils.IsValidAlphabeticWithSpaces(References[i].RefereeName))
                    {
                        var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.RefereeName + $" {i + 1}" : ApplicationResource.RefereeName + $" {i + 1}" + " " + ApplicationResource.Valid;
                        await ShowValidationError(message);
                        allValid = false;
                        break;
                    }
                    if (!ValidationUtils.IsValidAlphabeticWithSpaces(References[i].RefereePosition))
                    {
                        var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.RefereePosition + $" {i + 1}" : ApplicationResource.RefereePosition + $" {i + 1}" + " " + ApplicationResource.Valid;
                        await ShowValidationError(message);
                        allValid = false;
                        break;
                    }
                    if (!ValidationUtils.IsValidAlphaNumeric(References[i].PlaceOfWork))
                    {
                        var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.RefereePlaceOfWork + $" {i + 1}" : ApplicationResource.RefereePlaceOfWork + $" {i + 1}" + " " + ApplicationResource.Valid;
                        await ShowValidationError(message);
                        allValid = false;
                        break;
                    }
                    if (!ValidationUtils.isEmail(References[i].Email))
                    {
                        var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.RefereeEmail + $" {i + 1}" : ApplicationResource.RefereeEmail + $" {i + 1}" + " " + ApplicationResource.Valid;
                        await ShowValidationError(message);
                        allValid = false;
                        break;
                    }
                    if (!ValidationUtils.IsValidNumber(References[i].MobileNumber, 50))
                    {
                        var message = Settings.SavedLanguage == "en" ? ApplicationResource.Valid + " " + ApplicationResource.MobileNumber + $" {i + 1}" : ApplicationResource.MobileNumber + $" {i + 1}" + " " + ApplicationResource.Valid;
                        await ShowValidationError(message);
                        allValid = false;
                        break;
                    }
                }

                if (!allValid)
                {
                    return false;
                }
            }
            // Reached only when every applicable check above has passed.
            return true;
        }
    }
}
