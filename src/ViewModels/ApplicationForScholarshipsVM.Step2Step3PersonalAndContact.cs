/*
 * Holds the bindable state for the personal-details and contact-details steps of a scholarship
 * application and turns it into request objects. Each property raises change notification through
 * SetProperty, and several selection setters also set Show… flags that decide which dependent
 * fields appear. ValidateStep2 checks the personal fields in a fixed order and stops at the first
 * failure, with a server business-rule call on the Emirates ID partway through.
 * FillPropertiesIntoApplicationStep2 and FillPropertiesIntoApplicationStep3 read the backing
 * fields rather than the properties, build StudentGeneralRequest and StudentAddressRequest, and
 * store them with CRMApplicationId on the shared _applicationModel.
 */
using DLToolkit.Forms.Controls;
using JaldeZo.API.Controllers;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using JaldeZo.ViewModels;
using JaldeZo.Views;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.ViewModels;

public partial class ApplicationForScholarshipsVM : newBaseViewModel
{
    #region Step2 Personal Information Properties

    /// <summary>
    /// Lookup lists that feed the pickers. Assigning a new list raises notification, but adding or
    /// removing items in an existing List&lt;T&gt; does not, because List&lt;T&gt; has no change
    /// events, so a refreshed lookup must be assigned as a whole list.
    /// </summary>
    public List<LookupsUiModel> PassportPlaceOfIssueList
    {
        get => _passportPlaceOfIssueList;
        set => SetProperty(ref _passportPlaceOfIssueList, value);
    }

    public List<LookupsUiModel> MaritalStatusList
    {
        get => _maritalStatusList;
        set => SetProperty(ref _maritalStatusList, value);
    }

    public List<LookupsUiModel> TravelWithDependentsList
    {
        get => _travelWithDependentsList;
        set => SetProperty(ref _travelWithDependentsList, value);
    }

    /// <summary>
    /// Null assignments return early, so a picker that clears its selection leaves the last chosen
    /// year in place instead of blanking it; the same guard appears on most lookup setters below.
    /// </summary>
    public LookupsUiModel AcademicYear
    {
        get => _academicYear;
        set
        {
            if (value == null) return;
            SetProperty(ref _academicYear, value);
        }
    }

    public string NameArabic
    {
        get => _nameArabic;
        set => SetProperty(ref _nameArabic, value);
    }

    public string NameEnglish
    {
        get => _nameEnglish;
        set => SetProperty(ref _nameEnglish, value);
    }

    /// <summary>
    /// A null value returns before the flag is touched, so ShowNationalServiceStatus keeps its
    /// previous value. Any id other than "1" hides the field, which also leaves the status out of
    /// the request in FillPropertiesIntoApplicationStep2 and skips its check in ValidateStep2, even
    /// if a status was picked earlier.
    /// </summary>
    public LookupsUiModel Gender
    {
        get => _gender;
        set
        {
            if (value == null) return;
            SetProperty(ref _gender, value);

            // Show/hide National Service Status based on gender (show for males, hide for females)
            if (value.id == "1")
            {
                ShowNationalServiceStatus = true;
            }
            else
            {
                ShowNationalServiceStatus = false;
            }
        }
    }

    public LookupsUiModel NationalServiceStatus
    {
        get => _nationalServiceStatus;
        set
        {
            if (value == null) return;
            SetProperty(ref _nationalServiceStatus, value);
        }
    }

    /// <summary>
    /// Unlike the passport dates, a cleared value is ignored, so once set the date of birth can be
    /// replaced through binding but never reset to null.
    /// </summary>
    public DateTime? DateOfBirth
    {
        get => _dateOfBirth;
        set
        {
            if (!value.HasValue) return;
            SetProperty(ref _dateOfBirth, value);
        }
    }

    /// <summary>
    /// Recomputed from the local clock on every read: the result is today's calendar day 17 years
    /// earlier. It raises no change notification, so a bound control only sees a newer value when
    /// it reads the property again.
    /// </summary>
    public DateTime MaxDateOfBirth => DateTime.Now.AddYears(-17);

