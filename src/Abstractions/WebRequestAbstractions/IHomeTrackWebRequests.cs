/*
 * Declares the home-track application calls in sections. General, address, health and employee
 * info each have a Post and a Put that take HomeTrack models. Their Get methods return the same
 * Details models as IApplicationforscholarshipsWebRequests. There is no last-certificate or
 * preference section.
 */
using System.Threading.Tasks;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IHomeTrackWebRequests
    {
        /* Student General Info */
        Task<ApiResult> PostStudentGeneralinfo(HomeTrackStudentGeneral model);
        Task<ApiResult> PutStudentGeneralinfo(HomeTrackStudentGeneral model);
        Task<StudentGeneralDetailsJsonModel> GetStudentGeneralinfo();

        /* Student Address info */
        Task<ApiResult> PostStudentAddressinfo(HomeTrackStudentAddress model);
        Task<ApiResult> PutStudentAddressinfo(HomeTrackStudentAddress model);
        Task<StudentAddressDetailsJsonModel> GetStudentAddressinfo();


        /* Student Health info */
        Task<ApiResult> PostStudentHealthinfo(HomeTrackStudentHealth model);
        Task<ApiResult> PutStudentHealthinfo(HomeTrackStudentHealth model);
        Task<StudentHealthDetailsJsonModel> GetStudentHealthinfo();

        /* Student Employee */
        Task<ApiResult> PostStudentEmployee(HomeTrackStudentEmployee model);
        Task<ApiResult> PutStudentEmployee(HomeTrackStudentEmployee model);
        Task<StudentEmployeeDetailsJsonModel> GetStudentEmployee();


        /* Student Document */
        Task<ApiResult> PostStudentDocument(HomeTrackStudentDocument model);

        /* Service Relate to Complete Follow up*/
        Task<ApiResult> PostSubmitApplication();

        /* Service Relate to Follow up*/
        Task<HomeTrackProfileJsonModel> GetHomeTrackProfile();
        /// <summary>
        /// Submit, the profile read and the business-rule check take no arguments, and the check
        /// returns an ApiResult.
        /// </summary>
        Task<ApiResult> GetCheckBusinessRules();
    }
}
