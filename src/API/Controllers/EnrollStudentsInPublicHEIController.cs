/*
 * Calls the enrolment lookup and submit endpoints. Every lookup goes through Get, which builds a
 * GET request with query parameters on the shared ApiClient RestClient, and then through Lookup,
 * which turns a failed call into an empty list. Endpoints that filter by a student's eligibility
 * share the four parameters Eligibility builds, and SubmitRegistration posts the finished form as
 * JSON. No method throws: errors go to CommonUtils.ReportException or ApiClient.LogError, and the
 * caller gets null or an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using Plugin.Connectivity;
using RestSharp;

namespace JaldeZo.API.Controllers
{
    public class EnrollStudentsInPublicHEIController
    {
        /// <summary>
        /// One RestClient shared by all calls, so the Authenticator set on ApiClient's client
        /// applies here too.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;

        private static async Task<T> Get<T>(string path, params (string name, object value)[] args) where T : new()
        {
            try
            {
                // When offline, no request is made and the method falls through to return
                // default(T).
                if (CrossConnectivity.Current.IsConnected)
                {
                    var request = new RestRequest(path);
                    // Null values are dropped rather than sent as empty parameters; a null int?
                    // boxes to null, so GetHCTColleges(null) sends no genderId at all.
                    foreach (var arg in args.Where(a => a.value != null))
                    {
                        request.AddQueryParameter(arg.name, arg.value.ToString());
                    }
                    var response = await client.ExecuteGetAsync<T>(request);
                    // A successful status whose body deserializes to null still counts as a
                    // failure and is logged.
                    if (response.IsSuccessful && response.Data != null)
                    {
                        return response.Data;
                    }
                    ApiClient.LogError(response);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            // default(T) is null for a class or list type; Lookup replaces it with an empty list,
            // and the other callers must check for it.
            return default(T);
        }

        private static async Task<LookUpModel> Lookup(string path, params (string name, object value)[] args)
        {
            // Falls back to a LookUpModel with an empty list, so callers can iterate list after an
            // offline or failed call.
            return await Get<LookUpModel>(path, args) ?? new LookUpModel { list = new List<LookUpData>() };
        }

        private static (string, object)[] Eligibility(string certificateId, string studyTypeId, int? nationalityCategoryId, int? genderId)
        {
            // Example: ("5", "2", null, 1) yields studyCertificateId=5&studyTypeId=2&genderId=1
            // once Get drops the null nationality.
            return new (string, object)[] { ("studyCertificateId", certificateId), ("studyTypeId", studyTypeId), ("nationalityCategoryId", nationalityCategoryId), ("genderId", genderId) };
        }

        public static Task<EnrollSInPublicHEILookupsJsonModel> GetEnrollSInPHEILookups() => Get<EnrollSInPublicHEILookupsJsonModel>(Constants.EnrollPublicHEILookups);
        public static Task<List<GetEmiratModel>> GetMappedEmirates() => Get<List<GetEmiratModel>>(Constants.GetMappedEmirat);
        public static Task<LookUpModel> GetAreaOfResidence(string emirateId) => Lookup(Constants.EnrollPublicHEILookupsForArea, ("emirateId", emirateId));
        public static Task<LookUpModel> GetSchoolZone(string schoolTypeId) => Lookup(Constants.GetLookupsSchoolZone, ("schoolTypeId", schoolTypeId));
        public static Task<LookUpModel> GetSchoolLookups(string schoolTypeId, string zoneId, int? genderId) => Lookup(Constants.GetLookupsSchoolLookups, ("schoolTypeId", schoolTypeId), ("zoneId", zoneId), ("genderId", genderId));
        public static Task<LookUpModel> GetStudyCertificate(string schoolId) => Lookup(Constants.GetLookupsStudyCertificate, ("schoolId", schoolId));
        public static Task<LookUpModel> GetStudyType(string studyCertificateId) => Lookup(Constants.GetLookupsStudyType, ("studyCertificateId", studyCertificateId));
        public static Task<LookUpModel> GetdisabilitySubCategory(string disabilityCategoryId) => Lookup(Constants.GetDisabilitySubCategory, ("disabilityCategoryId", disabilityCategoryId));
        public static Task<LookUpModel> GetPreferences(string certificateId, string studyTypeId, int? nationalityCategoryId, int? genderId) => Lookup(Constants.GetPreference, Eligibility(certificateId, studyTypeId, nationalityCategoryId, genderId));
        public static Task<LookUpModel> GetUAEUFaculties(string certificateId, string studyTypeId, int? nationalityCategoryId, int? genderId) => Lookup(Constants.GetUAEUFacultie, Eligibility(certificateId, studyTypeId, nationalityCategoryId, genderId));
        public static Task<LookUpModel> GetUAEUMajors(string facultyId) => Lookup(Constants.GetUAEUMajor, ("facultyId", facultyId));
        public static Task<LookUpModel> GetHCTColleges(int? genderId) => Lookup(Constants.GetHCTCollege, ("genderId", genderId));
        public static Task<LookUpModel> GetHCTStreams(string collegeId) => Lookup(Constants.GetHCTStream, ("collegeId", collegeId));
        public static Task<LookUpModel> GetHCTPrograms(string collegeId, string divisionId) => Lookup(Constants.GetHCTProgram, ("collegeId", collegeId), ("divisionId", divisionId));
        public static Task<LookUpModel> GetZUCampuses(int? genderId) => Lookup(Constants.GetZUCampuse, ("genderId", genderId));
        public static Task<LookUpModel> GetZUFaculties(int? genderId) => Lookup(Constants.GetZUFacultie, ("genderId", genderId));
        public static Task<LookUpModel> GetZUPrograms(string campusId, string facultyId) => Lookup(Constants.GetZUProgram, ("campusId", campusId), ("facultyId", facultyId));
        public static Task<LookUpModel> GetAbroadMajors(string certificateId, string studyTypeId, int? nationalityCategoryId, int? genderId) => Lookup(Constants.GetAbroadMajor, Eligibility(certificateId, studyTypeId, nationalityCategoryId, genderId));
        public static Task<LookUpModel> GetAbroadPrograms(string majorId) => Lookup(Constants.GetAbroadProgram, ("majorId", majorId));
        /// <summary>
        /// Appends campusId after the four eligibility parameters, giving five query parameters
        /// when none of them is null.
        /// </summary>
        public static Task<LookUpModel> GetADPOLYPrograms(string campusId, string certificateId, string studyTypeId, int? nationalityCategoryId, int? genderId) => Lookup(Constants.GetADPOLYPrograms, Eligibility(certificateId, studyTypeId, nationalityCategoryId, genderId).Append(("campusId", campusId)).ToArray());
        public static Task<LookUpModel> GetADVETIPrograms(string campusId) => Lookup(Constants.GetADVETIProgram, ("campusId", campusId));
        public static Task<LookUpModel> GetFCHSPrograms(string campusId, string certificateId, string studyTypeId, int? nationalityCategoryId, int? genderId) => Lookup(Constants.GetFCHSProgram, Eligibility(certificateId, studyTypeId, nationalityCategoryId, genderId).Append(("campusId", campusId)).ToArray());
        public static Task<LookUpModel> GetAURAKPrograms(string majorId) => Lookup(Constants.GetAURAKProgram, ("majorId", majorId));

        public static async Task<NapoCurrentStudentSubmitResponseModel> SubmitRegistration(NapoCurrentStudentSubmitModel model)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Unlike the lookups, the path gets a leading "/", and the model goes out as
                    // the JSON body of a POST.
                    var request = new RestRequest("/" + Constants.SubmitRegistration).AddJsonBody(model);
                    var response = await client.ExecutePostAsync<NapoCurrentStudentSubmitResponseModel>(request);
                    // On success Data is returned as is, which can still be null if the body
                    // didn't deserialize.
                    if (response.IsSuccessful)
                    {
                        return response.Data;
                    }
                    ApiClient.LogError(response);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
            // Being offline, a failed status and an exception all end here with null.
            return null;
        }
    }
}
