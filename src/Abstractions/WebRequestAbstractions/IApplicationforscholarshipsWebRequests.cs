/*
 * Declares the scholarship application calls section by section. General, address, health, last
 * certificate, preference and employee info each have a Post and a Put that take the same JSON
 * model, and a Get that returns a separate Details model. Documents have only a Post.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IApplicationforscholarshipsWebRequests
    {
        /* Student General Info */
        Task<ApiResult> PostStudentGeneralinfo(StudentGeneralinfoJsonModel model);
        /// <summary>
        /// Put shares the Post model type, so one filled model can serve for both create and
        /// update.
        /// </summary>
        Task<ApiResult> PutStudentGeneralinfo(StudentGeneralinfoJsonModel model);
        Task<StudentGeneralDetailsJsonModel> GetStudentGeneralinfo();

        /* Student Address info */
        Task<ApiResult> PostStudentAddressinfo(StudentAddressinfoJsonModel model);
        Task<ApiResult> PutStudentAddressinfo(StudentAddressinfoJsonModel model);
        Task<StudentAddressDetailsJsonModel> GetStudentAddressinfo();


        /* Student Health info */
        Task<ApiResult> PostStudentHealthinfo(StudentHealthinfoJsonModel model);
        Task<ApiResult> PutStudentHealthinfo(StudentHealthinfoJsonModel model);
        Task<StudentHealthDetailsJsonModel> GetStudentHealthinfo();


        /* Student Previous Certificate info */
        Task<ApiResult> PostStudentLastCertificateinfo(StudentLastCertificateJsonModel model);
        Task<ApiResult> PutStudentLastCertificateinfo(StudentLastCertificateJsonModel model);
        Task<StudentLastCertificateDetailsJsonModel> GetStudentLastCertificateinfo();

        /* Student Prferences */
        Task<ApiResult> PostStudentPreference(StudentPreferenceJsonModel model);
        Task<ApiResult> PutStudentPreference(StudentPreferenceJsonModel model);
        Task<StudentPreferenceDetailsJsonModel> GetStudentPreference();


        /* Student Employee */
        Task<ApiResult> PostStudentEmployee(StudentEmployeeJsonModel model);
        Task<ApiResult> PutStudentEmployee(StudentEmployeeJsonModel model);
        Task<StudentEmployeeDetailsJsonModel> GetStudentEmployee();


        /* Student Document */
        Task<ApiResult> PostStudentDocument(StudentDocumentJsonModel model);

        /// <summary>
        /// Submit, the profile read and the business-rule check take no arguments, unlike the
        /// section writes.
        /// </summary>
        Task<ApiResult> SubmitApplication();

        Task<SchoshipGetProfileJsonModel> GetSchoshipProfile();
        /// <summary>
        /// The business-rule check returns an ApiResult like the write calls, not a details model.
        /// </summary>
        Task<ApiResult> GetCheckBusinessRules();
    }
}
