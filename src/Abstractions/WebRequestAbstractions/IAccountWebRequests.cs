/*
 * Declares password change, recovery and reset requests; each takes its own model and returns an
 * ApiResult.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IAccountWebRequests
    {
        Task<ApiResult> PutChangePassword(ChangePasswordJsonModel model);
        Task<ApiResult> PostRecoverPassword(RecoverPasswordJsonModel model);
        Task<ApiResult> PutResetPassword(Model.ResetPassword model);
    }
}
