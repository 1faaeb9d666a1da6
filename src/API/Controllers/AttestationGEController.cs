/*
 * Calls three /AttestationGENonELLATEC endpoints: one reads lookup data in the saved language, one
 * submits a new attestation and one updates an existing application. Each runs only while the
 * device reports a connection and returns null otherwise. Responses are checked in a fixed order.
 * A 401 goes to AccountController.Run for one retry, a transport error throws
 * ConnectionErrorException, and a 500 on either write returns null. Any other non-2xx status is
 * logged and returns null, and success returns the deserialized body.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using Newtonsoft.Json.Linq;
using RestSharp;
using Plugin.Connectivity;

namespace JaldeZo.API.Controllers
{
    class AttestationGEController
    {
        static readonly RestClient client = ApiClient.Instance.Client;
        static string savedLanguage = Settings.SavedLanguage;

        public static async Task<AttestationLookupModel> GetAttestationLookups()
        {
			if (CrossConnectivity.Current.IsConnected)
			{
				// AddUrlSegment fills the {language} placeholder from the setting read at call
				// time.
				IRestRequest request = new RestRequest("/AttestationGENonELLATEC/lookups/{language}")
					.AddUrlSegment("language", Settings.SavedLanguage);
				var response = await client.ExecuteGetAsync<AttestationLookupModel>(request);

				if (response.StatusCode == HttpStatusCode.Unauthorized)
					return await AccountController.Run(() => GetAttestationLookups(), retryCount: 1,
						timeToWait: TimeSpan.FromSeconds(5));

				// ResponseStatus.Error marks a transport failure with no usable HTTP response. It
				// is thrown rather than returned as null, so callers must catch
				// ConnectionErrorException.
				if (response.ResponseStatus == ResponseStatus.Error)
					throw new ConnectionErrorException();

				if (!response.IsSuccessful)
				{
					ApiClient.LogError(response);
					return null;
				}

				return response.Data;
			}
			return null;
        }

		public static async Task<ReceiveJsonModel> SubmitAttestation(AttestationJsonModel model)
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				IRestRequest request = new RestRequest("/AttestationGENonELLATEC/submit")
					.AddJsonBody(model);

				var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

				if (response.StatusCode == HttpStatusCode.Unauthorized)
					return await AccountController.Run(() => SubmitAttestation(model), retryCount: 1,
						timeToWait: TimeSpan.FromSeconds(5));

				if (response.ResponseStatus == ResponseStatus.Error)
					throw new ConnectionErrorException();

				// A 500 returns null without calling LogError. The body is parsed as a JSON object
				// first, so a body that is not one makes JObject.Parse throw to the caller.
				if(response.StatusCode == HttpStatusCode.InternalServerError)
				{
					var ss = JObject.Parse(response.Content)["ErrorMessage"].ToString();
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

		public static async Task<ReceiveJsonModel> UpdateApplication(AttestationJsonModel model)
		{
			if (CrossConnectivity.Current.IsConnected)
			{

				// Unlike SubmitAttestation, the POST method is set on the request itself and the
				// call goes through ExecuteAsync.
				IRestRequest request = new RestRequest("/AttestationGENonELLATEC/update", Method.POST)
					.AddJsonBody(model);

				request.AddHeader("Content-Type", "application/json");
				request.AddParameter("application/json", model.Serialize(), ParameterType.RequestBody);
				
				var response = await client.ExecuteAsync<ReceiveJsonModel>(request);

				if (response.StatusCode == HttpStatusCode.Unauthorized)
					return await AccountController.Run(() => UpdateApplication(model), retryCount: 1,
						timeToWait: TimeSpan.FromSeconds(5));


				if (response.ResponseStatus == ResponseStatus.Error)
					throw new ConnectionErrorException();

				if (response.StatusCode == HttpStatusCode.InternalServerError)
				{
					var ss = JObject.Parse(response.Content)["ErrorMessage"].ToString();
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
    }
}
