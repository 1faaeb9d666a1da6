/*
 * Sends requests to the EMSAT exam service. Each method builds a path under Constants.EMSATUrl
 * with Url and sends it through WebRequestBase, so every call carries Accept-Language and, when a
 * token is found, the Authorization header. Schedules, retakes and institution permits are posted
 * as JSON, an update is sent with PUT, and certificates, retake checks, views and tickets are
 * fetched with GET. Each reply is deserialized into its model.
 */
using System.Threading.Tasks;
using Flurl.Http;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.WebRequests
{
    /// <summary>The EMSAT exam schedule, certificate and institution permits (Constants.EMSATUrl).</summary>
    public class ScheduleExamWebRequest : WebRequestBase, IScheduleExamWebRequest
    {
        public static ScheduleExamWebRequest Instance { get; } = new ScheduleExamWebRequest();

        static string Url(string path) => Constants.EMSATUrl + path;

        public Task<ApiResult> PostScheduleExam(ScheduleExamJsonModel model) => Post<ApiResult>(Url("ScheduleExam"), model);
        /// <summary>
        /// Built from Request directly because the base class offers only GET and POST, so the PUT
        /// still gets the same headers as the other calls.
        /// </summary>
        public Task<ApiResult> UpdateScheduleExam(UpdateScheduleExamJsonModel model) => Request(Url("ScheduleExam")).PutJsonAsync(model).ReceiveJson<ApiResult>();
        public Task<ApiResult> PostRetakeExam(ScheduleExamJsonModel model) => Post<ApiResult>(Url("ScheduleExam/retake"), model);
        public Task<ApiResult> PostEducationinstitutions(PermitHigherEducationinstitutionJsonModel model) => Post<ApiResult>(Url("Institutions"), model);
        public Task<ViewCertificateJsonModel> GetViewCertificate() => Get<ViewCertificateJsonModel>(Url("Certificate"));
        public Task<ViewCertificateJsonModel> GetQRViewCertificate() => Get<ViewCertificateJsonModel>(Url("Certificate/qr"));
        public Task<CheckRetakeExamBusinessRulesJsonModel> CheckRetakeExamBusinessRules(string ApplicationId) => Get<CheckRetakeExamBusinessRulesJsonModel>(Url("ScheduleExam/" + ApplicationId + "/check-retake"));
        public Task<ScheduleExamViewJsonModel> GetScheduleExamView(string ApplicationId) => Get<ScheduleExamViewJsonModel>(Url("ScheduleExam/" + ApplicationId));
        /// <summary>
        /// The cancel endpoint takes a POST with no data, so an empty object is sent as the JSON
        /// body.
        /// </summary>
        public Task<ApiResult> CancelScheduleExam(string ApplicationId) => Post<ApiResult>(Url("ScheduleExam/" + ApplicationId + "/cancel"), new object());
        public Task<PrintExamTicketJsonModel> PrintScheduleExam(string ApplicationId) => Get<PrintExamTicketJsonModel>(Url("ScheduleExam/" + ApplicationId + "/ticket"));
    }
}
