/*
 * Wraps the server's EmSAT endpoints for the app: certificate printing for non-current grade 12
 * students, cascading exam-booking lookups, new and retake exam submission, the booked-exam list,
 * application creation and payment status. Every method is static, shares one RestClient, checks
 * device connectivity before sending anything, and on HTTP 401 hands AccountController.Run a
 * delegate that repeats the same call with the same arguments. Lookup methods turn server rows
 * into LookupsUiModel items named in Arabic or English from Settings.SavedLanguage. Failure is
 * reported per method as null, an empty list, a default object, a (success, message) tuple or an
 * exception, so callers must match each method's own contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model.APImodels;
using JaldeZo.Helpers;
using JaldeZo.Model.Emsat;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.UiModels;
using JaldeZo.Resources;
using Newtonsoft.Json.Linq;
using Prism.Services;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JaldeZo.API.Controllers
{
    /// <summary>
    /// Stateless static facade; the client field is its only shared member, so methods can be
    /// called in any order and from any page.
    /// </summary>
    public class EmSATController
    {
        /// <summary>
        /// Taken once from ApiClient.Instance when the class is first used, so every request here
        /// goes through that same client and uses relative paths like "/EMSAT/...".
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;

        /// <summary>
        /// Returns null when offline or when the server answers with a non-success status. Throws
        /// ConnectionErrorException on a transport-level failure. The language is filled into the
        /// {language} URL segment through AddUrlSegment rather than string interpolation.
        /// </summary>
        public static async Task<IssueEmsatCertificateNonCurrentGrade12LookUpsModel_v2>
            GetIssueEmsatCertificateNonCurrentGrade12Lookups()
        {
            // The connectivity check runs before the request is built, so an offline device never
            // touches the client and gets null.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("/EMSATPesPrinting/lookups/{language}")
                    .AddUrlSegment("language", Settings.SavedLanguage);
                var response =
                    await client.ExecuteGetAsync<IssueEmsatCertificateNonCurrentGrade12LookUpsModel_v2>(request);
                // The retry passes the method group itself, so the repeated call runs this whole
                // method again, including the connectivity check.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(GetIssueEmsatCertificateNonCurrentGrade12Lookups);

                // RestSharp sets ResponseStatus.Error when no HTTP answer arrived, such as a
                // network failure, which is different from an error status code. This check comes
                // after the 401 check and before IsSuccessful.
                if (response.ResponseStatus == ResponseStatus.Error) throw new ConnectionErrorException();

                // Any other non-2xx answer is logged through ApiClient.LogError and turned into
                // null, so callers cannot tell it apart from the offline case.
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
        /// Posts the certificate model as a JSON body and returns the server's ReceiveJsonModel, or
        /// null when offline, on a 500 or on any other failed status.
        /// </summary>
        public static async Task<ReceiveJsonModel> SubmitEmsatCertificateNonCurrentGrade12JsonModel(
            EmsatCertificateNonCurrentGrade12JsonModel model)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // AddJsonBody serializes the model with the client's serializer. The retry lambda
                // below captures the same model instance, so the repeated call sends the same
                // data.
                var request = new RestRequest("/EMSATPesPrinting/submit").AddJsonBody(model);
                var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(async () =>
                        await SubmitEmsatCertificateNonCurrentGrade12JsonModel(model));

                if (response.ResponseStatus == ResponseStatus.Error) throw new ConnectionErrorException();

                // A 500 answer returns null before the generic failure branch, so it is not
                // logged. Its body is parsed as a JSON object first, so a body that is not JSON
                // makes JObject.Parse throw here instead.
                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    var errorMessage = JObject.Parse(response.Content)["ErrorMessage"].ToString();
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
        /// Same contract as the submit method, but sent as an HTTP PUT to the update path. Null
        /// means offline, a 500 or another failed status, and a transport error throws
        /// ConnectionErrorException.
        /// </summary>
        public static async Task<ReceiveJsonModel> UpdateEmsatCertificateNonCurrentGrade12JsonModel(
            EmsatCertificateNonCurrentGrade12JsonModel model)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("/EMSATPesPrinting/update", Method.PUT).AddJsonBody(model);
                request.AddHeader("Content-Type", "application/json")
                    .AddParameter("application/json", model.Serialize(), ParameterType.RequestBody);
                var response = await client.ExecuteAsync<ReceiveJsonModel>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(async () =>
                        await UpdateEmsatCertificateNonCurrentGrade12JsonModel(model));

                if (response.ResponseStatus == ResponseStatus.Error) throw new ConnectionErrorException();

                if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    var errorMessage = JObject.Parse(response.Content)["ErrorMessage"].ToString();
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
        /// First step of the new-exam booking cascade. The subject ids it returns feed
        /// GetExamDatesLookup, GetCentersLookup and GetShiftsLookup.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetExamSubjectsLookup(string emirateId, string email)
        {
            // Offline gives an empty list, never null. Like every list lookup here, it does not
            // throw on HTTP errors: a failed response has no Data and also ends as an empty list.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            // An empty or null email becomes "0", so the email path segment is never blank. For
            // example, a null email gives ".../lang/en/email/0".
            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/lookup/GetSubjectsLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}");
            var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);
            // The ?? turns a null result from the retried call into an empty list, keeping the
            // never-null promise after re-authentication.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () => await GetExamSubjectsLookup(emirateId, email)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            // Covers both a failed or undeserializable response (Data null) and a server that
            // returned no rows.
            if (response.Data == null || !response.Data.Any())
                return data;
            // Only the exact value "ar" picks Arabic names. Any other saved language, such as "en"
            // or an empty string, falls back to NameEN.
            var lang = Settings.SavedLanguage == "ar";
            // Ids are turned into strings so they can be put straight into later lookup URLs. Row
            // order from the server is kept.
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Needs a subject id from GetExamSubjectsLookup. It returns the test dates offered for
        /// that subject, and their ids are later passed as dateId.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetExamDatesLookup(string emirateId, string email,
            string subjectId)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            // Reassigning email here also changes what the 401 retry below captures. The retry
            // therefore sends "0" again, which the check maps to itself.
            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/lookup/GetDatesLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}/subjectId/{subjectId}");
            var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () => await GetExamDatesLookup(emirateId, email, subjectId)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Zone ids do not depend on subject or date. This endpoint deserializes into
        /// EmsatExamLookupResponse rows, but they are mapped through the same id, NameAR and NameEN
        /// fields.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetExamZonesLookup(string emirateId, string email)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/lookup/GetZonesLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}");
            var response = await client.ExecuteGetAsync<List<EmsatExamLookupResponse>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () => await GetExamZonesLookup(emirateId, email)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Needs subject, zone and date ids from the earlier lookups. Note that the URL places
        /// dateId before zoneId even though the parameters are given zoneId first, so callers must
        /// pass them in the parameter order.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetCentersLookup(string emirateId, string email,
            string subjectId, string zoneId, string dateId)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            email = string.IsNullOrEmpty(email) ? "0" : email;
            // The ids are put into the path as they are. A null id becomes an empty segment and
            // changes the route the server sees.
            var request = new RestRequest(
                $"/EMSAT/lookup/GetCentersLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}/subjectId/{subjectId}/dateId/{dateId}/zoneId/{zoneId}");
            var response = await client.ExecuteGetAsync<List<EmsatExamLookupResponse>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () =>
                    await GetCentersLookup(emirateId, email, subjectId, zoneId, dateId)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Last step of the cascade: shifts for a chosen subject, date and center. The ceneterId
        /// argument fills the centerId path segment.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetShiftsLookup(string emirateId, string email,
            string subjectId, string dateId, string ceneterId)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/lookup/GetShiftsLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}/subjectId/{subjectId}/dateId/{dateId}/centerId/{ceneterId}");
            var response = await client.ExecuteGetAsync<List<EmsatExamLookupResponse>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () =>
                    await GetShiftsLookup(emirateId, email, subjectId, dateId, ceneterId)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Starts the retake cascade. It is the counterpart of GetExamSubjectsLookup, but calls the
        /// ForRetake endpoint, which is meant for subjects already taken.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetRetakeSubjectLookups(string emirateId, string email)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/lookup/GetSubjectsForRetakeLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}");
            var response = await client.ExecuteGetAsync<List<EmsatExamLookupResponse>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () => await GetRetakeSubjectLookups(emirateId, email)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Retake dates for a subject id from GetRetakeSubjectLookups. It otherwise follows the
        /// same empty-list and language rules as the other lookups.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetRetakeDatesLookups(string emirateId, string email,
            string subjectId)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/lookup/GetDatesForRetakeLookup/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}/subjectId/{subjectId}");
            var response = await client.ExecuteGetAsync<List<EmsatExamLookupResponse>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () => await GetRetakeDatesLookups(emirateId, email, subjectId)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Unlike the lookups, a response that does not deserialize is treated as fatal: it is
        /// logged and thrown. Offline, it returns a freshly built response object instead of null.
        /// </summary>
        public static async Task<EMSATCheckBusinessRuleResponse> CheckEMSATBusinessRules(string emirateId,
            string email)
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                email = string.IsNullOrEmpty(email) ? "0" : email;
                var request = new RestRequest(
                    $"/EMSAT/CheckEMSATBusinessRules/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}");
                var response = await client.ExecuteGetAsync<EMSATCheckBusinessRuleResponse>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                    return await AccountController.Run(async () => await CheckEMSATBusinessRules(emirateId, email));

                // Data is null for transport failures and for error bodies that do not fit the
                // model. The raw response content becomes the exception message, and it may be
                // null or empty.
                if (response.Data == null)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }

            // Callers get a default-constructed object here, so its fields keep their defaults
            // rather than any rule result.
            return new EMSATCheckBusinessRuleResponse();
        }

        /// <summary>
        /// Posts a booked exam and reports the outcome as a tuple. Success comes from the Status
        /// field in the response body, not from the HTTP code.
        /// </summary>
        public static async Task<(bool success, string msg, EmsatExamResponse response)> EmsatSubmitNewExam(
            EmsatExamSubmitModel model)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return (false, ApplicationResource.NoInternetConnection, null);

            var request = new RestRequest("/EMSAT/SubmitEMSATExam/").AddJsonBody(model);
            var response = await client.ExecutePostAsync<EmsatExamResponse>(request);
            // The delegate returns this method's task directly, so the retried call's whole tuple,
            // including its own offline or failure message, is passed up unchanged.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => EmsatSubmitNewExam(model));

            // With no parsed body, the caller gets the generic SomethingWrong text and a null
            // response object.
            if (response.Data == null)
                return (false, ApplicationResource.SomethingWrong, null);

            // For example, a body with Status 409 and a message gives (false, that message, body).
            // The body is returned even on failure, so callers can inspect it.
            return (response.Data.Status == 200, response.Data.Message, response.Data);
        }

        /// <summary>
        /// Same flow and tuple contract as EmsatSubmitNewExam, but it posts to the retake endpoint.
        /// The model is expected to carry the ids from the retake lookups.
        /// </summary>
        public static async Task<(bool success, string msg, EmsatExamResponse response)> EmsatSubmitRetakeExam(
            EmsatExamSubmitModel model)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return (false, ApplicationResource.NoInternetConnection, null);

            var request = new RestRequest("/EMSAT/SubmitEMSATRetakeExam/").AddJsonBody(model);
            var response = await client.ExecutePostAsync<EmsatExamResponse>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => EmsatSubmitRetakeExam(model));

            if (response.Data == null)
                return (false, ApplicationResource.SomethingWrong, null);

            return (response.Data.Status == 200, response.Data.Message, response.Data);
        }

        /// <summary>
        /// Returns a message and a list. An empty message together with a list means success.
        /// Offline gives an empty list, but a missing body or a server message gives a null list,
        /// so callers must check for null.
        /// </summary>
        public static async Task<(string message, List<EmsatExamDetailsUIModel> exmaList)> GetEmastExamsList(
            string emirateId, string email)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return (ApplicationResource.NoInternetConnection, new List<EmsatExamDetailsUIModel>());

            email = string.IsNullOrEmpty(email) ? "0" : email;
            var request = new RestRequest(
                $"/EMSAT/GetEMSATExamsList/emiratesId/{emirateId}/lang/{Settings.SavedLanguage}/email/{email}");
            var response = await client.ExecuteGetAsync<EmsatExamDetailsResponse>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () => await GetEmastExamsList(emirateId, email));

            // Every path that reads Data comes after this check, so the mapping below never sees a
            // null body.
            if (response.Data == null)
                return (ApplicationResource.SomethingWrong, null);

            // Any non-empty Message from the server is treated as an error or notice, and any exam
            // rows that come with it are dropped.
            if (!string.IsNullOrEmpty(response.Data.Message))
                return (response.Data.Message, null);

            var list = new List<EmsatExamDetailsUIModel>();
            // No rows is still success: the message is empty and the list is empty but not null.
            if (response.Data.ExamsDetailsList == null || !response.Data.ExamsDetailsList.Any())
                return (string.Empty, list);

            // Each localized pair (shift, status, subject, center, date) is picked by the same
            // "ar" test. Ids and flags are copied as they are.
            var isArabic = Settings.SavedLanguage == "ar";
            response.Data.ExamsDetailsList.ForEach(x =>
            {
                list.Add(new EmsatExamDetailsUIModel
                {
                    ScheduleId = x.ScheduleId,
                    ShiftId = x.ShiftId,
                    CreationDate = x.CreationDate,
                    IsCanceled = x.IsCanceled,
                    IsRetake = x.IsRetake,
                    ShiftName = isArabic ? x.ShiftNameArabic : x.ShiftNameEnglish,
                    StatusArabic = isArabic ? x.StatusArabicName : x.StatusEnglishName,
                    StatusId = x.StatusId,
                    SubjectId = x.SubjectId,
                    SubjectName = isArabic ? x.SubjectNameArabic : x.SubjectNameEnglish,
                    TestCenterId = x.TestCenterId,
                    TestCenterName = isArabic ? x.TestCenterNameArabic : x.TestCenterNameEnglish,
                    TestDateId = x.TestDateId,
                    TestDateName = isArabic ? x.TestDateNameArabic : x.TestDateNameEnglish,
                    ZoneId = x.ZoneId
                });
            });
            return (string.Empty, list);
        }

        /// <summary>
        /// A lookup without personal data: only the language goes into the URL, and the method
        /// group is passed to the 401 retry.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetCategoryLookup()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            var request = new RestRequest($"/EMSAT/lookup/GetCategoryLookup/{Settings.SavedLanguage}");
            var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(GetCategoryLookup) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// The categoryId argument fills the "grad" path segment, and genderId is written as a
        /// number. No email placeholder applies here, so a null emirateId leaves an empty segment.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetAgencyInstitutesLookup(string emirateId, string categoryId,
            int genderId)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            var request = new RestRequest(
                $"/EMSAT/lookup/GetAgencyInstitutesLookup/emirateId/{emirateId}/lang/{Settings.SavedLanguage}/grad/{categoryId}/genderId/{genderId}");
            var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(async () =>
                    await GetAgencyInstitutesLookup(emirateId, categoryId, genderId)) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Keyed only by language. It follows the same offline, null-data and Arabic/English rules
        /// as GetCategoryLookup.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetCurriculumsLookup()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            var request = new RestRequest($"/EMSAT/lookup/GetCurriculums/{Settings.SavedLanguage}");
            var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(GetCurriculumsLookup) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }

        /// <summary>
        /// Also keyed only by language. The empty list covers offline, failed and empty answers
        /// alike.
        /// </summary>
        public static async Task<List<LookupsUiModel>> GetTracksLookup()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new List<LookupsUiModel>();

            var request = new RestRequest($"/EMSAT/lookup/GetTrackLookup/{Settings.SavedLanguage}");
            var response = await client.ExecuteGetAsync<List<LookupsJsonModel>>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(GetTracksLookup) ?? new List<LookupsUiModel>();

            var data = new List<LookupsUiModel>();
            if (response.Data == null || !response.Data.Any())
                return data;
            var lang = Settings.SavedLanguage == "ar";
            response.Data.ForEach(x => { data.Add(new LookupsUiModel {id = x.id.ToString(), Name = lang ? x.NameAR : x.NameEN}); });
            return data;
        }
        
        /// <summary>
        /// Offline returns false with an empty message, unlike the other submit methods, which
        /// return the NoInternetConnection text. Success again comes from the Status field in the
        /// body being 200.
        /// </summary>
        public static async Task<(bool isSuccess, string Message)> CreateEmsatApplication(CreateEmsatApplicationModel model)
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return (false, string.Empty);

            var request = new RestRequest("/EMSAT/CreateEmsatApplication", Method.POST).AddJsonBody(model);
            var response = await client.ExecutePostAsync<CreateEmsatApplicationResponse>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return await AccountController.Run(() => CreateEmsatApplication(model));

            if (response.Data == null)
                return (false, ApplicationResource.SomethingWrong);

            return (response.Data.Status == 200, response.Data.Message);
        }

        /// <summary>
        /// Sends the payment transaction id and the CRM application id in the URL of a GET request,
        /// and wraps the outcome in a new EmsatUpdatePaymentResponse.
        /// </summary>
        public static async Task<EmsatUpdatePaymentResponse> EmsatUpdatePaymentStatus(string transationId,
            string crmId)
        {
            // Offline is reported inside the result object, not as null, so callers can always
            // read IsSuccess and Message.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return new EmsatUpdatePaymentResponse
                {
                    IsSuccess = false,
                    Message = ApplicationResource.NoInternetConnection
                };


            var request = new RestRequest(
                $"/EMSAT/UpdatePaymentStatus/transation/{transationId}/CRMApplicationId/{crmId}");
            var response = await client.ExecuteGetAsync<EmsatUpdatePaymentResponse>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                await AccountController.Run(() => EmsatUpdatePaymentStatus(transationId, crmId));

            // A missing or unparsable body gives IsSuccess false rather than throwing.
            if (response.Data == null)
                return new EmsatUpdatePaymentResponse
                {
                    IsSuccess = false,
                    Message = ApplicationResource.SomethingWrong
                };

            // ExamId is copied from the server body, and IsSuccess is true only when the body's
            // Status is 200.
            return new EmsatUpdatePaymentResponse
            {
                ExamId = response.Data.ExamId,
                IsSuccess = response.Data.Status == 200,
                Message = ApplicationResource.SomethingWrong
            };
        }
    }
}
