/*
 * Wraps the /AttestationHE endpoints: one lookup set, three dependent lookup lists, and
 * submitting, updating and reading back a request. The dependent lookups narrow step by step.
 * Study levels are keyed by institute, majors by institute and study level, and concentrates by
 * all three, so each call needs the ids chosen in the calls before it. Every method returns null
 * when the device reports no connection and sends a 401 to AccountController.Run for one retry
 * after five seconds. Other failures are logged and thrown as an Exception carrying the response
 * body, except in GetConcentrates.
 */
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Plugin.Connectivity;

namespace JaldeZo.API.Controllers
{
    public class AttestationHEController
    {
        static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<AttestationHELookups> GetAttestationHELookups()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The language is interpolated straight into the path and is read from Settings on
                // each call.
                var request = new RestRequest($"/AttestationHE/lookups/{Settings.SavedLanguage}");
                var response = await client.ExecuteGetAsync<AttestationHELookups>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => GetAttestationHELookups(), retryCount: 1,
                        timeToWait: TimeSpan.FromSeconds(5));

                // Here an error status throws instead of returning null, so the MobileCodes step
                // below runs only after a successful response.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                // Each mobile code gets an id from its English name, or from its Arabic name when
                // the English one is null or empty. For example, NameEN "" with NameAR "x" gives
                // id "x". The guard skips this step when the data or the list is null or empty.
                if (response.Data != null && response.Data.MobileCodes != null && response.Data.MobileCodes.Any())
                {
                    response.Data.MobileCodes.ForEach(x => {
                        x.id = string.IsNullOrEmpty(x.NameEN) ? x.NameAR : x.NameEN;
                        });
                }
                   
                return response.Data;
            }
            return null;

        }
        public static async Task<List<LookupsJsonModel>> GetStudyLevels(string institutesId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // institutesId goes into the path as given; the same institute id is needed again
                // by GetMajors and GetConcentrates.
                var request = new RestRequest($"/AttestationHE/lookup/studylevels/{institutesId}/{Settings.SavedLanguage}");
                var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => GetStudyLevels(institutesId), retryCount: 1,
                        timeToWait: TimeSpan.FromSeconds(5));

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }
            return null;
        }
        public static async Task<List<LookupsJsonModel>> GetMajors(string instituteId, string studyLevelId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The path carries both parent ids, institute first and study level second,
                // followed by the language.
                var request = new RestRequest($"/AttestationHE/lookup/majors/{instituteId}/{studyLevelId}/{Settings.SavedLanguage}");
                var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => GetMajors(instituteId, studyLevelId), retryCount: 1,
                        timeToWait: TimeSpan.FromSeconds(5));

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }
            return null;
        }
        public static async Task<List<LookupsJsonModel>> GetConcentrates(string instituteId, string studyLevelId,
            string majorId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest(
                    $"/AttestationHE/lookup/concentrates/{instituteId}/{studyLevelId}/{majorId}/{Settings.SavedLanguage}");
                var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => GetConcentrates(instituteId, studyLevelId, majorId),
                        retryCount: 1, timeToWait: TimeSpan.FromSeconds(5));

                // Unlike the other methods, a failed response here is logged and yields an empty
                // list, so callers see no concentrates rather than an exception. No connection
                // still gives null.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return new List<LookupsJsonModel>();
                }

                return response.Data;
            }
            return null;
        }
        public static async Task<ReceiveJsonModel> SubmitAttestation(AttestationHE_SubmitModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // AddJsonBody serializes the model as the POST body; UpdateAttestation sends the
                // same model type to /update.
                var request = new RestRequest("/AttestationHE/submit")
                    .AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => SubmitAttestation(model), retryCount: 1,
                        timeToWait: TimeSpan.FromSeconds(5));

                // This class has no separate ConnectionErrorException branch. A transport failure
                // also fails IsSuccessful, so like any non-2xx status, 500 included, it is logged
                // and thrown with the raw body as the message.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }
            return null;
        }
        public static async Task<ReceiveJsonModel> UpdateAttestation(AttestationHE_SubmitModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("/AttestationHE/update")
                    .AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => UpdateAttestation(model), retryCount: 1,
                        timeToWait: TimeSpan.FromSeconds(5));

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }
            return null;
        }
        public static async Task<AttestationHE_SubmitModel> GetAttestationDetails(string attestationId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Returns the same AttestationHE_SubmitModel type that SubmitAttestation and
                // UpdateAttestation send, looked up by attestationId in the path.
                var request = new RestRequest($"/AttestationHE/requestDetails/{attestationId}");
                var response = await client.ExecuteGetAsync<AttestationHE_SubmitModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(() => GetAttestationDetails(attestationId), retryCount: 1,
                        timeToWait: TimeSpan.FromSeconds(5));

                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }
            return null;
        }
    }
}
