/*
 * Models of the scholarship flow: the application aggregate sent on submit, the business-rule
 * check reply, the list of document types and the reply to a document resubmission. The aggregate
 * holds a single object for most steps. Languages, references and last-certificate subjects are
 * lists, so a student can enter several of each.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.Scholarship
{
    // The scholarship submit body and draft JSON: one request object per step.
    public class ScholarshipApplication
    {
        public string CrmApplicationId { get; set; }
        public int SourceChannel { get; set; }
        public StudentGeneralSSORequest StudentGeneralSSORequest { get; set; }
        public StudentPreferenceRequest StudentPreferenceRequest { get; set; }
        public List<StudentPrefLanguageRequest> StudentPrefLanguageRequests { get; set; }
        public List<StudentPrefReferenceRequest> StudentPrefReferenceRequests { get; set; }
        public StudentGeneralRequest StudentGeneralRequest { get; set; }
        public StudentAddressRequest StudentAddressRequest { get; set; }
        public StudentHealthRequest StudentHealthRequest { get; set; }
        public StudentLastCertificateRequest StudentLastCertificateRequest { get; set; }
        public List<StudentLastCertificateSubjectsRequest> StudentLastCertificateSubjectsRequest { get; set; }
        public StudentEmployeeRequest StudentEmployeeRequest { get; set; }
    }

    public class BusinessRuleResponseModel
    {
        /// <summary>
        /// Nullable, so a reply that gives no verdict stays distinct from false; callers must
        /// handle null separately from true and false.
        /// </summary>
        public bool? Valid { get; set; }
        public string BussinessStatus { get; set; }
        public string MessageEnglish { get; set; }
        public string MessageArabic { get; set; }
    }

    public class ScholarshipAttachmentsResponse
    {
        public int Status { get; set; }
        public string Reason { get; set; }
        public List<ScholarshipDocumentType> List { get; set; }
    }

    public class ScholarshipDocumentType
    {
        public string Id { get; set; }
        public string EnglishName { get; set; }
        public string ArabicName { get; set; }
        /// <summary>
        /// A string rather than a bool, so it holds whatever text the server sends.
        /// </summary>
        public string Mandatory { get; set; }
    }

    public class ResubmitDocumentsResponseModel
    {
        public int Status { get; set; }
        public string Reason { get; set; }
        public string ApplicationId { get; set; }
    }
}
