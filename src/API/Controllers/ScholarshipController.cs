/*
 * Client for the scholarship-student endpoints: lookups, universities for a country, the document
 * types for a degree and status, business-rule checks by item id or Emirates id, submitting an
 * application and re-submitting its documents. Each method builds a request on the shared client
 * and, on HTTP 401, re-runs itself through AccountController.Run. It returns that retry's result
 * only when it is non-null; otherwise it falls through to the normal checks on the first response.
 * Timeouts become ConnectionErrorException, and other failures are logged and rethrown as a plain
 * Exception carrying the response text. The universities and documents replies also carry their
 * own Status field, which must be 200.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.Scholarship;
using JaldeZo.Model.UiModels;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JaldeZo.API.Controllers
{
    public class ScholarshipController
    {
        /// <summary>
        /// Read once from ApiClient.Instance when this class is first initialized, and shared by
        /// every method here.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<ScholarshipLookupsModel> GetScholarshipLookups()
        {
            // AddUrlSegment fills the {language} placeholder; for example, "en" gives
            // /ScholarShipStudent/lookups/en.
            var request = new RestRequest("/ScholarShipStudent/lookups/{language}")
                                         .AddUrlSegment("language", Settings.SavedLanguage);
            var response = await client.ExecuteGetAsync<ScholarshipLookupsModel>(request);
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ScholarshipLookupsModel retried = null;
                await AccountController.Run(async () => retried = await GetScholarshipLookups(), 1, TimeSpan.FromSeconds(5));
                // A null retry result is not returned. Control continues with the original 401
                // response, which is not successful, so it is logged and thrown below.
                if (retried != null) return retried;
            }
            // A timeout becomes ConnectionErrorException, letting callers handle network trouble
            // apart from server errors, which throw a plain Exception below.
            if(response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }
            return response.Data;
        }

        public static async Task<UniversitiesResponse> GetUniversities(string countryId)
        {
            // Both placeholders are filled from the arguments; for example, countryId "5" with
            // language "ar" gives /ScholarShipStudent/lookup/Universities/countryId/5/lang/ar.
            var request = new RestRequest("/ScholarShipStudent/lookup/Universities/countryId/{id}/lang/{language}")
                                         .AddUrlSegment("id", countryId)
                                         .AddUrlSegment("language", Settings.SavedLanguage);
            var response = await client.ExecuteGetAsync<UniversitiesResponse>(request);
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                UniversitiesResponse retried = null;
                await AccountController.Run(async () => retried = await GetUniversities(countryId), 1, TimeSpan.FromSeconds(5));
                if (retried != null) return retried;
            }
            if(response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            var serverResponse = response.Data;
            // A successful HTTP call can still carry an application-level failure: any Status
            // other than 200 throws with the server's Reason text.
            if(serverResponse.Status != 200)
            {
                throw new Exception(serverResponse.Reason);
            }

            return response.Data;
        }

        public static async Task<List<DocumentUIModel>> GetScholarshipDocuments(int? transferDegreeId, int? transferStatusId, string crmAppliationId)
        {
            // The language segment of this route is fixed to en. The name shown to the user is
            // chosen from the saved language later, when mapping the results.
            var request = new RestRequest("/ScholarShipStudent/lookup/DocumentTypes/{degreeId}/{statusId}/en")
                                         .AddUrlSegment("degreeId", transferDegreeId)
                                         .AddUrlSegment("statusId", transferStatusId);
            var response = await client.ExecuteGetAsync<ScholarshipAttachmentsResponse>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                List<DocumentUIModel> retried = null;
                // The retry passes all three arguments through unchanged, including the
                // application id that is stamped onto each resulting document.
                await AccountController.Run(async () => retried = await GetScholarshipDocuments(transferDegreeId, transferStatusId, crmAppliationId), 1, TimeSpan.FromSeconds(5));
                if (retried != null) return retried;
            }
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            var serverResponse = response.Data;
            if (serverResponse.Status != 200)
            {
                throw new Exception(serverResponse.Reason);
            }
            // Starts empty so that a missing or empty List leaves nothing to map and ends in the
            // null return below.
            var documents = new List<DocumentUIModel>();
            if (serverResponse.List != null)
            {
                if (serverResponse.List.Count > 0)
                {
                    // Each document type becomes a DocumentUIModel tied to the given application
                    // id. Its name is the English one only when the saved language is exactly
                    // "en", otherwise the Arabic one. Mandatory is lower-cased and compared with
                    // "y": "Y" or "y" gives Required, and any other value gives Optional.
                    documents = serverResponse.List.Select(doc => new DocumentUIModel
                    {
                        ParentId = doc.Id,
                        ApplicationId = crmAppliationId,
                        Name = Settings.SavedLanguage == "en" ? doc.EnglishName : doc.ArabicName,
						Requirement = (doc.Mandatory.ToLower() == "y") ? Enums.AttachmentRequirementEnum.Required : Enums.AttachmentRequirementEnum.Optional
                    }).ToList();
                }
            }
            // An empty or absent list returns null rather than an empty list, so callers must
            // null-check before iterating.
            return documents.Count > 0 ? documents : null;
        }

        public static async Task<BusinessRuleResponseModel> CheckBusinessRulesByItemId(int itemId)
        {
            // The item id is placed in the path; for example, 17 gives
            // /ScholarShipStudent/CheckBusinessRules/ItemId/17.
            var request = new RestRequest("/ScholarShipStudent/CheckBusinessRules/ItemId/{id}")
                                         .AddUrlSegment("id", itemId);
            var response = await client.ExecuteGetAsync<BusinessRuleResponseModel>(request);
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                BusinessRuleResponseModel retried = null;
                await AccountController.Run(async () => retried = await CheckBusinessRulesByItemId(itemId), 1, TimeSpan.FromSeconds(5));
                if (retried != null) return retried;
            }
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }
            return response.Data;
        }

        public static async Task<BusinessRuleResponseModel> CheckBusinessRulesByEmirateId(string emirateId)
        {
            // The Emirates id is placed as given into the EmaritesId route segment, spelled as it
            // appears in the route string.
            var request = new RestRequest("/ScholarShipStudent/CheckBusinessRules/EmaritesId/{id}")
                                         .AddUrlSegment("id", emirateId);
            var response = await client.ExecuteGetAsync<BusinessRuleResponseModel>(request);
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                BusinessRuleResponseModel retried = null;
                await AccountController.Run(async () => retried = await CheckBusinessRulesByEmirateId(emirateId), 1, TimeSpan.FromSeconds(5));
                if (retried != null) return retried;
            }
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }
            return response.Data;
        }

        public static async Task<ReceiveJsonModel> SubmitScholarship(ScholarshipApplication application)
        {
            // The application object is serialized as the JSON body of the POST.
            var request = new RestRequest("/ScholarShipStudent/submit")
                                         .AddJsonBody(application);
            var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ReceiveJsonModel retried = null;
                await AccountController.Run(async () => retried = await SubmitScholarship(application), 1, TimeSpan.FromSeconds(5));
                if (retried != null) return retried;
            }
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }

            if(response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                // When a failed call has no body, such as on a transport error, Content is null
                // and RestSharp's ErrorMessage becomes the exception text instead.
                throw new Exception(response.Content ?? response.ErrorMessage);
            }
            return response.Data;
        }

		public static async Task<ResubmitDocumentsResponseModel> ReSubmitDocuments(string applicationId, string backendRequestId)
        {
			var request = new RestRequest("/ScholarShipStudent/reSubmitDocuments")
						  .AddJsonBody(new { applicationId, backendRequestId });
			var response = await client.ExecutePostAsync<ResubmitDocumentsResponseModel>(request);
			if (response.StatusCode == HttpStatusCode.Unauthorized)
			{
				ResubmitDocumentsResponseModel retried = null;
				await AccountController.Run(async () => retried = await ReSubmitDocuments(applicationId, backendRequestId), 1, TimeSpan.FromSeconds(5));
				// A non-null retry result is returned; a null one falls through to the original
				// 401 response and ends in the exception below.
				if (retried != null) return retried;
			}
			if (response.ResponseStatus == ResponseStatus.TimedOut)
			{
				throw new ConnectionErrorException();
			}

			if (response.IsSuccessful == false)
			{
				ApiClient.LogError(response);
				throw new Exception(response.Content ?? response.ErrorMessage);
			}
			return response.Data;
		}
    }
}
