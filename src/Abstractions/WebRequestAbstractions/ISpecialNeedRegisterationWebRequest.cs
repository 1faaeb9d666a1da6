/*
 * Declares asynchronous create (Post), update (Put) and read calls for a special need
 * registration; the read takes a request id string.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions { 
    public interface ISpecialNeedRegisterationWebRequest {
        Task<ApiResult> PostSpecialNeedRegisteration(SpecialNeedRegisterationJsonModel model);
        Task<ApiResult> PutSpecialNeedRegisteration(SpecialNeedRegisterationJsonModel model);
        Task<SpecialNeedRegisterationViewJsonModel> GetSpecialNeedRegisteration(string Requestid);
    }
}
