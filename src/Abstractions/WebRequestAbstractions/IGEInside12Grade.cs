/*
 * Declares update and submit calls that share one model and return a string, and a read keyed by a
 * CRM application ID and a backend request ID.
 */
using JaldeZo.API.Model;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IGEInside12Grade
    {
        Task<string> UpdateEquivalencyGE(GeEquivalencySubmitModel model);
        Task<string> SubmitEquivalencyGE(GeEquivalencySubmitModel model);
        Task<GeEquivalencySubmitModel> GetEquivalencyGERequestDetails(string crmApplicationId,string backendRequestId);
    }
}
