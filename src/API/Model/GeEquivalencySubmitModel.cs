/*
 * Data shapes for an equivalency request. The submit body carries the applicant's identity,
 * contact and residency fields and nests one CertificateDetailModel for the certificate itself.
 * Two more types carry lookup lists for the form. Dates, years and phone parts are strings, while
 * gender, institute, certificate language, curriculum and study level are integer ids.
 */
using System.Collections.Generic;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;

namespace JaldeZo.API.Model
{
    public class GeEquivalencySubmitModel
    {
        public string ApplicantFullName { get; set; }
        /// <summary>
        /// ApplySelf is a string, not a bool, so the text is passed on exactly as the caller sets
        /// it.
        /// </summary>
        public string ApplySelf { get; set; }
        public string CrmApplicationId { get; set; }
        public string BackendRequestId { get; set; }
        public string DateOfBirth { get; set; }
        public string EidNumber { get; set; }
        public string Email { get; set; }
        public int GenderId { get; set; }
        public string MobileCode { get; set; }
        public string MobileNumber { get; set; }
        public string PassportNumber { get; set; }
        public string PhoneCode { get; set; }
        public string NationalityId { get; set; }
        public string PhoneNumber { get; set; }
        public string UserName { get; set; }
        public string UnifiedNumber { get; set; }
        public string ResidencyStatus { get; set; }
        public string documentsConfig { get; set; }
        public CertificateDetailModel CertificateDetail { get; set; }
    }

    public class CertificateDetailModel
    {
        public string Emirate { get; set; }
        /// <summary>
        /// InstituteId is an int while InstituteTypeId below is a string, so the two ids are filled
        /// differently.
        /// </summary>
        public int InstituteId { get; set; }
        public int CertificateLanguage { get; set; }
        public string StudyStartYear { get; set; }
        public string GraduationYear { get; set; }
        public int CurriculumId { get; set; }
        public string Title { get; set; }
        public string StudentNo { get; set; }
        public string StudyCountryId { get; set; }
        public string EducationalInstituteName { get; set; }
        public int StudyLevelId { get; set; }
        public string InstituteTypeId { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Curriculum holds text alongside the numeric CurriculumId above.
        /// </summary>
        public string Curriculum { get; set; }
    }

    /// <summary>
    /// Lookup lists for the grade-12 form: mobile codes and secondary curriculums, both as JSON
    /// lookup models.
    /// </summary>
    public class GEEquicaleny12GradeLookupModel
    {
        public List<LookupsJsonModel> MobileCodes { get; set; }
        public List<LookupsJsonModel> SecondaryCurriculums { get; set; }
    }

    /// <summary>
    /// Wraps its List in UI lookup models rather than the JSON lookup models used above.
    /// </summary>
    public class EquivalencyGEUAESchoolResponse
    {
        public List<LookupsUiModel> List { get; set; }
    }
}
