/*
 * Declares the higher-education certificate equivalency requests. These cover adding general
 * information, certificate details, transfer hours, previous certificates and attachments, and
 * updating certificate details, transfer hours and previous certificates. They also cover
 * reconsideration, attestation verification and follow-up reads. Writes return ApiResult, except
 * attestation verification, which returns a CertificateVerificationJsonModel.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface ICertificateequivalencyHigherEducationWebRequest
    {
        /* Post General Information */
        Task<ApiResult> AddGeneralInformation(GeneralInformationJsonModel model);

        /* Add Certificate Details */
        Task<ApiResult> AddCertificateDetails(CertificateDetailsJsonModel model);

        /* Update Certificate Details */
        Task<ApiResult> UpdateCertificateDetails(CertificateDetailsJsonModel model);

        /* Add Transfer Hours*/
        Task<ApiResult> AddTransferHours(TransferHoursJsonModel model);

        /* Add Previous certificates*/
        Task<ApiResult> AddPreviouscertificates(PreviouscertificatesJsonModel model);

        /* Update Previous certificates*/
        Task<ApiResult> UpdatePreviouscertificates(PreviouscertificatesJsonModel model);

        /* Add Attachment*/
        Task<ApiResult> AddAttachment(AttachmentCertificateequivalencyJsonModel model);

        /* Add Reconsideration Equivalency */
        Task<ApiResult> PostEquivalencyReconsideration(EquivalencyReconsiderationPostJsonModel model);

        /* Verify Equivalency Attestation */
         Task<CertificateVerificationJsonModel> PostEquivalencyAttestationVerification(EquivalencyAttestationVerificationJsonModel model);




        /* ------------------------ New Services ------------------------ */

        /* Service Relate to Complete Follow up*/
        Task<ApiResult> UpdateTransferHours(TransferHoursJsonModel model);

        /* Service Relate to Check Equivalency status*/
        Task<ReconsiderationEquivalencyJsonModel> GetEquivalencyReconsideration(string applicationId);

        /* Service Relate to Follow up*/
        Task<FollowUpGeneralInformationJsonModel> GetGeneralInformation(string applicationId);
        /// <summary>
        /// Follow-up reads are keyed by string IDs nested by level: a certificate within an
        /// application, and transfer hours within a certificate.
        /// </summary>
        Task<FollowUpCertificateDetailsJsonModel> GetCertificateDetails(string applicationId, string certificateId);
        Task<FollowUpTransferHoursJsonModel> GetTransferHours(string applicationId, string certificateId,string transferhourId);
        /// <summary>
        /// Previous certificates sit directly under the application, not under a certificate.
        /// </summary>
        Task<FollowUpPreviousCertificatesJsonModel> GetPreviouscertificates(string applicationId, string PreviousCertificateId);


        /// <summary>
        /// Each list read takes the same parent IDs as its single-item read, without the item's own
        /// ID.
        /// </summary>
        Task<FollowUpTransferHoursListJsonModel> GetListTransferHours(string applicationId, string certificateId);
        Task<FollowUpPreviousCertificatesListJsonModel> GetListPreviouscertificates(string applicationId);
        Task<FollowUpCertificateListJsonModel> GetListCertificate(string applicationId);

        
    }
}
