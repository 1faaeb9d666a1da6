/*
 * Carries one certificate's details as flat text fields: issuing country and institute, level,
 * study area and major, study type, scholarship and sponsorship, duration, years and notes. Every
 * property is a string, so counts and years such as NoOfYears or GraduationYear arrive unparsed,
 * and any arithmetic or range check needs explicit conversion first.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CertificateDetailsJsonModel
    {
        public string CertificateId { get; set; }
        /// <summary>
        /// Named in lower camel case, unlike the Pascal-cased properties around it.
        /// </summary>
        public string applicationId { get; set; }
        public string CountryId { get; set; }
        public string ValidateCertificate { get; set; }
        public string ValidationNumberReceived { get; set; }
        public string CertIssueInstitue { get; set; }
        public string CertificateIssuedInstituteTypeId { get; set; }
        public string CertificateName { get; set; }
        public string CertificateLevelId { get; set; }
        public string ExamPlaceCountryId { get; set; }
        public string StudyAreaId { get; set; }
        public string Major { get; set; }
        public string Specialization { get; set; }
        public string PostGraduateThesis { get; set; }
        public string StudyTypeId { get; set; }
        public string other { get; set; }
        public string ScholarshipTypeId { get; set; }
        public string SponsoredBy { get; set; }
        public string SponsoringAuthority { get; set; }
        public string NoOfSemesters { get; set; }
        public string NoOfYears { get; set; }
        public string CountOfCreditHours { get; set; }
        public string YearOfStartStudy { get; set; }
        public string GraduationYear { get; set; }
        public string Notes { get; set; }
    }
}
