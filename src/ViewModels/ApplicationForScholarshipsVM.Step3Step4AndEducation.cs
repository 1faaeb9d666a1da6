/*
 * Holds the bindable state and validation for the student contact step, the health step and the
 * education section of a scholarship application form. ValidateStep3 and ValidateStep4 check
 * fields in a fixed order, await ShowValidationError on the first one that fails and return false,
 * and otherwise return true. Several picker setters drive other state as they are set: the
 * disability answer toggles its description field, the high school country narrows the school type
 * list, and the school type and study system switch visibility flags.
 * FillPropertiesIntoApplicationStep4 copies the step 4 answers into the shared _applicationModel.
 */
using System;
using System.Collections.Generic;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Helpers;
using Prism.Navigation;
using System.Threading.Tasks;
using System.Linq;
using JaldeZo.Resources;
using Flurl;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Xamarin.Essentials;
using Prism.Services;
using Microsoft.AppCenter.Crashes;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {
        #region ========================== Properties =============================

        /// <summary>
        /// Fields are checked from top to bottom and the first failure ends the method, so the user
        /// sees one message per attempt and later fields are not looked at; moving a block changes
        /// which message appears first. The guardian and emergency contact blocks run only when
        /// their Show flags are set, while residence emirate and city are required in every case.
        /// </summary>
        private async Task<bool> ValidateStep3()
        {
            // Student Email
            if (!ValidationUtils.isEmail(StudentEmail))
            {
                // Word order of the message follows the saved language: with "en" it is Valid + "
                // " + the field label, for any other language it is the label + " " + Valid, and
                // the later messages in both validators build their text the same way.
                await ShowValidationError(
                    Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.StudentEmail
                        : ApplicationResource.StudentEmail + " " + ApplicationResource.Valid);
                return false;
            }

            // Mobile Code
            if (MobileCode?.id == null)
            {
                // A picker item whose id is null counts as unselected, the same as no item at all;
                // picker messages show only the bare label, without the Valid wording.
                await ShowValidationError(ApplicationResource.MobileCode);
                return false;
            }

            // Mobile Number
            if (!ValidationUtils.IsValidNumberOfDigits(MobileNo, 7))
            {
                // IsValidNumberOfDigits gets the argument 7 here, as it does for every phone
                // number checked in this file.
                await ShowValidationError(
                    Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.MobileNo
                        : ApplicationResource.MobileNo + " " + ApplicationResource.Valid);
                return false;
            }

            // Alternative Mobile Code
            if (AlternativeMobileCode?.id == null)
            {
                await ShowValidationError(ApplicationResource.AlternativeMobileCode);
                return false;
            }

            // Alternative Mobile Number
            if (!ValidationUtils.IsValidNumberOfDigits(AlternativeMobileNo, 7))
            {
                await ShowValidationError(
                    Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.AlternativeMobileNo
                        : ApplicationResource.AlternativeMobileNo + " " + ApplicationResource.Valid);
                return false;
            }

            // Compare full mobile numbers
            string studentNumber = MobileCode.Name + MobileNo;
            string altNumber = AlternativeMobileCode.Name + AlternativeMobileNo;

            // Both numbers are compared as code Name followed by the typed digits, so the same
            // digits under two different codes pass. If both codes have the Name "+44" and both
            // numbers are "7000000", the two strings match and the check fails. The null checks
            // above make sure both code items exist before Name is read.
            if (studentNumber == altNumber)
            {
                await ShowValidationError(ApplicationResource.DifferentAlternativeMobileNo);
                return false;
            }

            // Legal Guardian Section
            if (ShowLegalGuardian)
            {
                // Guardian fields are required only while ShowLegalGuardian is true; when it is
                // false none of them is read, whatever they hold.
                if (!ValidationUtils.IsValidGuardianName(LegalGuardianName))
                {
                    string message =
                            Settings.SavedLanguage == "en"
                                ? ApplicationResource.Valid + " " + ApplicationResource.LegalGuardianName
                                : ApplicationResource.LegalGuardianName + " " + ApplicationResource.Valid;

                    // Only the guardian name message gets the rule text added after a colon. In
                    // English it becomes Valid + " " + LegalGuardianName + ": " +
                    // GuardianNameValidationMessage.
                    message += ": " + ApplicationResource.GuardianNameValidationMessage ;

                    await ShowValidationError(message);

                    return false;
                }

                if (LegalGuardianRelationship?.id == null)
                {
                    await ShowValidationError(ApplicationResource.LegalGuardianRelationship);
                    return false;
                }

                // The free-text relationship is required only while
                // ShowLegalGuardianRelationshipOther is true, and text made only of whitespace
                // counts as empty.
                if (ShowLegalGuardianRelationshipOther && string.IsNullOrWhiteSpace(LegalGuardianRelationshipOther))
                {
                    await ShowValidationError(ApplicationResource.LegalGuardianRelationshipOther);
                    return false;
                }

                if (!ValidationUtils.isEmail(LegalGuardianEmail))
                {
                    await ShowValidationError(
                        Settings.SavedLanguage == "en"
                            ? ApplicationResource.Valid + " " + ApplicationResource.LegalGuardianEmail
                            : ApplicationResource.LegalGuardianEmail + " " + ApplicationResource.Valid);
                    return false;
                }

                if (LegalGuardianPhoneCode?.id == null)
                {
                    await ShowValidationError(ApplicationResource.LegalGuardianPhoneCode);
                    return false;
                }

                if (!ValidationUtils.IsValidNumberOfDigits(LegalGuardianPhoneNo, 7))
                {
                    await ShowValidationError(
                        Settings.SavedLanguage == "en"
                            ? ApplicationResource.Valid + " " + ApplicationResource.LegalGuardianPhoneNo
                            : ApplicationResource.LegalGuardianPhoneNo + " " + ApplicationResource.Valid);
                    return false;
                }
            }
            
            // New Emergency Contact validations
            if (ShowEmergencyContactFields)
            {
                if (string.IsNullOrWhiteSpace(EmergencyContactName))
                {
                    await ShowValidationError(ApplicationResource.EmergencyContactName);
                    return false;
                }

                // Unlike the other pickers, this check tests only the whole selection for null,
                // not its id.
                if (EmergencyContactRelationship == null)
                {
                    await ShowValidationError(ApplicationResource.EmergencyContactRelationship);
                    return false;
                }

                if (EmergencyContactMobileCode?.id == null)
                {
                    await ShowValidationError(ApplicationResource.EmergencyContactMobileCode);
                    return false;
                }

                if (!ValidationUtils.IsValidNumberOfDigits(EmergencyContactMobileNo, 7))
                {
                    await ShowValidationError(
                        Settings.SavedLanguage == "en"
                            ? ApplicationResource.Valid + " " + ApplicationResource.EmergencyContactMobileNo
                            : ApplicationResource.EmergencyContactMobileNo + " " + ApplicationResource.Valid);
                    return false;
                }
            }

            // The residence checks sit outside both optional blocks, so they apply to every
            // applicant.
            if (ResidenceEmirate?.id == null)
            {
                await ShowValidationError(ApplicationResource.ResidenceEmirate);
                return false;
            }

            if (string.IsNullOrWhiteSpace(ResidenceCity))
            {
                await ShowValidationError(ApplicationResource.ResidenceCity);
                return false;
            }

            return true;
        }
        #endregion

        #region ========================== Step 4 =============================

        // ------------------------------ Lists ------------------------------
        public List<LookupsUiModel> IsDisabledList
        {
            get => _isDisabledList;
            set => SetProperty(ref _isDisabledList, value);
        }

        // ------------------------------ Properties ------------------------------

        public LookupsUiModel IsDisabled
        {
            get => _isDisabled;
            set
            {
                // A null value is dropped before SetProperty runs, so the previous answer and the
                // description's visibility stay as they were.
                if (value == null)
                    return;

                SetProperty(ref _isDisabled, value);

                // Only id "1" opens the description field and any other id hides it; ValidateStep4
                // asks for a description only while the field is shown. Hiding the field does not
                // clear text that was already typed.
                if (value.id == "1")
                {
                    ShowDisabilityDescription = true;
                }
                else
                {
                    ShowDisabilityDescription = false;
                }
            }
        }

        public string DisabilityDescription
        {
            get => _disabilityDescription;
            set => SetProperty(ref _disabilityDescription, value);
        }

        public bool ShowDisabilityDescription
        {
            get => _showDisabilityDescription;
            set => SetProperty(ref _showDisabilityDescription, value);
        }

        /// <summary>
        /// Builds a new StudentHealthRequest on each call and assigns it to the shared
        /// _applicationModel, replacing any earlier health request. The description is copied only
        /// when the parsed id equals 1, which matches the visibility rule in IsDisabled: id "1"
        /// sends the text, while id "2" sends none even if text was typed earlier.
        /// </summary>
        private void FillPropertiesIntoApplicationStep4()
        {
            var healthRequest = new StudentHealthRequest();

            // The null-conditional chain gives null when nothing is selected; otherwise
            // ToNullableInt turns the string id into an int?.
            healthRequest.DisabilityId = _isDisabled?.id?.ToNullableInt();

            if (healthRequest.DisabilityId == 1)
            {
                healthRequest.DisabilityDescription = _disabilityDescription;
            }

            // CRMApplicationId is copied on every fill, so the model carries the current
            // application id next to the health data.
            _applicationModel.CrmApplicationId = CRMApplicationId;
            _applicationModel.StudentHealthRequest = healthRequest;
        }

        /// <summary>
        /// Follows the same first-failure pattern as ValidateStep3. An answer must be picked, and a
        /// non-blank description is needed only while ShowDisabilityDescription is true.
        /// </summary>
        private async Task<bool> ValidateStep4()
        {
            if (IsDisabled?.id == null)
            {
                await ShowValidationError(ApplicationResource.IsDisabled);
                return false;
            }

            if (ShowDisabilityDescription &&
                string.IsNullOrWhiteSpace(DisabilityDescription))
            {
                await ShowValidationError(ApplicationResource.DisabilityDescription);
                return false;
            }

            return true;
        }

        #endregion


        #region Education Section Bindings

        // ------------------------------ Lists ------------------------------
        public List<LookupsUiModel> HighSchoolIssueCountryList
        {
            get => _highSchoolIssueCountryList;
            set => SetProperty(ref _highSchoolIssueCountryList, value);
        }
        
        /// <summary>
        /// Holds the full school type list and raises no change notification.
        /// HighSchoolIssueCountry filters it into HighSchoolSchoolTypeList, so it must be filled
        /// before a country is set, because Enumerable.Where throws ArgumentNullException on a null
        /// source.
        /// </summary>
        public List<LookupsUiModel> HighSchoolSchoolTypeMainList { get; set; }

        public List<LookupsUiModel> HighSchoolSchoolTypeList
        {
            get => _highSchoolSchoolTypeList;
            set => SetProperty(ref _highSchoolSchoolTypeList, value);
        }

        public List<LookupsUiModel> HighSchoolSchoolNameInsideUAEList
        {
            get => _highSchoolSchoolNameInsideUAEList;
            set => SetProperty(ref _highSchoolSchoolNameInsideUAEList, value);
        }

        public List<LookupsUiModel> HighSchoolStudySystemList
        {
            get => _highSchoolStudySystemList;
            set => SetProperty(ref _highSchoolStudySystemList, value);
        }

        public List<LookupsUiModel> HighSchoolZoneList
        {
            get => _highSchoolZoneList;
            set => SetProperty(ref _highSchoolZoneList, value);
        }

        public List<LookupsUiModel> HighSchoolIsEqualizedList
        {
            get => _highSchoolIsEqualizedList;
            set => SetProperty(ref _highSchoolIsEqualizedList, value);
        }

        public List<LookupsUiModel> GraduationInstituteCountryList
        {
            get => _graduationInstituteCountryList;
            set => SetProperty(ref _graduationInstituteCountryList, value);
        }

        public List<LookupsUiModel> GraduationIsEqualizedList
        {
            get => _graduationIsEqualizedList;
            set => SetProperty(ref _graduationIsEqualizedList, value);
        }

        public List<LookupsUiModel> MasterInstituteCountryList
        {
            get => _masterInstituteCountryList;
            set => SetProperty(ref _masterInstituteCountryList, value);
        }

        public List<LookupsUiModel> MasterIsEqualizedList
        {
            get => _masterIsEqualizedList;
            set => SetProperty(ref _masterIsEqualizedList, value);
        }
       

        public LookupsUiModel HighSchoolIssueCountry
        {
            get => _highSchoolIssueCountry;
            set
            {
                SetProperty(ref _highSchoolIssueCountry, value);
                
                // One hard-coded country id keeps only the types with ids "1" and "2"; any other
                // country, and a null selection, keeps every type except those two. For example, a
                // main list with ids 1, 2, 3 and 9 becomes 1, 2 for that country and 3, 9 for any
                // other. This setter has no null guard, and the filter runs on every set, even
                // when the same country is set again.
                if (value?.id == "1483e18d-6d27-ec11-a4bb-0050560105ba") //UAE
                {
                    HighSchoolSchoolTypeList =
                        HighSchoolSchoolTypeMainList
                            .Where(x => x.id == "1" || x.id == "2")
                            .ToList();
                }
                else
                {
                    HighSchoolSchoolTypeList =
                        HighSchoolSchoolTypeMainList
                            .Where(x => x.id != "1" && x.id != "2")   // remove Private (1) and Governmental (2)
                            .ToList();
                }
            }
        }

        public LookupsUiModel HighSchoolSchoolType
        {
            get => _highSchoolSchoolType;
            set
            {
                SetProperty(ref _highSchoolSchoolType, value);

                // All three flags are assigned in every branch, so only the inputs for the chosen
                // type stay visible. A null selection, or any id other than 9, 1, 2 or 3, falls to
                // the default branch and hides all three.
                switch (value?.id)
                {
                    // Other → show "Other" text box and free text school name
                    case "9":
                        ShowHighSchoolSchoolTypeOther = true;
                        ShowHighSchoolSchoolNameInsideUAE = false;
                        ShowHighSchoolSchoolNameOutsideUAE = true;
                        break;

                    // Private or Governmental → show inside UAE name list
                    case "1":
                        ShowHighSchoolSchoolTypeOther = false;
                        ShowHighSchoolSchoolNameInsideUAE = true;
                        ShowHighSchoolSchoolNameOutsideUAE = false;
                        break;

                    case "2":
                        ShowHighSchoolSchoolTypeOther = false;
                        ShowHighSchoolSchoolNameInsideUAE = true;
                        ShowHighSchoolSchoolNameOutsideUAE = false;
                        break;

                    // Non-Governmental → show free text school name
                    case "3":
                        ShowHighSchoolSchoolTypeOther = false;
                        ShowHighSchoolSchoolNameInsideUAE = false;
                        ShowHighSchoolSchoolNameOutsideUAE = true;
                        break;

                    default:
                        ShowHighSchoolSchoolTypeOther = false;
                        ShowHighSchoolSchoolNameInsideUAE = false;
                        ShowHighSchoolSchoolNameOutsideUAE = false;
                        break;
                }
            }
        }

        public string HighSchoolSchoolTypeOther
        {
            get => _highSchoolSchoolTypeOther;
            set => SetProperty(ref _highSchoolSchoolTypeOther, value);
        }

        public LookupsUiModel HighSchoolSchoolNameInsideUAE
        {
            get => _highSchoolSchoolNameInsideUAE;
            set => SetProperty(ref _highSchoolSchoolNameInsideUAE, value);
        }

        public string HighSchoolSchoolNameOutsideUAE
        {
            get => _highSchoolSchoolNameOutsideUAE;
            set => SetProperty(ref _highSchoolSchoolNameOutsideUAE, value);
        }

        public LookupsUiModel HighSchoolStudySystem
        {
            get => _highSchoolStudySystem;
            set
            {
                SetProperty(ref _highSchoolStudySystem, value);

                // Exactly one of the IB subjects, British subjects and G12 average areas is
                // flagged visible after each set. A null selection lands in the default branch, so
                // choosing id "5" and then clearing the picker switches from the IB subjects to
                // the average field.
                switch (value?.id)
                {
                    // IB = 5 → IB subjects visible
                    case "5":
                        ShowIBSubjects = true;
                        ShowBritishSubjects = false;
                        ShowHighSchoolG12Average = false;
                        break;

                    // British = 20 → British subjects visible
                    case "20":
                        ShowIBSubjects = false;
                        ShowBritishSubjects = true;
                        ShowHighSchoolG12Average = false;
                        break;

                    // All other systems → no subjects, show G12 average
                    default:
                        ShowIBSubjects = false;
                        ShowBritishSubjects = false;
                        ShowHighSchoolG12Average = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Kept as the text the user typed; nothing in this file parses it as a number or checks
        /// its range.
        /// </summary>
        public string HighSchoolG12Average
        {
            get => _highSchoolG12Average;
            set => SetProperty(ref _highSchoolG12Average, value);
        }

        public LookupsUiModel HighSchoolZone
        {
            get => _highSchoolZone;
            set
            {
                // A null value is ignored, which leaves the old zone in place and raises no change
                // notification. The three equalized setters, both sponsor setters and
                // MasterInstituteCountry use the same guard.
                if (value == null)
                    return; // ignore invalid selection
                SetProperty(ref _highSchoolZone, value);
            }
        }

        public string HighSchoolExitYear
        {
            get => _highSchoolExitYear;
            set => SetProperty(ref _highSchoolExitYear, value);
        }

        public LookupsUiModel HighSchoolIsEqualized
        {
            get => _highSchoolIsEqualized;
            set
            {
                if (value == null)
                    return; // ignore invalid selection
                SetProperty(ref _highSchoolIsEqualized, value);
            }
        }

        /// <summary>
        /// All EmSAT scores are kept as raw strings, and this file does no numeric parsing or range
        /// checks on them.
        /// </summary>
        public string EmSATEnglish
        {
            get => _emSATEnglish;
            set => SetProperty(ref _emSATEnglish, value);
        }

        public string EmSATMath
        {
            get => _emSATMath;
            set => SetProperty(ref _emSATMath, value);
        }

        public string EmSATPhysics
        {
            get => _emSATPhysics;
            set => SetProperty(ref _emSATPhysics, value);
        }

        public string EmSATChemistry
        {
            get => _emSATChemistry;
            set => SetProperty(ref _emSATChemistry, value);
        }

        public string EmSATBiology
        {
            get => _emSATBiology;
            set => SetProperty(ref _emSATBiology, value);
        }

        public string EmSATArabic
        {
            get => _emSATArabic;
            set => SetProperty(ref _emSATArabic, value);
        }

        public string EmSATComputerScience
        {
            get => _emSATComputerScience;
            set => SetProperty(ref _emSATComputerScience, value);
        }

        public string GraduationInstituteName
        {
            get => _graduationInstituteName;
            set => SetProperty(ref _graduationInstituteName, value);
        }

        /// <summary>
        /// This setter has no null guard, so clearing this picker stores null, unlike
        /// MasterInstituteCountry.
        /// </summary>
        public LookupsUiModel GraduationInstituteCountry
        {
            get => _graduationInstituteCountry;
            set => SetProperty(ref _graduationInstituteCountry, value);
        }

        public LookupsUiModel GraduationSponsor
        {
            get => _graduationSponsor;
            set
            {
                if (value == null)
                    return;
                SetProperty(ref _graduationSponsor, value);
            }
        }

        public string GraduationSpecialization
        {
            get => _graduationSpecialization;
            set => SetProperty(ref _graduationSpecialization, value);
        }

        public string GraduationCumulativeGPA
        {
            get => _graduationCumulativeGPA;
            set => SetProperty(ref _graduationCumulativeGPA, value);
        }

        public string GraduationCompletionYear
        {
            get => _graduationCompletionYear;
            set => SetProperty(ref _graduationCompletionYear, value);
        }

        public LookupsUiModel GraduationIsEqualized
        {
            get => _graduationIsEqualized;
            set
            {
                if (value == null)
                    return;
                SetProperty(ref _graduationIsEqualized, value);
            }
        }

        public string MasterInstituteName
        {
            get => _masterInstituteName;
            set => SetProperty(ref _masterInstituteName, value);
        }

        public LookupsUiModel MasterInstituteCountry
        {
            get => _masterInstituteCountry;
            set
            {
                if (value == null)
                    return;
                SetProperty(ref _masterInstituteCountry, value);
            }
        }

        public LookupsUiModel MasterSponsor
        {
            get => _masterSponsor;
            set
            {
                if (value == null)
                    return;
                SetProperty(ref _masterSponsor, value);
            }
        }

        public string MasterSpecialization
        {
            get => _masterSpecialization;
            set => SetProperty(ref _masterSpecialization, value);
        }

        public string MasterCumulativeGPA
        {
            get => _masterCumulativeGPA;
            set => SetProperty(ref _masterCumulativeGPA, value);
        }

        public string MasterCompletionYear
        {
            get => _masterCompletionYear;
            set => SetProperty(ref _masterCompletionYear, value);
        }

        public LookupsUiModel MasterIsEqualized
        {
            get => _masterIsEqualized;
            set
            {
                if (value == null)
                    return;
                SetProperty(ref _masterIsEqualized, value);
            }
        }

        /// <summary>
        /// List&lt;T&gt; raises no collection change events, so bindings see changes only when a
        /// whole new list is assigned; editing items in place raises nothing from this property.
        /// HighSchoolStudySystem turns ShowIBSubjects on only for id "5".
        /// </summary>
        public List<HighschoolSubject> IBSubjects
        {
            get => _ibSubjects;
            set => SetProperty(ref _ibSubjects, value);
        }

        /// <summary>
        /// OSubjects, ASSubjects and ASubjects follow the same whole-list replacement rule, and
        /// HighSchoolStudySystem turns ShowBritishSubjects on only for id "20".
        /// </summary>
        public List<HighschoolSubject> OSubjects
        {
            get => _oSubjects;
            set => SetProperty(ref _oSubjects, value);
        }

        public List<HighschoolSubject> ASSubjects
        {
            get => _asSubjects;
            set => SetProperty(ref _asSubjects, value);
        }

        public List<HighschoolSubject> ASubjects
        {
            get => _aSubjects;
            set => SetProperty(ref _aSubjects, value);
        }


        #endregion

        #region UI Visibility Properties

        /// <summary>
        /// HighSchoolSchoolType sets this flag and the next two as a group, one set per school
        /// type.
        /// </summary>
        public bool ShowHighSchoolSchoolTypeOther
        {
            get => _showHighSchoolSchoolTypeOther;
            set => SetProperty(ref _showHighSchoolSchoolTypeOther, value);
        }

        public bool ShowHighSchoolSchoolNameInsideUAE
        {
            get => _showHighSchoolSchoolNameInsideUAE;
            set => SetProperty(ref _showHighSchoolSchoolNameInsideUAE, value);
        }

        public bool ShowHighSchoolSchoolNameOutsideUAE
        {
            get => _showHighSchoolSchoolNameOutsideUAE;
            set => SetProperty(ref _showHighSchoolSchoolNameOutsideUAE, value);
        }

        public bool ShowBachelorFields
        {
            get => _showBachelorFields;
            set => SetProperty(ref _showBachelorFields, value);
        }

        public bool ShowMastersFields
        {
            get => _showMastersFields;
            set => SetProperty(ref _showMastersFields, value);
        }

        /// <summary>
        /// ShowIBSubjects, ShowBritishSubjects and ShowHighSchoolG12Average are set together by
        /// HighSchoolStudySystem. Setting one of them alone can leave two of these areas visible at
        /// once.
        /// </summary>
        public bool ShowIBSubjects
        {
            get => _showIBSubjects;
            set => SetProperty(ref _showIBSubjects, value);
        }

        public bool ShowBritishSubjects
        {
            get => _showBritishSubjects;
            set => SetProperty(ref _showBritishSubjects, value);
        }

        public bool ShowEmSAT
        {
            get => _showEmSAT;
            set => SetProperty(ref _showEmSAT, value);
        }
        
        public bool ShowHighSchoolG12Average
        {
            get => _showHighSchoolG12Average;
            set => SetProperty(ref _showHighSchoolG12Average, value);
        }
        #endregion
    }
}
