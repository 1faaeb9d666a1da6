/*
 * Serves the catalogue interface from two sources: the catalogue list is rebuilt from
 * ServiceCatalogController's services and marked successful, while levels, search keywords and one
 * card's details come from CallApi. Fetching a card's details first obtains a system token when
 * none is stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.WebRequests
{
    // The service catalogue's calls (happiness meter, catalogue, search): the card's details by card id and the levels come from CallApi.
    public class ServiceCatalogWebRequest : IServiceCatalogWebRequest
    {
        public static ServiceCatalogWebRequest Instance { get; } = new ServiceCatalogWebRequest();

        public async Task<ServiceCatalogJsonModel> GetEkhadamati()
        {
            var services = await API.Controllers.ServiceCatalogController.GetServices(false);
            // Each service maps card id to Id and product number to Value; its name and group go
            // into the English fields.
            return new ServiceCatalogJsonModel
            {
                Items = services.Select(x => new ServiceCatalogItemJsonModel { Id = x.ServiceCardId, Value = x.ProductNumber, EnglishText = x.ServiceName, ServiceGroupEnglish = x.ServiceGroupName, LocalImage = x.LocalImage }).ToList(),
                Status = "success"
            };
        }

        public Task<serviceLevelApiResult> GetServiceLevel()
        {
            return CallApi.GetAllServiceCatalogLevel();
        }

        public Task<SearchKeyWordJsonModel> GetMostService()
        {
            return CallApi.GetSearchKeywords();
        }

        public async Task<ServiceCatalogApiResult> GetServiceDatabyid(string serviceid)
        {
            // A card id that is not an integer, e.g. "abc", gives null without any call.
            if (!int.TryParse(serviceid, out int cardId))
            {
                return null;
            }
            if (Helpers.Settings.systemToken == null)
            {
                await Task.Run(() => CallApi.GetAccessToken());
            }
            var result = await Task.Run(() => CallApi.GetServiceCatalog(cardId));
            // Only subServiceDetails is copied into a new result; a null result or missing details
            // give null.
            return result?.subServiceDetails == null ? null : new ServiceCatalogApiResult { subServiceDetails = result.subServiceDetails };
        }
    }
}
