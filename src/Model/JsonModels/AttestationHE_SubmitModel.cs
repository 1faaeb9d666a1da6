/*
 * Defines the lookup lists and submit body of a higher-education attestation request. The body
 * nests an applicant profile and three certificate detail sections beside RequestTypeId.
 * AttestationCertificateDetail extends EnrolledCertificateDetail with a graduation year, so it
 * carries every enrolled field as well.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class AttestationHELookups
    {
        public List<LookupsJsonModel> Institutes { get; set; }
        public List<LookupsJsonModel> StudyAreaCodes { get; set; }
        public List<LookupsJsonModel> Emirates { get; set; }
        public List<LookupsJsonModel> MobileCodes { get; set; }
        public List<LookupsJsonModel> PrevstudyLevels { get; set; }
        public List<LookupsJsonModel> RequestTypes { get; set; }
    }

    public class AttestationHE_SubmitModel
    {
        public string CrmApplicationId { get; set; }
        public string BackendRequestId { get; set; }
        /// <summary>
        /// An int, so it is 0 until set.
        /// </summary>
        public int RequestTypeId { get; set; }
        public string documentsConfig { get; set; }
        public ApplicantProfile ApplicantProfile { get; set; }
        public TeachingStaffCertificateDetail TeachingStaffCertificateDetail { get; set; }
        public EnrolledCertificateDetail EnrolledCertificateDetail { get; set; }
        public AttestationCertificateDetail AttestationCertificateDetail { get; set; }
    }

    public class ApplicantProfile
    {
        public string UserName { get; set; }
        public string ApplicantFullName { get; set; }
        public string Email { get; set; }
        public string MobileCode { get; set; }
        public string MobileNumber { get; set; }
        public string EidNumber { get; set; }
        public string NationalityId { get; set; }
        public string PassportNo { get; set; }
        public string UnifiedNo { get; set; }
        public string PhoneCode { get; set; }
        public string PhoneNumber { get; set; }
    }

    public class TeachingStaffCertificateDetail
    {
        public int InstituteId { get; set; }
        public string JobTitle { get; set; }
        /// <summary>
        /// Document counts are ints here, while AttestationsModel keeps its count as a string.
        /// </summary>
        public int NumberOfDocuments { get; set; }
    }

    public class EnrolledCertificateDetail
    {
        public int InstituteId { get; set; }
        public string StudentNumber { get; set; }
        public int StudyLevelId { get; set; }
        public int MajorId { get; set; }
        public int NumberOfDocuments { get; set; }
        public int ConcentrateId { get; set; }
        public int PreviousStudyLevel { get; set; }
        public int StartStudyYear { get; set; }
        /// <summary>
        /// The only code in this section held as a string; the other ids are ints that default to
        /// 0.
        /// </summary>
        public string StudyAreaCode { get; set; }
    }

    /// <summary>
    /// Inherits all the EnrolledCertificateDetail fields, so this section serializes them plus
    /// GraduatedYear.
    /// </summary>
    public class AttestationCertificateDetail : EnrolledCertificateDetail
    {
        public int GraduatedYear { get; set; }
    }
}
