/*
 * Calls of the higher-education certificate equivalency service, shared through the static
 * Instance. Every path except the two Reconsideration calls is built by Url on
 * Constants.CertificateEquivalencyServerUrl; the reconsideration calls use
 * Constants.HigherEducationUrl instead. Certificate details, transfer hours and previous
 * certificates each have a POST to add and a PUT to the same path to update. Reads put the ids
 * into the path, so a caller needs the application id and, for nested records, the certificate id
 * as well.
 */
using System.Threading.Tasks;
using Flurl.Http;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using System.Collections.Generic;

namespace JaldeZo.WebRequests
{
    /// <summary>The legacy HE certificate equivalency (cert-equiv) and its reconsideration (cert-equiv-he).</summary>
    public class CertificateequivalencyHigherEducationWebRequest : WebRequestBase, ICertificateequivalencyHigherEducationWebRequest
    {
        public static CertificateequivalencyHigherEducationWebRequest Instance { get; } = new CertificateequivalencyHigherEducationWebRequest();

        /// <summary>
        /// Plain concatenation with no separator added. For example, Url("Certificates/" + "A1")
        /// gives CertificateEquivalencyServerUrl followed by Certificates/A1, so the base must end
        /// with a slash.
        /// </summary>
        static string Url(string path) => Constants.CertificateEquivalencyServerUrl + path;

        /// <summary>
        /// Built on Flurl. Request(url) comes from WebRequestBase, PutJsonAsync sends the body as
        /// JSON with PUT, and ReceiveJson reads the reply into ApiResult. By Flurl's default, a
        /// non-success status surfaces as a FlurlHttpException.
        /// </summary>
        static Task<ApiResult> Put(string path, object body) => Request(Url(path)).PutJsonAsync(body).ReceiveJson<ApiResult>();

        public Task<ApiResult> AddGeneralInformation(GeneralInformationJsonModel model) => Post<ApiResult>(Url("GeneralInformation"), model);
        public Task<ApiResult> AddCertificateDetails(CertificateDetailsJsonModel model) => Post<ApiResult>(Url("CertificateDetails"), model);
        public Task<ApiResult> UpdateCertificateDetails(CertificateDetailsJsonModel model) => Put("CertificateDetails", model);
        public Task<ApiResult> AddTransferHours(TransferHoursJsonModel model) => Post<ApiResult>(Url("TransferHours"), model);
        public Task<ApiResult> UpdateTransferHours(TransferHoursJsonModel model) => Put("TransferHours", model);
        public Task<ApiResult> AddPreviouscertificates(PreviouscertificatesJsonModel model) => Post<ApiResult>(Url("PreviousCertificates"), model);
        public Task<ApiResult> UpdatePreviouscertificates(PreviouscertificatesJsonModel model) => Put("PreviousCertificates", model);
        public Task<ApiResult> AddAttachment(AttachmentCertificateequivalencyJsonModel model) => Post<ApiResult>(Url("Attachments"), model);
        public Task<ApiResult> PostEquivalencyReconsideration(EquivalencyReconsiderationPostJsonModel model) => Post<ApiResult>(Constants.HigherEducationUrl + "Reconsideration", model);
        /// <summary>
        /// Goes to the Verification path of the equivalency service, and the reply is read as
        /// CertificateVerificationJsonModel rather than ApiResult.
        /// </summary>
        public Task<CertificateVerificationJsonModel> PostEquivalencyAttestationVerification(EquivalencyAttestationVerificationJsonModel model) => Post<CertificateVerificationJsonModel>(Url("Verification"), model);
        public Task<ReconsiderationEquivalencyJsonModel> GetEquivalencyReconsideration(string applicationId) => Get<ReconsiderationEquivalencyJsonModel>(Constants.HigherEducationUrl + "Reconsideration/" + applicationId);
        public Task<FollowUpGeneralInformationJsonModel> GetGeneralInformation(string applicationId) => Get<FollowUpGeneralInformationJsonModel>(Url("GeneralInformation/" + applicationId));
        public Task<FollowUpCertificateDetailsJsonModel> GetCertificateDetails(string applicationId, string certificateId) => Get<FollowUpCertificateDetailsJsonModel>(Url("CertificateDetails/" + applicationId + "/" + certificateId));
        /// <summary>
        /// Three ids select one transfer-hours record; GetListTransferHours drops the last id to
        /// fetch all records for a certificate.
        /// </summary>
        public Task<FollowUpTransferHoursJsonModel> GetTransferHours(string applicationId, string certificateId, string transferhourId) => Get<FollowUpTransferHoursJsonModel>(Url("TransferHours/" + applicationId + "/" + certificateId + "/" + transferhourId));
        public Task<FollowUpPreviousCertificatesJsonModel> GetPreviouscertificates(string applicationId, string PreviousCertificateId) => Get<FollowUpPreviousCertificatesJsonModel>(Url("PreviousCertificates/" + applicationId + "/" + PreviousCertificateId));
        public Task<FollowUpTransferHoursListJsonModel> GetListTransferHours(string applicationId, string certificateId) => Get<FollowUpTransferHoursListJsonModel>(Url("TransferHours/" + applicationId + "/" + certificateId));
        public Task<FollowUpPreviousCertificatesListJsonModel> GetListPreviouscertificates(string applicationId) => Get<FollowUpPreviousCertificatesListJsonModel>(Url("PreviousCertificates/" + applicationId));
        /// <summary>
        /// Takes no id, so the URL is the same on every call.
        /// </summary>
        public Task<List<EquivalencyApplicationFollowUpUiModel>> GetFollowUp() => Get<List<EquivalencyApplicationFollowUpUiModel>>(Url("FollowUp"));
        public Task<FollowUpCertificateListJsonModel> GetListCertificate(string applicationId) => Get<FollowUpCertificateListJsonModel>(Url("Certificates/" + applicationId));
    }
}
