/*
 * Flattens an applicant and a higher-education certificate into one object: personal identity and
 * contact fields first, then the certificate fields also found in CertificateDetailsJsonModel,
 * then study history such as institution, transferred hours, study level and year range. Every
 * property is a string, so dates, years and counts stay unparsed text.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CertificateEquivalencyHigherEducationJsonModel
    {
        public string StudentName { get; set; }
        public string GenderId { get; set; }
        public string DateOfBirth { get; set; }
        public string NationalityId { get; set; }
        /// <summary>
        /// IdentCardNo, IDnumber and EmirateId are three distinct properties; filling one does not
        /// fill the others.
        /// </summary>
        public string IdentCardNo { get; set; }
        public string IDnumber { get; set; }
        public string EmirateId { get; set; }
        public string EmployerId { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Mobile and landline numbers are each split into a code and a number held in separate
        /// properties.
        /// </summary>
        public string MobileCode { get; set; }
        public string MobileNumber { get; set; }
        public string PhoneCode { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string ApplicationId { get; set; }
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
        /// <summary>
        /// Pascal-cased here, whereas the matching property in CertificateDetailsJsonModel is named
        /// other, so copying between the two needs explicit mapping.
        /// </summary>
        public string Other { get; set; }
        public string ScholarshipTypeId { get; set; }
        public string SponsoredBy { get; set; }
        public string SponsoringAuthority { get; set; }
        public string NoOfSemesters { get; set; }
        public string NoOfYears { get; set; }
        public string CountOfCreditHours { get; set; }
        public string YearOfStartStudy { get; set; }
        public string GraduationYear { get; set; }
        public string Notes { get; set; }
        public string CertificateId { get; set; }
        public string University_College { get; set; }
        public string CountOfYears_HoursTransfered { get; set; }
        public string StudyLevelId { get; set; }
        public string EducationalEstablishment { get; set; }
        public string CertificateTitle { get; set; }
        /// <summary>
        /// FromYear and ToYear are text, so checking them as a range, for example that 2015
        /// precedes 2019, needs numeric parsing first.
        /// </summary>
        public string FromYear { get; set; }
        public string ToYear { get; set; }
    }
}
