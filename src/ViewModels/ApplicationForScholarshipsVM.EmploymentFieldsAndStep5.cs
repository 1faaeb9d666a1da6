/*
 * Holds the bindable employment and study-leave answers of a scholarship application, and turns
 * the step 5 academic-background answers into a request. Lookup lists feed the selection
 * properties. The selection setters ignore null and switch the ShowEmploymentFields and
 * ShowStudyLeavePlan flags from the chosen id. ValidateStep5 walks the high school, subject,
 * EmSAT, bachelor and master answers in a fixed order and stops at the first failure with one
 * message. FillPropertiesIntoApplicationStep5 copies the same answers from their backing fields
 * into a StudentLastCertificateRequest and a subject list on the shared _applicationModel. In both
 * methods the Show* flags decide which groups of answers are checked and sent.
 */
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaldeZo.ViewModels
{
    public partial class ApplicationForScholarshipsVM : newBaseViewModel
    {

        /// <summary>
        /// Each list assignment goes through SetProperty, so a lookup list loaded after the page
        /// binds still reaches the view as a change notification.
        /// </summary>
        public List<LookupsUiModel> AreYouEmployedList
        {
            get { return _areYouEmployedList; }
            set => SetProperty(ref _areYouEmployedList, value);
        }
        public List<LookupsUiModel> EmployerTypeList
        {
            get { return _employerTypeList; }
            set => SetProperty(ref _employerTypeList, value);
        }
        public List<LookupsUiModel> StudyLeaveStatusList
        {
            get { return _studyLeaveStatusList; }
            set => SetProperty(ref _studyLeaveStatusList, value);
        }

        public List<LookupsUiModel> EmployerNOCList
        {
            get { return _employerNOCList; }
            set => SetProperty(ref _employerNOCList, value);
        }

        public List<LookupsUiModel> StudyModeList
        {
            get { return _studyModeList; }
            set => SetProperty(ref _studyModeList, value);
        }

        public List<LookupsUiModel> StudyLeaveTypeList
        {
            get { return _studyLeaveTypeList; }
            set => SetProperty(ref _studyLeaveTypeList, value);
        }
        /// <summary>
        /// The chosen item drives ShowEmploymentFields. Only the item whose id is exactly the
        /// string "1" turns the employment fields on.
        /// </summary>
        public LookupsUiModel AreYouEmployed
        {
            get { return _areYouEmployed; }
            set 
            {
                // A null value, such as a picker reporting no selection, returns before anything
                // is stored. The last real choice and its visibility flag stay as they were.
                if (value is null)
                    return;
                SetProperty(ref _areYouEmployed, value);
                // The flag is recomputed on every non-null assignment, even when SetProperty sees
                // the same value. For example, id "1" gives true, while id "2" or any other id
                // gives false.
                if (value.id == "1")
                    ShowEmploymentFields = true;
                else
                    ShowEmploymentFields = false;

            }
        }
        /// <summary>
        /// The free-text employment answers below are stored as typed. No length, format or
        /// emptiness check for them appears in this file.
        /// </summary>
        public string EmployerName
        {
            get { return _employerName; }
            set => SetProperty(ref _employerName, value);
        }
        /// <summary>
        /// Like the other lookup selections here, a null assignment is ignored, so clearing the
        /// picker does not erase the stored employer type.
        /// </summary>
        public LookupsUiModel EmployerType
        {
            get { return _employerType; }
            set 
            {
                if (value is null)
                    return;
                SetProperty(ref _employerType, value);
            }
        }
        /// <summary>
        /// Years of experience is kept as a string. Nothing here parses it as a number, so any text
        /// the entry allows is held.
        /// </summary>
        public string YearsOfExperience
        {
            get { return _yearsOfExperience; }
            set => SetProperty(ref _yearsOfExperience, value);
        }
        public string ManagerName
        {
            get { return _managerName; }
            set => SetProperty(ref _managerName, value);
        }
        public string Designation
        {
            get { return _designation; }
            set => SetProperty(ref _designation, value);
        }
        public string OfficePhone
        {
            get { return _officePhone; }
            set => SetProperty(ref _officePhone, value);
        }
        /// <summary>
        /// The office email is stored without any format check in this file.
        /// </summary>
        public string OfficeEmail
        {
            get { return _officeEmail; }
            set => SetProperty(ref _officeEmail, value);
        }
        /// <summary>
        /// This works the other way round from AreYouEmployed. Id "1" hides the study leave plan
        /// and any other non-null id shows it; for example, id "2" sets ShowStudyLeavePlan to true.
        /// </summary>
        public LookupsUiModel StudyLeaveStatus
        {
            get { return _studyLeaveStatus; }
            set
            {
                if (value is null)
                    return;
                SetProperty(ref _studyLeaveStatus, value);
                if (value.id == "1")
                    ShowStudyLeavePlan = false;
                else
                    ShowStudyLeavePlan = true;

            }
        }
        /// <summary>
        /// The plan text is kept even when ShowStudyLeavePlan turns false. Hiding the field does
        /// not clear it.
        /// </summary>
        public string StudyLeavePlan
        {
            get { return _studyLeavePlan; }
            set => SetProperty(ref _studyLeavePlan, value);
        }
        public LookupsUiModel EmployerNOC
        {
            get { return _employerNOC; }
            set
            {
                if (value is null)
                    return;
                SetProperty(ref _employerNOC, value);
            }
        }
        public LookupsUiModel StudyMode
        {
            get { return _studyMode; }
            set
            {
                if (value is null)
                    return;
                SetProperty(ref _studyMode, value);
            }
        }
        /// <summary>
        /// The start and end dates are nullable, so a date that was never picked stays null instead
        /// of defaulting to DateTime.MinValue. Their order is not checked here.
        /// </summary>
        public DateTime? StudyLeaveStartDate
        {
            get { return _studyLeaveStartDate; }
            set => SetProperty(ref _studyLeaveStartDate, value);
        }
        public DateTime? StudyLeaveEndDate
        {
            get { return _studyLeaveEndDate; }
            set => SetProperty(ref _studyLeaveEndDate, value);
        }
        public LookupsUiModel StudyLeaveType
        {
            get { return _studyLeaveType; }
            set
            {
                if (value is null)
                    return;
                SetProperty(ref _studyLeaveType, value);
            }
        }

        /// <summary>
        /// In this file only the AreYouEmployed setter writes this flag, and it starts at the
        /// field's default of false until a selection is made.
        /// </summary>
        public bool ShowEmploymentFields
        {
            get { return _showEmploymentFields; }
            set => SetProperty(ref _showEmploymentFields, value);
        }
        /// <summary>
        /// In this file only the StudyLeaveStatus setter writes this flag.
        /// </summary>
        public bool ShowStudyLeavePlan
        {
            get { return _showStudyLeavePlan; }
            set => SetProperty(ref _showStudyLeavePlan, value);
        }

        // Step 5 - High School & Academic Background Methods
        private void FillPropertiesIntoApplicationStep5()
        {
            // The certificate is built from the private backing fields. Each lookup contributes
            // only its id, and the null-conditional chain leaves the id null when nothing was
            // selected. The ToNullableInt helper converts the string ids that the request holds as
            // numbers.
            StudentLastCertificateRequest studentCertificate = new StudentLastCertificateRequest();
            // The issue country id is copied as the lookup's string id without conversion, unlike
            // the school type, study system, zone and equalized ids.
            studentCertificate.HighSchoolIssueCountryId = _highSchoolIssueCountry?.id;
            studentCertificate.HighSchoolSchoolTypeId = _highSchoolSchoolType?.id?.ToNullableInt();

            // Branch-specific answers are copied only while their field is shown. A value typed
            // before the user switched branches is not sent and stays at the request's default.
            if (ShowHighSchoolSchoolTypeOther)
                studentCertificate.HighSchoolSchoolTypeOther = _highSchoolSchoolTypeOther;

            if (ShowHighSchoolSchoolNameInsideUAE)
                studentCertificate.HighSchoolSchoolNameList = _highSchoolSchoolNameInsideUAE?.id;

            if (ShowHighSchoolSchoolNameOutsideUAE)
                studentCertificate.HighSchoolSchoolName = _highSchoolSchoolNameOutsideUAE;

            studentCertificate.HighSchoolStudySystemId = _highSchoolStudySystem?.id?.ToNullableInt();

            // Subjects of every grade type go into this one list, and each entry keeps its own
            // GradeType so the rows can be told apart.
            var subjects = new List<StudentLastCertificateSubjectsRequest>();

            // The IB rows are copied without a blank check. ValidateStep5 refuses any IB row with
            // an empty subject or score, so the rows are complete when validation has passed
            // first.
            if (ShowIBSubjects)
            {
                foreach (var subject in _ibSubjects)
                {
                    subjects.Add(new StudentLastCertificateSubjectsRequest
                    {
                        GradeType = subject.GradeType,
                        Subject = subject.Subject,
                        Score = subject.Score
                    });
                }
            }

            // The British O, AS and A level rows are copied only when both the subject and the
            // score are non-blank. Optional rows left empty are dropped; for example, four O level
            // rows with one empty row add three entries.
            if (ShowBritishSubjects)
            {
                foreach (var subject in _oSubjects)
                {
                    if (!string.IsNullOrWhiteSpace(subject.Subject) && !string.IsNullOrWhiteSpace(subject.Score))
                    {
                        subjects.Add(new StudentLastCertificateSubjectsRequest
                        {
                            GradeType = subject.GradeType,
                            Subject = subject.Subject,
                            Score = subject.Score
                        });
                    }
                }

                foreach (var subject in _asSubjects)
                {
                    if (!string.IsNullOrWhiteSpace(subject.Subject) && !string.IsNullOrWhiteSpace(subject.Score))
                    {
                        subjects.Add(new StudentLastCertificateSubjectsRequest
                        {
                            GradeType = subject.GradeType,
                            Subject = subject.Subject,
                            Score = subject.Score
                        });
                    }
                }

                foreach (var subject in _aSubjects)
                {
                    if (!string.IsNullOrWhiteSpace(subject.Subject) && !string.IsNullOrWhiteSpace(subject.Score))
                    {
                        subjects.Add(new StudentLastCertificateSubjectsRequest
                        {
                            GradeType = subject.GradeType,
                            Subject = subject.Subject,
                            Score = subject.Score
                        });
                    }
                }
            }

            // The grade 12 average is sent only when its field is shown, and it is copied as the
            // raw string.
            if (ShowHighSchoolG12Average)
                studentCertificate.HighSchoolG12Average = _highSchoolG12Average;

            // The zone, exit year and equalized answers are copied whether or not any Show flag is
            // set.
            studentCertificate.HighSchoolZoneId = _highSchoolZone?.id?.ToNullableInt();
            studentCertificate.HighSchoolExitYear = _highSchoolExitYear;
            studentCertificate.HighSchoolIsEqualizedId = _highSchoolIsEqualized?.id?.ToNullableInt();

            // EmSAT scores are optional. A blank score is skipped so that its property stays
            // unset, and only non-blank text goes through ToNullableInt.
            if (ShowEmSAT)
            {
                if (!string.IsNullOrWhiteSpace(_emSATEnglish))
                    studentCertificate.EmSATEnglishScore = _emSATEnglish?.ToNullableInt();

                if (!string.IsNullOrWhiteSpace(_emSATMath))
                    studentCertificate.EmSATMathScore = _emSATMath?.ToNullableInt();

                if (!string.IsNullOrWhiteSpace(_emSATPhysics))
                    studentCertificate.EmSATPhysicsScore = _emSATPhysics?.ToNullableInt();

                if (!string.IsNullOrWhiteSpace(_emSATBiology))
                    studentCertificate.EmSATBiologyScore = _emSATBiology?.ToNullableInt();

                if (!string.IsNullOrWhiteSpace(_emSATChemistry))
                    studentCertificate.EmSATChemistryScore = _emSATChemistry?.ToNullableInt();

                if (!string.IsNullOrWhiteSpace(_emSATArabic))
                    studentCertificate.EmSATArabicScore = _emSATArabic?.ToNullableInt();

                if (!string.IsNullOrWhiteSpace(_emSATComputerScience))
                    studentCertificate.EmSATComputerScienceId = _emSATComputerScience?.ToNullableInt();
            }

            // The bachelor answers are sent only when ShowBachelorFields is set. For the sponsor,
            // the request receives the display Name, and only if a sponsor with an id is selected.
            if (ShowBachelorFields)
            {
                studentCertificate.GraduationInstituteName = _graduationInstituteName;
                studentCertificate.GraduationInstituteCountryId = _graduationInstituteCountry?.id;

                if (_graduationSponsor?.id != null)
                    studentCertificate.GraduationSponsor = _graduationSponsor.Name;

                studentCertificate.GraduationSpecialization = _graduationSpecialization;
                studentCertificate.GraduationCumulativeGPA = _graduationCumulativeGPA;
                studentCertificate.GraduationCompletionYear = _graduationCompletionYear;
                studentCertificate.GraduationIsEqualizedId = _graduationIsEqualized?.id?.ToNullableInt();
            }

            // The master's answers follow the same pattern as the bachelor block, and the sponsor
            // is again sent by Name.
            if (ShowMastersFields)
            {
                studentCertificate.MasterInstituteName = _masterInstituteName;
                studentCertificate.MasterInstituteCountryId = _masterInstituteCountry?.id;

                if (_masterSponsor?.id != null)
                    studentCertificate.MasterSponsor = _masterSponsor.Name;

                studentCertificate.MasterSpecialization = _masterSpecialization;
                studentCertificate.MasterCumulativeGPA = _masterCumulativeGPA;
                studentCertificate.MasterCompletionYear = _masterCompletionYear;
                studentCertificate.MasterIsEqualizedId = _masterIsEqualized?.id;
            }

            // Each call replaces the certificate and the subject list on the shared
            // _applicationModel and stamps it with CRMApplicationId. Calling it again overwrites
            // rather than appends.
            _applicationModel.CrmApplicationId = CRMApplicationId;
            _applicationModel.StudentLastCertificateRequest = studentCertificate;
            // An empty subject list is sent as null instead of an empty list, for example when no
            // subject group is shown or every British row was blank.
            _applicationModel.StudentLastCertificateSubjectsRequest = subjects.Count > 0 ? subjects : null;
        }

        private async Task<bool> ValidateStep5()
        {
            // High School Validation
            if (HighSchoolIssueCountry?.id == null)
            {
                // Each failed check shows one message named by its resource text and returns false
                // at once. The user sees only the first problem, in the order the checks are
                // written.
                await ShowValidationError(ApplicationResource.HighSchoolIssueCountry);
                return false;
            }
            if (HighSchoolSchoolType?.id == null)
            {
                await ShowValidationError(ApplicationResource.HighSchoolSchoolType);
                return false;
            }
            // Conditional fields are required only while shown, matching the Show flags that
            // FillPropertiesIntoApplicationStep5 uses to decide what to send.
            if (ShowHighSchoolSchoolTypeOther && string.IsNullOrWhiteSpace(HighSchoolSchoolTypeOther))
            {
                await ShowValidationError(ApplicationResource.HighSchoolSchoolTypeOther);
                return false;
            }
            if (ShowHighSchoolSchoolNameInsideUAE && HighSchoolSchoolNameInsideUAE?.id == null)
            {
                await ShowValidationError(ApplicationResource.HighSchoolSchoolNameInsideUAE);
                return false;
            }
            if (ShowHighSchoolSchoolNameOutsideUAE && string.IsNullOrWhiteSpace(HighSchoolSchoolNameOutsideUAE))
            {
                await ShowValidationError(ApplicationResource.HighSchoolSchoolNameOutsideUAE);
                return false;
            }
            if (HighSchoolStudySystem?.id == null)
            {
                await ShowValidationError(ApplicationResource.HighSchoolStudySystem);
                return false;
            }

            // IB Subjects
            if (ShowIBSubjects)
            {
                // Every IB row is required. The message adds the 1-based row number and the level;
                // for example, an empty subject in the third row adds " 3 - IB Diploma" to the
                // subject text.
                bool valid = true;
                for (int i = 0; i < IBSubjects.Count; i++)
                {
                    if (string.IsNullOrWhiteSpace(IBSubjects[i].Subject))
                    {
                        await ShowValidationError(ApplicationResource.HighschoolSubject + $" {i + 1} - IB Diploma");
                        valid = false;
                        break;
                    }
                    // A row's subject is checked before its score, so a row missing both reports
                    // only the subject.
                    if (string.IsNullOrWhiteSpace(IBSubjects[i].Score))
                    {
                        await ShowValidationError(ApplicationResource.HighschoolScore + $" {i + 1} - IB Diploma");
                        valid = false;
                        break;
                    }
                }
                // The loop breaks after the first bad row, and the flag carries that result out so
                // that later checks do not run.
                if (!valid) return false;
            }

            // British O Level Subjects
            if (ShowBritishSubjects)
            {
                bool valid = true;
                for (int i = 0; i < OSubjects.Count; i++)
                {
                    // O level rows are checked only when IsRequired is set. Optional rows may stay
                    // blank, and the fill step leaves them out.
                    if (OSubjects[i].IsRequired && string.IsNullOrWhiteSpace(OSubjects[i].Subject))
                    {
                        await ShowValidationError(ApplicationResource.HighschoolSubject + $" {i + 1} - O Level");
                        valid = false;
                        break;
                    }
                    if (OSubjects[i].IsRequired && string.IsNullOrWhiteSpace(OSubjects[i].Score))
                    {
                        await ShowValidationError(ApplicationResource.HighschoolScore + $" {i + 1} - O Level");
                        valid = false;
                        break;
                    }
                }
                if (!valid) return false;

                // British AS Level Subjects
                for (int i = 0; i < ASSubjects.Count; i++)
                {
                    if (ASSubjects[i].IsRequired && string.IsNullOrWhiteSpace(ASSubjects[i].Subject))
                    {
                        await ShowValidationError(ApplicationResource.HighschoolSubject + $" {i + 1} - AS Level");
                        valid = false;
                        break;
                    }
                    if (ASSubjects[i].IsRequired && string.IsNullOrWhiteSpace(ASSubjects[i].Score))
                    {
                        await ShowValidationError(ApplicationResource.HighschoolScore + $" {i + 1} - AS Level");
                        valid = false;
                        break;
                    }
                }
                if (!valid) return false;
            }

            // ValidationUtils.IsValidNumber is called with a length argument of 4 for the exit
            // year.
            if (!ValidationUtils.IsValidNumber(HighSchoolExitYear, 4))
            {
                // The word order of the message depends on the saved language. With "en" the Valid
                // text comes before the field name, and with any other language it comes after.
                var msg = Settings.SavedLanguage == "en"
                    ? ApplicationResource.Valid + " " + ApplicationResource.HighSchoolExitYear
                    : ApplicationResource.HighSchoolExitYear + " " + ApplicationResource.Valid;
                await ShowValidationError(msg);
                return false;
            }

            if (HighSchoolIsEqualized?.id == null)
            {
                await ShowValidationError(ApplicationResource.HighSchoolIsEqualized);
                return false;
            }

            if (ShowHighSchoolG12Average)
            {
                // The grade 12 average must be non-blank and at most 10 characters long. For
                // example, "95.5" passes, while an empty string or an 11-character string fails.
                if (string.IsNullOrWhiteSpace( HighSchoolG12Average) || HighSchoolG12Average?.Length > 10)
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.HighSchoolG12Average
                        : ApplicationResource.HighSchoolG12Average + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
            }

            // EmSAT Validation
            if (ShowEmSAT)
            {
                // Each EmSAT score is optional. Only a non-empty score is passed to
                // ValidationUtils.IsValidEmSatScore, and the subjects are checked in the order
                // English, Math, Physics, Chemistry, Biology, Arabic, Computer Science.
                if (!string.IsNullOrEmpty(EmSATEnglish) && !ValidationUtils.IsValidEmSatScore(EmSATEnglish))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATEnglish
                        : ApplicationResource.EmSATEnglish + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
                if (!string.IsNullOrEmpty(EmSATMath) && !ValidationUtils.IsValidEmSatScore(EmSATMath))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATMath
                        : ApplicationResource.EmSATMath + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
                if (!string.IsNullOrEmpty(EmSATPhysics) && !ValidationUtils.IsValidEmSatScore(EmSATPhysics))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATPhysics
                        : ApplicationResource.EmSATPhysics + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
                if (!string.IsNullOrEmpty(EmSATChemistry) && !ValidationUtils.IsValidEmSatScore(EmSATChemistry))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATChemistry
                        : ApplicationResource.EmSATChemistry + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
                if (!string.IsNullOrEmpty(EmSATBiology) && !ValidationUtils.IsValidEmSatScore(EmSATBiology))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATBiology
                        : ApplicationResource.EmSATBiology + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
                if (!string.IsNullOrEmpty(EmSATArabic) && !ValidationUtils.IsValidEmSatScore(EmSATArabic))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATArabic
                        : ApplicationResource.EmSATArabic + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
                if (!string.IsNullOrEmpty(EmSATComputerScience) && !ValidationUtils.IsValidEmSatScore(EmSATComputerScience))
                {
                    var msg = Settings.SavedLanguage == "en"
                        ? ApplicationResource.Valid + " " + ApplicationResource.EmSATComputerScience
                        : ApplicationResource.EmSATComputerScience + " " + ApplicationResource.Valid;
                    await ShowValidationError(msg);
                    return false;
                }
            }

            // Bachelor Validation
            if (ShowBachelorFields)
            {
                // When the bachelor fields are shown, all seven answers are required, including
                // the sponsor selection that the fill step later sends by name.
                if (string.IsNullOrWhiteSpace(GraduationInstituteName))
                {
                    await ShowValidationError(ApplicationResource.GraduationInstituteName);
                    return false;
                }
                if (GraduationInstituteCountry?.id == null)
                {
                    await ShowValidationError(ApplicationResource.GraduationInstituteCountry);
                    return false;
                }
                if (GraduationSponsor?.id == null)
                {
                    await ShowValidationError(ApplicationResource.GraduationSponsor);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(GraduationSpecialization))
                {
                    await ShowValidationError(ApplicationResource.GraduationSpecialization);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(GraduationCumulativeGPA))
                {
                    await ShowValidationError(ApplicationResource.GraduationCumulativeGPA);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(GraduationCompletionYear))
                {
                    await ShowValidationError(ApplicationResource.GraduationCompletionYear);
                    return false;
                }
                if (GraduationIsEqualized?.id == null)
                {
                    await ShowValidationError(ApplicationResource.GraduationIsEqualized);
                    return false;
                }
            }

            // Masters Validation
            if (ShowMastersFields)
            {
                // When the master's fields are shown, the same seven answers are required as in
                // the bachelor block.
                if (string.IsNullOrWhiteSpace(MasterInstituteName))
                {
                    await ShowValidationError(ApplicationResource.MasterInstituteName);
                    return false;
                }
                if (MasterInstituteCountry?.id == null)
                {
                    await ShowValidationError(ApplicationResource.MasterInstituteCountry);
                    return false;
                }
                if (MasterSponsor?.id == null )
                {
                    await ShowValidationError(ApplicationResource.MasterSponsor);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(MasterSpecialization))
                {
                    await ShowValidationError(ApplicationResource.MasterSpecialization);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(MasterCumulativeGPA))
                {
                    await ShowValidationError(ApplicationResource.MasterCumulativeGPA);
                    return false;
                }
                if (string.IsNullOrWhiteSpace(MasterCompletionYear))
                {
                    await ShowValidationError(ApplicationResource.MasterCompletionYear);
                    return false;
                }
                if (MasterIsEqualized?.id == null)
                {
                    await ShowValidationError(ApplicationResource.MasterIsEqualized);
                    return false;
                }
            }

            // This line is reached only when every check that applies to the visible fields has
            // passed.
            return true;
        }

    }
}
