/*
 * Sends the CCC profile check, profile update, suggestion, inquiry, complaint and lookup requests
 * through the shared RestClient. None of these methods checks connectivity first; each sends its
 * request and then tests the response in the same order. A 401 repeats the call once through
 * AccountController.Run after five seconds, a transport error throws ConnectionErrorException, and
 * other non-2xx statuses are logged. After logging, CheckProfileIsComplete returns an empty model,
 * while the rest throw an Exception with the response body. AddInquiry and AddComplaint first turn
 * a 500 into an Exception carrying the server's ErrorMessage.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace JaldeZo.API.Controllers
{
    public class CCCServicesController
    {
        static readonly RestClient client = ApiClient.Instance.Client;
        public static async Task<CCCCheckProfileResponseModel> CheckProfileIsComplete(string fullName, string mobileNumber, string emiratesID)
        {
            var request = new RestRequest("/CCC/checkCompleteProfile")
               .AddJsonBody(new { fullName, mobileNumber, emiratesID });

            var response = await client.ExecutePostAsync<CCCCheckProfileResponseModel>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => CheckProfileIsComplete(fullName, mobileNumber, emiratesID), retryCount: 1,
                    timeToWait: TimeSpan.FromSeconds(5));


            // A transport failure is thrown here before any status-based branch runs, so it is
            // never logged.
            if (response.ResponseStatus == ResponseStatus.Error)
                throw new ConnectionErrorException();

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                // A failed check returns a new CCCCheckProfileResponseModel with default values,
                // not null and not an exception.
                return new CCCCheckProfileResponseModel();
            }

            return response.Data;
        }

        public static async Task<bool> UpdateCCCProfile(string customerID, string genderID, string nationalityID, string emirateID)
        {
            var request = new RestRequest("/CCC/updateProfile")
               .AddJsonBody(new { customerID, genderID, nationalityID, emirateID });

            // The reply is deserialized only so that its Message can be read.
            var response = await client.ExecutePostAsync<CCCUpdateProfileResponseModel>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => UpdateCCCProfile(customerID, genderID, nationalityID, emirateID), retryCount: 1, timeToWait: TimeSpan.FromSeconds(5));


            if (response.ResponseStatus == ResponseStatus.Error)
                throw new ConnectionErrorException();

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                // Any other unsuccessful status throws after logging, so this method never returns
                // false for an HTTP error. False comes only from a successful reply whose message
                // is not "Success".
                throw new Exception(response.Content);
            }

            // True only when Message equals "Success" exactly, since C# string equality is ordinal
            // and case-sensitive; a null Data or Message gives false.
            return response?.Data?.Message == "Success";
        }

        public static async Task<ReceiveJsonModel> PostSuggestion(CCCSugestionJsonModel model)
        {
            // Only the listed model members go into the body; a member of CCCSugestionJsonModel
            // that is not listed here is not sent.
            var request = new RestRequest("/CCC/AddSuggestion")
               .AddJsonBody(new
               {
                   model.CRMApplicationId,
                   model.MobileNumber,
                   model.FullName,
                   model.EmiratesID,
                   model.title,
                   model.beneficaryCategory,
                   model.BeneficaryCategoryOther,
                   model.applicationScope,
                   model.ApplicationScopeOther,
                   model.region,
                   model.relatedToService,
                   model.servicetId,
                   model.details,
                   model.attachments
               });

            var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => PostSuggestion(model), retryCount: 1,
                    timeToWait: TimeSpan.FromSeconds(5));

            if (response.ResponseStatus == ResponseStatus.Error)
                throw new ConnectionErrorException();

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            return response.Data;
        }

        public static async Task<ReceiveJsonModel> AddInquiry(CCCInquiryJsonModel model)
        {
            // Unlike PostSuggestion, the whole model is serialized as the body.
            var request = new RestRequest("/CCC/AddInquiry")
               .AddJsonBody(model);

            var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => AddInquiry(model), retryCount: 1,
                    timeToWait: TimeSpan.FromSeconds(5));


            if (response.ResponseStatus == ResponseStatus.Error)
                throw new ConnectionErrorException();

            // A 500 body is read as JSON and its ErrorMessage becomes the exception message. This
            // check runs before the generic failure branch so that the server's text reaches the
            // caller. A body that is not a JSON object makes JObject.Parse throw instead.
            if (response.StatusCode == HttpStatusCode.InternalServerError)
            {
                var errorMsg = JObject.Parse(response.Content)["ErrorMessage"].ToString();
                throw new Exception(errorMsg);
            }

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            return response.Data;
        }

        public static async Task<ReceiveJsonModel> AddComplaint(CCCComplainJsonModel model)
        {
            // Complaints are posted to the /CCC/AddNote route.
            var request = new RestRequest("/CCC/AddNote")
               .AddJsonBody(model);

            var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => AddComplaint(model), retryCount: 1,
                    timeToWait: TimeSpan.FromSeconds(5));

            if (response.ResponseStatus == ResponseStatus.Error)
                throw new ConnectionErrorException();

            if (response.StatusCode == HttpStatusCode.InternalServerError)
            {
                var errorMsg = JObject.Parse(response.Content)["ErrorMessage"].ToString();
                throw new Exception(errorMsg);
            }

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            return response.Data;
        }

        public static async Task<CCCLookupsJsonModel> GetCCCLookups()
        {
            // The {language} segment is filled from the saved language at call time.
            var request = new RestRequest("/CCC/lookups/{language}")
                .AddUrlSegment("language", Settings.SavedLanguage);

            var response = await client.ExecuteGetAsync<CCCLookupsJsonModel>(request);

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => GetCCCLookups(), retryCount: 1,
                    timeToWait: TimeSpan.FromSeconds(5));

            if (response.ResponseStatus == ResponseStatus.Error)
                throw new ConnectionErrorException();

            if (!response.IsSuccessful)
            {
                ApiClient.LogError(response);
                throw new Exception(response.Content);
            }

            return response.Data;
        }
    }
}
