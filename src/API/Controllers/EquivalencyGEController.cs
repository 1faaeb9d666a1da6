/*
 * Wraps the equivalency HTTP endpoints used by the app: fetching lookups and the school list,
 * loading, submitting and updating an application, and recording a payment. Every method first
 * checks connectivity, and when offline returns a fallback without making any request: null, an
 * empty model, an empty list or false, depending on the method. Online, it sends the request
 * through the shared RestSharp client. On a 401 it passes a call back to itself into
 * AccountController.Run. Other failures are logged through ApiClient.LogError and turned into
 * exceptions.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.JsonModels;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;
using System.Collections.Generic;
using JaldeZo.Model.UiModels;
using System.Globalization;
using JaldeZo.Resources;

namespace JaldeZo.API.Controllers
{
    public class EquivalencyGEController
    {
        /// <summary>
        /// One client instance taken from ApiClient is shared by every static method here, so any
        /// configuration on it applies to all calls.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        public static async Task<GEEquicaleny12GradeLookupModel> GetLookups()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest(Constants.EquivalencyGE + "Lookups/" + Settings.SavedLanguage);
                var response = await client.ExecuteGetAsync<GEEquicaleny12GradeLookupModel>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Passes this same method into AccountController.Run with the arguments 1 and
                    // a five-second TimeSpan, and returns whatever that call yields.
                    return await AccountController.Run(GetLookups, 1, TimeSpan.FromSeconds(5));
                }
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new System.Exception(response.Content);
                }
                // Each mobile code gets an id from its English name, falling back to the Arabic
                // one when the English name is null or empty; for example NameEN "" and NameAR "x"
                // gives id "x".
                if (response.Data != null && response.Data.MobileCodes != null && response.Data.MobileCodes.Any())
                {
                    response.Data.MobileCodes.ForEach(x => x.id = string.IsNullOrEmpty(x.NameEN) ? x.NameAR : x.NameEN);
                }
                return response.Data;
            }
            return null;
        }

        /// <summary>
        /// Both identifiers are sent as request parameters on a GET. Offline this returns an empty
        /// model rather than null, so callers can read its properties without a null check.
        /// </summary>
        public static async Task<GeEquivalencySubmitModel> GetEquivalencyGEDetails(string CRMApplicationId, string BackendRequestId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestSharp.RestRequest(Constants.EquivalencyGE + "get");

                request.AddParameter("crmApplicationId", CRMApplicationId);
                request.AddParameter("backendRequestId", BackendRequestId);

                var response = await client.ExecuteGetAsync<GeEquivalencySubmitModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // The lambda captures both identifiers, so the call handed to
                    // AccountController.Run repeats the same lookup.
                    return await AccountController.Run(() =>
                    {
                        return GetEquivalencyGEDetails(CRMApplicationId, BackendRequestId);
                    }, 1, TimeSpan.FromSeconds(5));
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new System.Exception(response.Content);
                }

                return response.Data;
            }
            return new GeEquivalencySubmitModel();
        }

        public static async Task<ReceiveJsonModel> SubmitEquivalencyGE(GeEquivalencySubmitModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Missing date of birth and unified number are replaced with fixed placeholder
                // values before serialization. This mutates the caller's model, so the
                // placeholders stay on the object after the call.
                if (string.IsNullOrEmpty(model.DateOfBirth))
                {
                    model.DateOfBirth = "01-Jan-1990";
                }
                if (string.IsNullOrEmpty(model.UnifiedNumber))
                {
                    model.UnifiedNumber = "0";
                }

                var request = new RestRequest(Constants.EquivalencyGE + "submit").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() =>
                    {
                        return SubmitEquivalencyGE(model);
                    }, 1, TimeSpan.FromSeconds(5));
                }

                // A 500 is handled before the general success check, so the thrown message is the
                // ErrorMessage field parsed from the JSON body rather than the raw response
                // content.
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    var jsonObject = JObject.Parse(response.Content);
                    var errorMessage = jsonObject["ErrorMessage"];
                    throw new System.Exception(errorMessage.ToString());
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new System.Exception(response.Content);
                }
                return response.Data;
            }
            return null;
        }

        /// <summary>
        /// Behaves like SubmitEquivalencyGE but posts to the update endpoint without filling
        /// default fields. Offline it returns an empty ReceiveJsonModel instead of null.
        /// </summary>
        public static async Task<ReceiveJsonModel> UpdateEquivalencyGE(GeEquivalencySubmitModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest(Constants.EquivalencyGE + "update").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() =>
                    {
                        return UpdateEquivalencyGE(model);
                    }, 1, TimeSpan.FromSeconds(5));
                }

                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    var jsonObject = JObject.Parse(response.Content);
                    var errorMessage = jsonObject["ErrorMessage"];
                    throw new System.Exception(errorMessage.ToString());
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new System.Exception(response.Content);
                }
                return response.Data;
            }
            return new ReceiveJsonModel();
        }

        public static async Task<List<LookupsUiModel>> GetEquivalencyGESchools(string emirateId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Unlike the other methods, this builds its path directly instead of from
                // Constants.EquivalencyGE. The path embeds the saved language and the emirate id.
                var request = new RestSharp.RestRequest($"/EquivalencyGE/lookup/UAESchool/lang/{Settings.SavedLanguage}/emiratesId/{emirateId}");
                var response = await client.ExecuteGetAsync<EquivalencyGEUAESchoolResponse>(request);
                if (response == null || response.Data == null)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.ErrorMessage);
                }
                var list = new List<LookupsUiModel>();
                // A null list and an empty list both end as an empty result, and neither gets the
                // extra "Other" entry.
                if (response.Data.List == null)
                {
                    return list;
                }
                if (response.Data.List.Any())
                {
                    // Schools are sorted by Name, and then an "Other" entry is appended last, so
                    // it stays at the end regardless of sort order. For example, schools named B
                    // and A become A, B, Other. The entry's label comes from ApplicationResource
                    // in the saved language's culture.
                    list = new List<LookupsUiModel>(response.Data.List.OrderBy(x => x.Name));
                    list.Add(new LookupsUiModel
                    {
                        id = "999999",
                        Name = ApplicationResource.ResourceManager.GetString("Other", new CultureInfo(Settings.SavedLanguage))
                    });
                }
                return list;
            }
            return new List<LookupsUiModel>();
        }

        /// <summary>
        /// Unlike the other methods, this gives no special handling to a 401 or any other status
        /// and throws nothing for a failed status. Offline it returns false, and otherwise the
        /// response's IsSuccessful flag.
        /// </summary>
        public static async Task<bool> SavePaymentDetail(string crmId, string backendRequestId)
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }

            // The anonymous object's property names CRMApplicationId and BackendRequestId become
            // the JSON field names in the request body.
            var request = new RestRequest(Constants.EquivalencyGE + "SavePaymentDetail").AddJsonBody(new
            {
                CRMApplicationId = crmId,
                BackendRequestId = backendRequestId
            });

            var response = await client.ExecutePostAsync(request);

            return response.IsSuccessful;
        }
    }
}