    public string PlaceOfBirth
    {
        get => _placeOfBirth;
        set
        {
            if (value == null) return;
            SetProperty(ref _placeOfBirth, value);
        }
    }

    public string PassportNo
    {
        get => _passportNo;
        set => SetProperty(ref _passportNo, value);
    }

    public LookupsUiModel PassportPlaceOfIssue
    {
        get => _passportPlaceOfIssue;
        set
        {
            if (value == null) return;
            SetProperty(ref _passportPlaceOfIssue, value);
        }
    }

    public DateTime? PassportDateOfIssue
    {
        get => _passportDateOfIssue;
        // Passport dates accept null, so clearing a picker empties them, and ValidateStep2 then
        // rejects the step.
        set => SetProperty(ref _passportDateOfIssue, value);
    }

    public DateTime? PassportDateOfExpiry
    {
        get => _passportDateOfExpiry;
        set => SetProperty(ref _passportDateOfExpiry, value);
    }

    public string PassportUnifiedNo
    {
        get => _passportUnifiedNo;
        set => SetProperty(ref _passportUnifiedNo, value);
    }

    public string AlEdhbara
    {
        get => _alEdhbara;
        set => SetProperty(ref _alEdhbara, value);
    }

    public string EmirateId
    {
        get => _emirateId;
        set => SetProperty(ref _emirateId, value);
    }

    public string FamilyBookNo
    {
        get => _familyBookNo;
        set => SetProperty(ref _familyBookNo, value);
    }

    public string FamilyId
    {
        get => _familyId;
        set => SetProperty(ref _familyId, value);
    }

    public string TownId
    {
        get => _townId;
        set => SetProperty(ref _townId, value);
    }

    /// <summary>
    /// Ids "1", "3" and "4" show the dependents fields; any other id hides all three flags. Hiding
    /// does not clear MarriedDependents, TravelWithDependents or the traveling count, so their
    /// values come back if the status is switched back.
    /// </summary>
    public LookupsUiModel MaritalStatus
    {
        get => _maritalStatus;
        set
        {
            if (value == null) return;
            SetProperty(ref _maritalStatus, value);

            // Show/hide related fields based on marital status
            switch (value.id)
            {
                case "1": // Married
                case "3": // Divorced
                case "4": // Widowed
                    ShowMarriedDependents = true;
                    ShowTravelWithDependents = true;
                    // Derived from the current travel answer instead of set to true, so moving
                    // from single back to married shows the count field again only when "1" was
                    // already chosen for travel.
                    ShowNumberOfDependentsTraveling = TravelWithDependents?.id == "1";
                    break;
                default: // Single or others
                    ShowMarriedDependents = false;
                    ShowTravelWithDependents = false;
                    ShowNumberOfDependentsTraveling = false;
                    break;
            }
        }
    }

    public string MarriedDependents
    {
        get => _marriedDependents;
        set => SetProperty(ref _marriedDependents, value);
    }

    /// <summary>
    /// This setter sets ShowNumberOfDependentsTraveling from the travel answer alone. The
    /// MaritalStatus setter derives the same flag again whenever the status changes.
    /// </summary>
    public LookupsUiModel TravelWithDependents
    {
        get => _travelWithDependents;
        set
        {
            if (value == null) return;
            SetProperty(ref _travelWithDependents, value);

            // Show/hide number of dependents traveling based on selection
            if (value?.id == "1")
            {
                ShowNumberOfDependentsTraveling = true;
            }
            else
            {
                ShowNumberOfDependentsTraveling = false;
            }
        }
    }

    public string NumberOfDependentsTraveling
    {
        get => _numberOfDependentsTraveling;
        set => SetProperty(ref _numberOfDependentsTraveling, value);
    }

    public bool ShowNationalServiceStatus
    {
        get => _showNationalServiceStatus;
        set => SetProperty(ref _showNationalServiceStatus, value);
    }

    public bool ShowNumberOfDependentsTraveling
    {
        get => _showNumberOfDependentsTraveling;
        set => SetProperty(ref _showNumberOfDependentsTraveling, value);
    }

