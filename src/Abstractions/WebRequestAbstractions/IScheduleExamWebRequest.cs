/*
 * Declares the asynchronous calls for exams: posting, updating, retaking and cancelling a
 * scheduled exam, checking retake rules, and reading the schedule, ticket and certificates. Write
 * calls return ApiResult and reads return view models. Calls on an existing exam are keyed by an
 * ApplicationId string.
 */
using System;
using System.Threading.Tasks;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Abstractions.WebRequestAbstractions { 
    public interface IScheduleExamWebRequest {

        Task<ApiResult> PostScheduleExam(ScheduleExamJsonModel model);
        Task<ApiResult> UpdateScheduleExam(UpdateScheduleExamJsonModel model);
        Task<ApiResult> PostRetakeExam(ScheduleExamJsonModel model);
        Task<ApiResult> PostEducationinstitutions(PermitHigherEducationinstitutionJsonModel model);
        Task<ViewCertificateJsonModel> GetViewCertificate();
        Task<ViewCertificateJsonModel> GetQRViewCertificate();

        Task<CheckRetakeExamBusinessRulesJsonModel> CheckRetakeExamBusinessRules(string ApplicationId);
        Task <ScheduleExamViewJsonModel> GetScheduleExamView(string ApplicationId);
        Task<ApiResult> CancelScheduleExam(string ApplicationId);
        Task<PrintExamTicketJsonModel> PrintScheduleExam(string ApplicationId);

    }
}
