/*
 * Shapes the submit body of a higher-education equivalency request. Applicant identity and contact
 * fields sit at the top, with one CertificateDetails for the certificate being equalized and lists
 * of earlier certificates and travel periods. Dates stay as strings, and ids are a mix of strings
 * and ints, so each field must be filled in the form it is declared. Int fields left unset are
 * sent as 0.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.EquivalencyHE
{
    public class EquivalencyHESubmitJsonModel
    {
        public string applySelf { get; set; }
        public CertificateDetails certificateDetails { get; set; }
        /// <summary>
        /// Either list stays null unless assigned; an empty list and null are different payloads.
        /// </summary>
        public List<PreviousCertificate> previousCertificates { get; set; }
        public List<TravelDetail> travelDetails { get; set; }
        public string applicantFullName { get; set; }
        public string eidNumber { get; set; }
        public string passportNumber { get; set; }
        public int residencyStatus { get; set; }
        /// <summary>
        /// The nationality id is a string here while residencyStatus is an int.
        /// </summary>
        public string nationalityId { get; set; }
        public string unifiedNumber { get; set; }
        public string email { get; set; }
        public string mobileCode { get; set; }
        public string mobileNumber { get; set; }
        public string phoneCode { get; set; }
        public string phoneNumber { get; set; }
        public string crmApplicationId { get; set; }
        public string backendRequestId { get; set; }
        public string userName { get; set; }
        public string dateOfBirth { get; set; }
        public string documentsConfig { get; set; }
    }

    public class CertificateDetails
    {
        public string studyCountryId { get; set; }
        public string certificateCountryId { get; set; }
        public int instituteId { get; set; }
        public string instituteName { get; set; }
        /// <summary>
        /// Start and end months are ints, kept separately from the studyStartDate string.
        /// </summary>
        public int studyStartMonth { get; set; }
        public string studyStartDate { get; set; }
        public int studyAreaCodeId { get; set; }
        public int studyLevelId { get; set; }
        public string embassyLetter { get; set; }
        public string title { get; set; }
        public string major { get; set; }
        public string specialization { get; set; }
        public string checkCertificateLanguage { get; set; }
        public string examHeldCountryId { get; set; }
        public int instituteTypeId { get; set; }
        public int studyTypeId { get; set; }
        public int studyEndMonth { get; set; }
        /// <summary>
        /// A plain year number, for example 2019.
        /// </summary>
        public int graduationYear { get; set; }
        public int noofHours { get; set; }
        public int totalTransferHours { get; set; }
        /// <summary>
        /// organizationId and the other int ids go out as 0 when no choice was made.
        /// </summary>
        public int organizationId { get; set; }
        public string sponsorAuthority { get; set; }
        public string studentId { get; set; }
    }

    public class PreviousCertificate
    {
        public string countryId { get; set; }
        public string educationalInstitute { get; set; }
        public string title { get; set; }
        public int studyLevelId { get; set; }
        public int studyStartYear { get; set; }
        public int graduationYear { get; set; }
    }

    public class TravelDetail
    {
        /// <summary>
        /// Both dates are strings; this model checks no format or order.
        /// </summary>
        public string exitDate { get; set; }
        public string entryDate { get; set; }
    }
}
