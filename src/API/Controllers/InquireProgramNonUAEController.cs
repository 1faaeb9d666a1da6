/*
 * Client-side calls for the study-abroad program inquiry: lookups, universities per country, a
 * university category for an area and start year, and submitting the inquiry. Every path starts
 * with the Constants.InquireProgramNonUAE prefix. Each method sends nothing and returns null when
 * offline. On 401 it re-runs itself through AccountController.Run, and it logs failures before
 * returning null. None of these methods catch exceptions, so errors thrown while sending or
 * parsing reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.Model.EquivalencyHE;
using JaldeZo.Model.InquireNonELLATEC;
using JaldeZo.Model.JsonModels;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;
using Constants = JaldeZo.Helpers.Constants;
using Settings = JaldeZo.Helpers.Settings;

namespace JaldeZo.API.Controllers
{
    public class InquireProgramNonUAEController
    {
        /// <summary>
        /// Shared RestClient from ApiClient.Instance, the same one the other controllers use.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        
        public static async Task<InquireAboutStudyProgramStudyAbroadLookup> GetLookups()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The saved language ends the path, so lookup texts come back localized.
                var request = new RestRequest($"{Constants.InquireProgramNonUAE}lookups/{Settings.SavedLanguage}");
                var response = await client.ExecuteGetAsync<InquireAboutStudyProgramStudyAbroadLookup>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() => GetLookups(), 1, TimeSpan.FromSeconds(5));
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }

            return null;
        }

        public static async Task<InstituteCategoryResponse> GetUniversityCategory(string universityId, string studyAreaCode, string studyStartYear)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // All three arguments become path segments unescaped. For example, ids "12", "ENG"
                // and "2024" give ".../universityId/12/studyAreaId/ENG/studyStartYear/2024" after
                // the prefix.
                var request = new RestRequest($"{Constants.InquireProgramNonUAE}university-category/universityId/{universityId}/studyAreaId/{studyAreaCode}/studyStartYear/{studyStartYear}");
                var response = await client.ExecuteGetAsync<InstituteCategoryResponse>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() => GetUniversityCategory(universityId, studyAreaCode, studyStartYear), 1, TimeSpan.FromSeconds(5));
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }

            return null;
        }

        public static async Task<ReceiveJsonModel> SubmitApplication(InquireNonELLATECSubmitModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest($"{Constants.InquireProgramNonUAE}submit").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() => SubmitApplication(model), 1, TimeSpan.FromSeconds(5));
                }

                // On a 500 the body is parsed and its ErrorMessage read, but the value is not
                // kept, and null is returned. A body that is not JSON, or has no ErrorMessage,
                // throws to the caller before that return.
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    JObject.Parse(response.Content)["ErrorMessage"].ToString();
                    return null;
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }

            return null;
        }

        public static async Task<List<InstitueDetailsLookupItem>> GetUniversities(string countryId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The language goes in the path and the country in the query string. An empty
                // countryId still sends "?countryId=" with no value.
                var request = new RestRequest($"{Constants.InquireProgramNonUAE}lookup/universities/{Settings.SavedLanguage}?countryId={countryId}");
                var response = await client.ExecuteGetAsync<List<InstitueDetailsLookupItem>>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // The retry keeps the same countryId and goes through AccountController.Run
                    // with 1 and five seconds.
                    return await AccountController.Run(() => GetUniversities(countryId), 1, TimeSpan.FromSeconds(5));
                }

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }

            return null;
        }
    }
}