    public bool ShowMarriedDependents
    {
        get => _showMarriedDependents;
        set => SetProperty(ref _showMarriedDependents, value);
    }

    public bool ShowTravelWithDependents
    {
        get => _showTravelWithDependents;
        set => SetProperty(ref _showTravelWithDependents, value);
    }

    #endregion

    #region Step2 Helper Methods

    /// <summary>
    /// Builds a new StudentGeneralRequest on each call. It reads the backing fields, so no setter
    /// logic or visibility flag runs except where ShowNationalServiceStatus is tested. Lookup ids
    /// go through ToNullableInt where the request holds numbers, and are passed as strings for
    /// national service status and passport place of issue.
    /// </summary>
    private void FillPropertiesIntoApplicationStep2()
    {
        var studentGeneralRequest = new StudentGeneralRequest
        {
            // Basic Information
            AcademicYearId = _academicYear?.id?.ToNullableInt(),
            NameArabic = _nameArabic,
            NameEnglish = _nameEnglish,
            GenderId = _gender?.id?.ToNullableInt(),

            // National Service Status - only for Males
            NationalServiceStatusId = ShowNationalServiceStatus ? _nationalServiceStatus?.id : null,

            // Birth Information
            DateofBirth = _dateOfBirth,
            PlaceOfBirth = _placeOfBirth,

            // Passport Information
            PassportNo = _passportNo,
            PassportPlaceOfIssueId = _passportPlaceOfIssue?.id,
            PassportDateOfIssue = _passportDateOfIssue,
            PassportDateofExpiry = _passportDateOfExpiry,
            PassportUnifiedNo = _passportUnifiedNo?.ToNullableInt(),
            AlEdhbara = _alEdhbara?.ToNullableInt(),
            EmirateId = _emirateId?.Replace("-", string.Empty),

            // Family Information
            FamilyBookNo = _familyBookNo?.ToNullableInt(),
            FamilyId = _familyId?.ToNullableInt(),
            TownId = _townId?.ToNullableInt(),

            // Personal Status
            MaritalStatusId = _maritalStatus?.id?.ToNullableInt(),
        };

        // Add marital status related fields if applicable
        if (studentGeneralRequest.MaritalStatusId is 1 or 3 or 4) // Married, Divorced, or Widowed
        {
            // Dependent values are copied only for marital ids 1, 3 or 4, the same set the
            // MaritalStatus setter uses. For any other status they stay unset on the request even
            // if the user typed them before switching.
            studentGeneralRequest.MarriedDependents = _marriedDependents;
            studentGeneralRequest.TravelWithDependents = _travelWithDependents?.id;

            // The traveling count is sent only when the travel answer id is "1"; otherwise it
            // stays unset even if a number was entered.
            if (studentGeneralRequest.TravelWithDependents == "1")
            {
                studentGeneralRequest.NumberOfDependentsTraveling = _numberOfDependentsTraveling;
            }
        }


        // The SSO request keeps the Emirates ID exactly as typed, while StudentGeneralRequest
        // receives it with every hyphen removed; for example "1-2-3" becomes "123".
        if (_applicationModel?.StudentGeneralSSORequest is not null)
            _applicationModel.StudentGeneralSSORequest.EmirateId = _emirateId;

        // Both fill methods copy CRMApplicationId onto the model, so either step on its own leaves
        // the id in place.
        _applicationModel.CrmApplicationId = CRMApplicationId;
        _applicationModel.StudentGeneralRequest = studentGeneralRequest;
    }

