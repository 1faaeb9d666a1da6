/*
 * Declares asynchronous reads of the service catalog: the full list, service levels, a
 * keyword-search model, and one service by string id.
 */
using System.Threading.Tasks;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IServiceCatalogWebRequest
    {
        Task<ServiceCatalogJsonModel> GetEkhadamati();
        Task<serviceLevelApiResult> GetServiceLevel();

        Task<JaldeZo.Model.SearchKeyWordJsonModel> GetMostService();

        Task<ServiceCatalogApiResult> GetServiceDatabyid(string serviceid);

    }
}
