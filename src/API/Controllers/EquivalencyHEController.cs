/*
 * Wraps the server calls for higher-education equivalency requests, certificate verification and
 * the InquireProgramUAE lookups and submission, all through one shared RestClient. Every method
 * checks device connectivity first and returns null, or false for SavePaymentDetail, when offline.
 * Most equivalency calls react to a 401 by handing AccountController.Run a lambda that calls the
 * same method again, with 1 and a five-second TimeSpan. The first six also throw
 * ConnectionErrorException on a transport error. The InquireProgramUAE calls return null on a 401
 * without retrying. Other failures are logged through ApiClient.LogError and give null, so callers
 * cannot tell offline from failed by the result alone.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.EquivalencyHE;
using JaldeZo.Model.JsonModels;
using Plugin.Connectivity;
using RestSharp;
using System.Collections.Generic;
using JaldeZo.Model.ToWhomItMayConcernCertificate;
using JaldeZo.Model.UiModels;
using Prism.Ioc;
using JaldeZo.Resources;

namespace JaldeZo.API.Controllers
{
    public class EquivalencyHEController
    {
        /// <summary>
        /// Read once when the class is initialised, so every method sends its relative path through
        /// the same client instance and its configuration.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        public static async Task<EquivalencyHELookups> GetLookups()
        {
            // Offline short-circuits before any request is built. Null here looks the same to the
            // caller as a failed or logged response.
            if (CrossConnectivity.Current.IsConnected)
            {
                // The language comes from Settings.SavedLanguage at call time, so changing the
                // language setting changes which lookups are fetched next time.
                var request = new RestRequest(Constants.EquivalencyHE + "Lookups/" + Settings.SavedLanguage);
                var response = await client.ExecuteGetAsync<EquivalencyHELookups>(request);

                // The 401 check runs before the transport check, so an expired session goes to
                // AccountController.Run and is not reported as a connection error.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // GetLookups takes no arguments, so the method group is passed directly
                    // instead of a lambda.
                    return await AccountController.Run(GetLookups, 1, TimeSpan.FromSeconds(5));
                }
                // A transport-level failure is thrown, not logged. Callers must catch
                // ConnectionErrorException separately from handling a null result.
                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
                }
                // Any other non-success status is logged and turned into null. The response body
                // is not returned.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }
            return null;
        }

        public static async Task<InstituteCategoryResponse> GetInstituteCategory(int instituteId, int studyAreaCode, int studyStartYear)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // All three ints go into path segments. For example, instituteId 12 and
                // studyAreaCode 3 give
                // ".../institute-category/institute/12/studyAreaCode/3/studyStartDate/" followed
                // by studyStartYear as a plain number.
                var request = new RestRequest(Constants.EquivalencyHE + $"institute-category/institute/{instituteId}/studyAreaCode/{studyAreaCode}/studyStartDate/{studyStartYear}");
                var response = await client.ExecuteGetAsync<InstituteCategoryResponse>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // The lambda captures the three arguments, so any call made through
                    // AccountController.Run repeats the request with the same values.
                    return await AccountController.Run(() =>
                    {
                        return GetInstituteCategory(instituteId, studyAreaCode, studyStartYear);
                    }, 1, TimeSpan.FromSeconds(5));
                }
                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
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
        public static async Task<EquivalencyHEInstituteLookup> GetEquivalencyHEInstitutes(string countryCode)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The language segment is the fixed literal "en" and not Settings.SavedLanguage.
                // countryCode is concatenated into the path exactly as given.
                var request = new RestRequest(Constants.EquivalencyHE + "lookup/instituedetails/lang/en/country/" + countryCode);
                var response = await client.ExecuteGetAsync<EquivalencyHEInstituteLookup>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Same unauthorized handling as the other equivalency calls, capturing
                    // countryCode for the repeated call.
                    return await AccountController.Run(
                        () =>
                    {
                        return GetEquivalencyHEInstitutes(countryCode);
                    }, 1, TimeSpan.FromSeconds(5));
                }
                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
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

        public static async Task<GeEquivalencySubmitModel> GetEquivalencyHEDetails(string CRMApplicationId, string BackendRequestId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The ids are not part of the path. They are attached as parameters below.
                var request = new RestRequest(Constants.EquivalencyHE + "get");

                // For a GET request, RestSharp sends these default parameters as query-string
                // values named crmApplicationId and backendRequestId.
                request.AddParameter("crmApplicationId", CRMApplicationId);
                request.AddParameter("backendRequestId", BackendRequestId);

                var response = await client.ExecuteGetAsync<GeEquivalencySubmitModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() =>
                    {
                        // Both ids are captured, so a repeated call through AccountController.Run
                        // fetches the same application.
                        return GetEquivalencyHEDetails(CRMApplicationId, BackendRequestId);
                    }, 1, TimeSpan.FromSeconds(5));
                }
                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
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

        public static async Task<ReceiveJsonModel> SubmitEquivalencyHE(EquivalencyHESubmitJsonModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The model is serialized as the JSON body of a POST. The response is deserialized
                // into ReceiveJsonModel.
                var request = new RestRequest(Constants.EquivalencyHE + "submit").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() =>
                    {
                        // The same model instance is captured and serialized again if
                        // AccountController.Run calls this method.
                        return SubmitEquivalencyHE(model);
                    }, 1, TimeSpan.FromSeconds(5));
                }
                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
                }
                // A 500 is logged and returns null, the same outcome the following IsSuccessful
                // branch gives any other error status.
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    ApiClient.LogError(response);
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

        public static async Task<ReceiveJsonModel> UpdateEquivalencyHE(EquivalencyHESubmitJsonModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Same request and response handling as SubmitEquivalencyHE, but posted to the
                // "update" endpoint with the same model type.
                var request = new RestRequest(Constants.EquivalencyHE + "update").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return await AccountController.Run(() =>
                    {
                        return UpdateEquivalencyHE(model);
                    }, 1, TimeSpan.FromSeconds(5));
                }
                if (response.ResponseStatus == ResponseStatus.Error)
                {
                    throw new ConnectionErrorException();
                }
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    ApiClient.LogError(response);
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

        /// <summary>
        /// Uses a simpler contract than the other calls. The result is only whether the POST
        /// succeeded, with no retry on 401 and no exception on a transport error.
        /// </summary>
        public static async Task<bool> SavePaymentDetail(string crmId, string backendRequestId)
        {

            // Offline returns false, the same value as a failed request.
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }

            // An anonymous object is serialized, so the JSON property names are CRMApplicationId
            // and BackendRequestId exactly as written here.
            var request = new RestRequest(Constants.EquivalencyHE + "SavePaymentDetail").AddJsonBody(new
            {
                CRMApplicationId = crmId,
                BackendRequestId = backendRequestId
            });

            // The non-generic overload deserializes nothing. Only the success flag of the response
            // is used.
            var response = await client.ExecutePostAsync(request);

            return response.IsSuccessful;
        }

        public static async Task<ReceiveJsonModel> SubmitEquivalencyAndAttestationData(EquivalencyAndAttestationSubmitJsonModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // A null or whitespace Notes value is replaced on the caller's own model, so "" is
                // sent. For example, Notes "   " becomes "".
                if (string.IsNullOrWhiteSpace(model.Notes))
                {
                    model.Notes = "";
                }

                // This path starts at the InquireProgramUAE route and is not prefixed with
                // Constants.EquivalencyHE like the equivalency calls.
                var request = new RestRequest("/InquireProgramUAE/submit").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);

                // A 401 here returns null right away, without a call to AccountController.Run.
                // There is no ResponseStatus.Error check either, so a transport failure falls
                // through to the IsSuccessful branch and is logged.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return null;
                }
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    ApiClient.LogError(response);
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

        public static async Task<EquivalencyAndAttestationLookupModel> GetEquivalencyAndAttestationLookups()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The {language} placeholder is filled by AddUrlSegment from
                // Settings.SavedLanguage, for example "/InquireProgramUAE/lookups/en".
                var request = new RestRequest("/InquireProgramUAE/lookups/{language}").AddUrlSegment("language", Settings.SavedLanguage);
                var response = await client.ExecuteGetAsync<EquivalencyAndAttestationLookupModel>(request);
                // Unauthorized gives null with no retry, as in the other InquireProgramUAE calls.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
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

        public static async Task<List<LookupModel>> GetStudyLevels(string instituteId)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The query string is built inside the resource text, while the language is filled
                // as a segment. For example, instituteId "7" with language "en" gives
                // "/InquireProgramUAE/lookup/studyLevels/en?instituteid=7".
                var request = new RestRequest("/InquireProgramUAE/lookup/studyLevels/{language}?instituteid=" + instituteId).AddUrlSegment("language", Settings.SavedLanguage);
                // The request is executed once here and its result is discarded. The typed call
                // below sends it again, so the server receives two GETs and only the second
                // response is used.
                await client.ExecuteGetAsync(request);
                var response = await client.ExecuteGetAsync<List<LookupModel>>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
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

        public static async Task<List<LookupModel>> GetMajors(string instituteId, string studylevelid)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Takes the study level id along with the institute id, so the caller needs a
                // value from GetStudyLevels. The ids are concatenated into the query as given.
                var request = new RestRequest("/InquireProgramUAE/lookup/majors/{language}?instituteid=" + instituteId + "&studylevelid=" + studylevelid).AddUrlSegment("language", Settings.SavedLanguage);
                // As in GetStudyLevels, this untyped execution is discarded and the request is
                // sent again on the next line.
                await client.ExecuteGetAsync(request);
                var response = await client.ExecuteGetAsync<List<LookupModel>>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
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

        public static async Task<List<LookupModel>> GetConcentrates(string instituteId, string studylevelid, string majorid)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Narrows by institute, study level and major ids, so the caller needs values from
                // the two earlier lookups. Unlike those lookups, this one sends a single request.
                var request = new RestRequest("/InquireProgramUAE/lookup/concentrates/{language}?instituteid=" + instituteId + "&studylevelid=" + studylevelid + "&majorid=" + majorid).AddUrlSegment("language", Settings.SavedLanguage);
                var response = await client.ExecuteGetAsync<List<LookupModel>>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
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


        public static async Task<VerifyIssueCertificateResponse> VerifyIssueCertificate(string documentNo, string verificationNo)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Three placeholders are filled from the language setting and the two arguments.
                // The literal segment names in the template must match the placeholder names
                // passed to AddUrlSegment.
                var request = new RestSharp.RestRequest(Constants.EquivalencyHEVerifyIssueCertificate + "/lang/{language}/documentNo/{docNo}/verficationNo/{verifNo}")
                    .AddUrlSegment("language", Settings.SavedLanguage)
                    .AddUrlSegment("docNo", documentNo)
                    .AddUrlSegment("verifNo", verificationNo);
                var response = await client.ExecuteGetAsync<VerifyIssueCertificateResponse>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {

                    // Unauthorized uses the AccountController.Run path with both arguments
                    // captured.
                    return await AccountController.Run(() =>
                    {
                        return VerifyIssueCertificate(documentNo, verificationNo);
                    }, 1, TimeSpan.FromSeconds(5));
                }
                // On any failure, including a transport error since ResponseStatus is not checked,
                // an empty response object is returned instead of null. Null comes back only when
                // offline.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return new VerifyIssueCertificateResponse();
                }
                return response.Data;
            }
            return null;
        }

    }
}