    /// <summary>
    /// Checks run top to bottom, and the first failure shows one message and returns false, so each
    /// attempt reports only one field. Most messages combine resource strings, with Valid placed
    /// before the field label when SavedLanguage is "en" and after it for any other language. The
    /// Emirates ID business-rule call runs only after every check above it passes, and the family
    /// and marital checks run only if the server accepts the ID.
    /// </summary>
    private async Task<bool> ValidateStep2()
    {
        // Validate Academic Year
        if (AcademicYear?.id == null)
        {
            await ShowValidationError(ApplicationResource.AcademicYear);
            return false;
        }

        // Validate Arabic Name
        if (!ValidationUtils.IsValidArabicName(NameArabic))
        {
            // Worked case: in English the message is Valid, a space, the NameArabic label, then ":
            // " and the rule text; for any other saved language the label comes before Valid.
            string errorMessage = Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.NameArabic}"
                : $"{ApplicationResource.NameArabic} {ApplicationResource.Valid}";
            errorMessage += ": " + ApplicationResource.ArabicNameValidationMessage;
            await ShowValidationError(errorMessage);
            return false;
        }

        // Validate English Name
        if (!ValidationUtils.IsValidEnglishName(NameEnglish))
        {
            string errorMessage = Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.NameEnglish}"
                : $"{ApplicationResource.NameEnglish} {ApplicationResource.Valid}";
            errorMessage += ": " + ApplicationResource.EnglishNameValidationMessage;
            await ShowValidationError(errorMessage);
            return false;
        }

        // Validate Gender
        if (Gender?.id == null)
        {
            await ShowValidationError(ApplicationResource.Gender);
            return false;
        }

        // Validate National Service Status (only for Males)
        if (ShowNationalServiceStatus && NationalServiceStatus?.id == null)
        {
            await ShowValidationError(ApplicationResource.NationalServiceStatus);
            return false;
        }

        // Validate Date of Birth
        if (!DateOfBirth.HasValue)
        {
            await ShowValidationError(ApplicationResource.DateofBirth);
            return false;
        }

        // Validate Place of Birth
        if (string.IsNullOrWhiteSpace(PlaceOfBirth))
        {
            await ShowValidationError(ApplicationResource.PlaceofBirth);
            return false;
        }

        // Validate Passport Information
        if (string.IsNullOrWhiteSpace(PassportNo))
        {
            await ShowValidationError(ApplicationResource.PassportNo);
            return false;
        }

        if (PassportPlaceOfIssue?.id == null)
        {
            await ShowValidationError(ApplicationResource.PassportPlaceOfIssue);
            return false;
        }

        if (!PassportDateOfIssue.HasValue)
        {
            await ShowValidationError(ApplicationResource.PassportDateOfIssue);
            return false;
        }

        if (!PassportDateOfExpiry.HasValue)
        {
            await ShowValidationError(ApplicationResource.PassportDateOfExpiry);
            return false;
        }

        // Validate Passport Unified No
        if (!ValidationUtils.IsValidNumber(PassportUnifiedNo, 9))
        {
            // PassportUnifiedNo, AlEdhbara and the three family fields all pass 9 as the second
            // argument to IsValidNumber. Any of them that fails, including one left empty if
            // IsValidNumber rejects empty input, stops validation here with a Valid-plus-label
            // message.
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
            ? $"{ApplicationResource.Valid} {ApplicationResource.PassportUnifiedNo}"
            : $"{ApplicationResource.PassportUnifiedNo} {ApplicationResource.Valid}");
            return false;
        }

        // Validate AlEdhbara
        if (!ValidationUtils.IsValidNumber(AlEdhbara, 9))
        {
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
            ? $"{ApplicationResource.Valid} {ApplicationResource.AlEdhbara}"
            : $"{ApplicationResource.AlEdhbara} {ApplicationResource.Valid}");
            return false;
        }

        // Validate Emirates ID
        if (!ValidationUtils.IsValidEmiratesId(EmirateId))
        {
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.EmirateID}"
                : $"{ApplicationResource.EmirateID} {ApplicationResource.Valid}");
            return false;
        }
        // The busy indicator wraps only the server call. Hide runs before the response is
        // inspected, so the indicator is gone by the time any alert appears.
        CallApi.Show();
        // Validate Emirates ID (business rule check)
        var businessCheckResponse = await ScholarshipController.CheckBusinessRulesByEmirateId(EmirateId);
        CallApi.Hide();
        // A null response fails this test, and so does a Valid value of false or null. Only the
        // three listed statuses show the server's own message, in English or Arabic by
        // SavedLanguage. Those cases can dereference the response because a matching status means
        // it is not null. Any other status, including a null response, falls back to
        // ServiceNotAvailable.
        if (businessCheckResponse?.Valid != true)
        {
            bool isEnglish = Helpers.Settings.SavedLanguage == "en";
            string message;
            // Handle specific BusinessStatus types first
            switch (businessCheckResponse?.BussinessStatus)
            {
                case "Service Closed":
                case "Registration Closed":
                case "Duplicate Application":
                    message = isEnglish
                        ? businessCheckResponse.MessageEnglish
                        : businessCheckResponse.MessageArabic;
                    break;
                default:
                    message = ApplicationResource.ServiceNotAvailable;
                    break;
            }

            // This failure is shown through CustomAlert with the Attention type and AlertInfo
            // title, not through ShowValidationError, because the message comes from the server
            // rule check and not from a single field.
            await CustomAlert.DisplayAlert(
                AlertTypeEnum.Attention,
                ApplicationResource.AlertInfo,
                message,
                ApplicationResource.OK,
                null);
            return false;
        }

        // Validate Family Book No
        if (!ValidationUtils.IsValidNumber(FamilyBookNo, 9))
        {
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.FamilyBookNo}"
                : $"{ApplicationResource.FamilyBookNo} {ApplicationResource.Valid}");
            return false;
        }

        // Validate Family ID
        if (!ValidationUtils.IsValidNumber(FamilyId, 9))
        {
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.FamilyID}"
                : $"{ApplicationResource.FamilyID} {ApplicationResource.Valid}");
            return false;
        }

        // Validate Town ID
        if (!ValidationUtils.IsValidNumber(TownId, 9))
        {
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.TownID}"
                : $"{ApplicationResource.TownID} {ApplicationResource.Valid}");
            return false;
        }

        // Validate Marital Status
        if (MaritalStatus?.id == null)
        {
            await ShowValidationError(ApplicationResource.MaritalStatus);
            return false;
        }

        // Validate Married Dependents (only if married/divorced/widowed)
        if (ShowMarriedDependents && !string.IsNullOrEmpty(MarriedDependents) &&
            !ValidationUtils.IsValidNumber(MarriedDependents, 2))
        {
            // Reached only when the field is shown and holds text, so a blank married dependents
            // count passes. A non-empty value must satisfy IsValidNumber with 2 as the second
            // argument.
            await ShowValidationError(Helpers.Settings.SavedLanguage == "en"
                ? $"{ApplicationResource.Valid} {ApplicationResource.MarriedDependents}"
                : $"{ApplicationResource.MarriedDependents} {ApplicationResource.Valid}");
            return false;
        }

        // Validate Travel With Dependents (only if married)
        if (ShowTravelWithDependents && MaritalStatus?.id == "1") // Married
        {
            // A travel answer is required only for marital id "1". Divorced or widowed applicants
            // see the field but may leave it unselected, and FillPropertiesIntoApplicationStep2
            // then sends a null travel id for them.
            if (TravelWithDependents?.id == null)
            {
                await ShowValidationError(ApplicationResource.TravelWithDependents);
                return false;
            }
        }

        // Validate Number of Dependents Traveling (only if travel with dependents is Yes)
        if (ShowNumberOfDependentsTraveling && !string.IsNullOrEmpty(NumberOfDependentsTraveling) &&
            !ValidationUtils.IsValidNumber(NumberOfDependentsTraveling, 2))
        {
            // Like the married dependents count, a blank traveling count passes; only non-empty
            // text is checked, and its failure message is the bare field label with no Valid
            // prefix.
            await ShowValidationError(ApplicationResource.NumberOfDependentsTraveling);
            return false;
        }

        // Getting here means every field check passed and the server accepted the Emirates ID for
        // this step.
        return true;
    }

    #endregion Step2 Helper Methods

    #region Step3 Communication Details Properties

    public List<LookupsUiModel> MobileCodeList
    {
        get => _mobileCodeList;
        set => SetProperty(ref _mobileCodeList, value);
    }

    public List<LookupsUiModel> LegalGuardianRelationshipList
    {
        get => _legalGuardianRelationshipList;
        set => SetProperty(ref _legalGuardianRelationshipList, value);
    }

    public List<LookupsUiModel> LegalGuardianPhoneCodeList
    {
        get => _legalGuardianPhoneCodeList;
        set => SetProperty(ref _legalGuardianPhoneCodeList, value);
    }

    public List<LookupsUiModel> EmergencyContactRelationshipList
    {
        get => _emergencyContactRelationshipList;
        set => SetProperty(ref _emergencyContactRelationshipList, value);
    }

    public List<LookupsUiModel> ResidenceEmirateList
    {
        get => _residenceEmirateList;
        set => SetProperty(ref _residenceEmirateList, value);
    }

    public string StudentEmail
    {
        get => _studentEmail;
        set => SetProperty(ref _studentEmail, value);
    }

    public LookupsUiModel MobileCode
    {
        get => _mobileCode;
        set
        {
            if (value == null) return;
            SetProperty(ref _mobileCode, value);
        }
    }

    public string MobileNo
    {
        get => _mobileNo;
        set => SetProperty(ref _mobileNo, value);
    }

    public LookupsUiModel AlternativeMobileCode
    {
        get => _alternativeMobileCode;
        set
        {
            if (value == null) return;
            SetProperty(ref _alternativeMobileCode, value);
        }
    }

    public string AlternativeMobileNo
    {
        get => _alternativeMobileNo;
        set => SetProperty(ref _alternativeMobileNo, value);
    }

    public string LegalGuardianName
    {
        get => _legalGuardianName;
        set => SetProperty(ref _legalGuardianName, value);
    }

    public LookupsUiModel LegalGuardianRelationship
    {
        get => _legalGuardianRelationship;
        set
        {
            if (value == null) return;
            SetProperty(ref _legalGuardianRelationship, value);

            // Show/hide other relationship field
            if (value.id == "9") // Other
            {
                // Only id "9" shows the free-text relationship field;
                // FillPropertiesIntoApplicationStep3 uses the same id test to decide whether to
                // send that text.
                ShowLegalGuardianRelationshipOther = true;
            }
            else
            {
                ShowLegalGuardianRelationshipOther = false;
            }
        }
    }

    public string LegalGuardianRelationshipOther
    {
        get => _legalGuardianRelationshipOther;
        set => SetProperty(ref _legalGuardianRelationshipOther, value);
    }

    public string LegalGuardianEmail
    {
        get => _legalGuardianEmail;
        set => SetProperty(ref _legalGuardianEmail, value);
    }

    public string EmergencyContactName
    {
        get => _emergencyContactName;
        set => SetProperty(ref _emergencyContactName, value);
    }

    public LookupsUiModel EmergencyContactRelationship
    {
        get => _emergencyContactRelationship;
        set
        {
            if (value == null) return;
            SetProperty(ref _emergencyContactRelationship, value);
        }
    }

    public LookupsUiModel EmergencyContactMobileCode
    {
        get => _emergencyContactMobileCode;
        set
        {
            if (value == null) return;
            SetProperty(ref _emergencyContactMobileCode, value);
        }
    }

    public string EmergencyContactMobileNo
    {
        get => _emergencyContactMobileNo;
        set => SetProperty(ref _emergencyContactMobileNo, value);
    }

    public LookupsUiModel LegalGuardianPhoneCode
    {
        get => _legalGuardianPhoneCode;
        set
        {
            if (value == null) return;
            SetProperty(ref _legalGuardianPhoneCode, value);
        }
    }

    public string LegalGuardianPhoneNo
    {
        get => _legalGuardianPhoneNo;
        set
        {
            // Unlike the other phone number strings, a null value is ignored here, so the guardian
            // phone number cannot be cleared back to null through binding.
            if (value == null) return;
            SetProperty(ref _legalGuardianPhoneNo, value);
        }
    }

    public LookupsUiModel ResidenceEmirate
    {
        get => _residenceEmirate;
        set
        {
            if (value == null) return;
            SetProperty(ref _residenceEmirate, value);
        }
    }

    public string ResidenceCity
    {
        get => _residenceCity;
        set => SetProperty(ref _residenceCity, value);
    }

    // Visibility Properties for conditional display
    public bool ShowLegalGuardian
    {
        // Decides whether FillPropertiesIntoApplicationStep3 copies any guardian value. When it is
        // false, every guardian field the user filled is left out of the request.
        get => _showLegalGuardian;
        set => SetProperty(ref _showLegalGuardian, value);
    }

    public bool ShowLegalGuardianRelationshipOther
    {
        get => _showLegalGuardianRelationshipOther;
        set => SetProperty(ref _showLegalGuardianRelationshipOther, value);
    }

    public bool ShowEmergencyContactFields
    {
        // When false, FillPropertiesIntoApplicationStep3 skips all four emergency contact values,
        // whatever the user entered.
        get => _showEmergencyContactFields;
        set => SetProperty(ref _showEmergencyContactFields, value);
    }

    #endregion Step3 Communication Details Properties

    #region Step3 Helper Methods
    /// <summary>
    /// Builds a new StudentAddressRequest on each call and replaces the previous one on the model,
    /// so values behind a flag that is now hidden drop out of the stored request. The main mobile
    /// number goes through ToNullableInt, while the alternative and emergency numbers are sent as
    /// typed strings.
    /// </summary>
    private void FillPropertiesIntoApplicationStep3()
    {
        var studentAddressRequest = new StudentAddressRequest()
        {
            StudentEmail = _studentEmail,
            MobileCode = _mobileCode?.id,
            MobileNo = _mobileNo?.ToNullableInt(),
            AlternativeMobileCode = _alternativeMobileCode?.id,
            AlternativeMobileNo = _alternativeMobileNo,
        };

        if (ShowLegalGuardian)
        {
            studentAddressRequest.LegalGuardianName = _legalGuardianName;
            studentAddressRequest.LegalGuardianRelationshipId = _legalGuardianRelationship?.id;

            // The free-text relationship is sent only when the relationship id is "9", the same id
            // that makes the field visible.
            if (studentAddressRequest.LegalGuardianRelationshipId == "9")
                studentAddressRequest.LegalGuardianRelationshipOther = _legalGuardianRelationshipOther;

            studentAddressRequest.LegalGuardianEmail = _legalGuardianEmail;
            studentAddressRequest.LegalGuardianPhoneCode = _legalGuardianPhoneCode?.id;

            // The guardian phone number goes through ToNullableInt, like the student's main mobile
            // number, while the code beside it is sent as the lookup id string.
            studentAddressRequest.LegalGuardianPhoneNo = _legalGuardianPhoneNo?.ToNullableInt();
        }

        // Add conditional fields for emergency contact
        if (ShowEmergencyContactFields)
        {
            studentAddressRequest.EmergencyContactName = _emergencyContactName;
            // The emergency relationship is sent by the lookup's Name, while the guardian
            // relationship above sends the lookup id.
            studentAddressRequest.EmergencyContactRelationship = _emergencyContactRelationship.Name;
            studentAddressRequest.EmergencyContactMobileCode = _emergencyContactMobileCode?.id;
            studentAddressRequest.EmergencyContactMobileNo = _emergencyContactMobileNo;
        }

        // Residence values are copied whatever the visibility flags say, so a null emirate
        // selection is sent as a null id.
        studentAddressRequest.ResidenceEmirateId = _residenceEmirate?.id;
        studentAddressRequest.ResidenceCity = _residenceCity;

        // CRMApplicationId is copied again here, so saving the contact step alone still leaves the
        // id on the model.
        _applicationModel.CrmApplicationId = CRMApplicationId;
        _applicationModel.StudentAddressRequest = studentAddressRequest;
    }

    #endregion Step3 Helper Methods
}
