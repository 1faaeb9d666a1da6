/*
 * Request wrappers for four services: home track, special-need admission, student academic record
 * and license applications, each shared through a static Instance. HomeTrackWebRequests covers the
 * general, address, health and employee sections. Each section has a POST to create, a PUT to
 * update and a GET, all on the same path, and no GET URL names an applicant or id. Document
 * upload, submit, profile and the business-rule check are the remaining home-track calls.
 */
using System.Threading.Tasks;
using Flurl.Http;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.WebRequests
{
    public class HomeTrackWebRequests : WebRequestBase, IHomeTrackWebRequests
    {
        public static HomeTrackWebRequests Instance { get; } = new HomeTrackWebRequests();

        /// <summary>
        /// Flurl serialises the body as JSON and reads the reply into T. This helper is private to
        /// HomeTrackWebRequests, so SpecialNeedRegisterationWebRequest cannot reach it and writes
        /// the same call inline.
        /// </summary>
        static Task<T> Put<T>(string url, object body) => Request(url).PutJsonAsync(body).ReceiveJson<T>();

        public Task<ApiResult> PostStudentGeneralinfo(HomeTrackStudentGeneral model) => Post<ApiResult>(Constants.HomeTrackUrl + "StudentGeneral", model);
        public Task<ApiResult> PutStudentGeneralinfo(HomeTrackStudentGeneral model) => Put<ApiResult>(Constants.HomeTrackUrl + "StudentGeneral", model);
        public Task<StudentGeneralDetailsJsonModel> GetStudentGeneralinfo() => Get<StudentGeneralDetailsJsonModel>(Constants.HomeTrackUrl + "StudentGeneral");
        public Task<ApiResult> PostStudentAddressinfo(HomeTrackStudentAddress model) => Post<ApiResult>(Constants.HomeTrackUrl + "StudentAddress", model);
        public Task<ApiResult> PutStudentAddressinfo(HomeTrackStudentAddress model) => Put<ApiResult>(Constants.HomeTrackUrl + "StudentAddress", model);
        public Task<StudentAddressDetailsJsonModel> GetStudentAddressinfo() => Get<StudentAddressDetailsJsonModel>(Constants.HomeTrackUrl + "StudentAddress");
        public Task<ApiResult> PostStudentHealthinfo(HomeTrackStudentHealth model) => Post<ApiResult>(Constants.HomeTrackUrl + "StudentHealth", model);
        public Task<ApiResult> PutStudentHealthinfo(HomeTrackStudentHealth model) => Put<ApiResult>(Constants.HomeTrackUrl + "StudentHealth", model);
        public Task<StudentHealthDetailsJsonModel> GetStudentHealthinfo() => Get<StudentHealthDetailsJsonModel>(Constants.HomeTrackUrl + "StudentHealth");
        public Task<ApiResult> PostStudentEmployee(HomeTrackStudentEmployee model) => Post<ApiResult>(Constants.HomeTrackUrl + "StudentEmployee", model);
        public Task<ApiResult> PutStudentEmployee(HomeTrackStudentEmployee model) => Put<ApiResult>(Constants.HomeTrackUrl + "StudentEmployee", model);
        public Task<StudentEmployeeDetailsJsonModel> GetStudentEmployee() => Get<StudentEmployeeDetailsJsonModel>(Constants.HomeTrackUrl + "StudentEmployee");
        public Task<ApiResult> PostStudentDocument(HomeTrackStudentDocument model) => Post<ApiResult>(Constants.HomeTrackUrl + "StudentDocument", model);
        /// <summary>
        /// Sends an empty object as the body, so the submit call carries no data of its own.
        /// </summary>
        public Task<ApiResult> PostSubmitApplication() => Post<ApiResult>(Constants.HomeTrackUrl + "Submit", new object());
        public Task<HomeTrackProfileJsonModel> GetHomeTrackProfile() => Get<HomeTrackProfileJsonModel>(Constants.HomeTrackUrl + "Profile");
        /// <summary>
        /// A GET whose reply is read as ApiResult, the same type the writes return.
        /// </summary>
        public Task<ApiResult> GetCheckBusinessRules() => Get<ApiResult>(Constants.HomeTrackUrl + "CheckBusinessRules");
    }

    public class SpecialNeedRegisterationWebRequest : WebRequestBase, ISpecialNeedRegisterationWebRequest
    {
        public static SpecialNeedRegisterationWebRequest Instance { get; } = new SpecialNeedRegisterationWebRequest();

        public Task<ApiResult> PostSpecialNeedRegisteration(SpecialNeedRegisterationJsonModel model) => Post<ApiResult>(Constants.SpecialNeedAdmissionServerurl + "SpecialNeedAdmission", model);
        public Task<ApiResult> PutSpecialNeedRegisteration(SpecialNeedRegisterationJsonModel model)
            => Request(Constants.SpecialNeedAdmissionServerurl + "SpecialNeedAdmission").PutJsonAsync(model).ReceiveJson<ApiResult>();
        /// <summary>
        /// The id is appended straight after SpecialNeedAdmissionView with nothing between, so that
        /// constant must already end with whatever should precede the id.
        /// </summary>
        public Task<SpecialNeedRegisterationViewJsonModel> GetSpecialNeedRegisteration(string Requestid) => Get<SpecialNeedRegisterationViewJsonModel>(Constants.SpecialNeedAdmissionView + Requestid);
    }

    public class StudentAcademicRecordWebRequest : WebRequestBase, IStudentAcademicRecordWebRequest
    {
        public static StudentAcademicRecordWebRequest Instance { get; } = new StudentAcademicRecordWebRequest();

        /// <summary>
        /// Posts to the TWIMCSequence path; GetStudentAcademicRecord reads one record back by
        /// appending its id after a slash.
        /// </summary>
        public Task<ReceiveJsonModel> PostStudentAcademicRecord(StudentAcademicRecordJsonModel model) => Post<ReceiveJsonModel>(Constants.TWIMCSequenceServerUrl + "TWIMCSequence", model);
        public Task<StudentAcdemicrecordDetailsJsonModel> GetStudentAcademicRecord(string id) => Get<StudentAcdemicrecordDetailsJsonModel>(Constants.TWIMCSequenceServerUrl + "TWIMCSequence/" + id);
    }

    public class ApplicationofLicenseWebRequest : WebRequestBase, IApplicationofLicenseWebRequest
    {
        public static ApplicationofLicenseWebRequest Instance { get; } = new ApplicationofLicenseWebRequest();

        public Task<ReceiveJsonModel> PostApplicationLicense(ApplicationofLicenseJsonModel model) => Post<ReceiveJsonModel>(Constants.ApplocationOfLicenseUrl + "Licensure", model);
        /// <summary>
        /// Uses the same model as a first license, but a separate base URL and the RenewalLicense
        /// path.
        /// </summary>
        public Task<ReceiveJsonModel> PostRenewApplicationLicense(ApplicationofLicenseJsonModel model) => Post<ReceiveJsonModel>(Constants.RenewApplocationOfLicenseUrl + "RenewalLicense", model);
    }
}
