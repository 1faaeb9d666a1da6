using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using JaldeZo.Helpers;
using JaldeZo.Server;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JaldeZo.Tests
{
    // The rules the equivalency services rest on, asked of the server at the paths the app forms.
    public class EquivalencyTests
    {
        readonly HttpClient http = new HttpClient();

        public EquivalencyTests()
        {
            AppSession.Start();
            lock (AppSession.Store)
                http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AppSession.Store.IssueToken(AppSession.Store.FindAccount("demo@edu.example")));
        }

        (HttpStatusCode, JToken) Call(HttpMethod method, string url, object body = null)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");
            var response = http.SendAsync(request).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            return (response.StatusCode, string.IsNullOrEmpty(text) ? null : JToken.Parse(text));
        }

        string Api(string path) => Constants.NewAPIsUrl + path;

        string NewDraft(string service)
        {
            var (_, draft) = Call(HttpMethod.Post, Api("/Application"), new { serviceId = service, status = 1, draftJSON = "{}", source = 2 });
            return (string)draft["Id"];
        }

        [Fact]
        public void SchoolsFollowTheEmirateAndInstitutesTheCountryWithTheirCategory()
        {
            var (_, dubai) = Call(HttpMethod.Get, Api("/EquivalencyGE/lookup/UAESchool/lang/en/emiratesId/2"));
            Assert.Equal(new[] { "Al Barsha Secondary School", "Dubai International Academy" }, dubai["List"].Select(x => (string)x["Name"]));

            var (_, uk) = Call(HttpMethod.Get, Api("/EquivalencyHE/lookup/instituedetails/lang/en/country/00000000-0000-0000-0000-000000000008"));
            Assert.Equal(3, uk["institueDetailsLookupItems"].Count());
            Assert.Equal(1, (int)Call(HttpMethod.Get, Api("/EquivalencyHE/institute-category/institute/11/studyAreaCode/1/studyStartDate/2015")).Item2["categoryId"]);
            Assert.Equal(2, (int)Call(HttpMethod.Get, Api("/EquivalencyHE/institute-category/institute/11/studyAreaCode/1/studyStartDate/1995")).Item2["categoryId"]);
            Assert.Equal(4, (int)Call(HttpMethod.Get, Api("/EquivalencyHE/institute-category/institute/-99/studyAreaCode/1/studyStartDate/2015")).Item2["categoryId"]);
            Assert.Equal(HttpStatusCode.BadRequest, Call(HttpMethod.Get, Api("/EquivalencyHE/institute-category/institute/11/studyAreaCode/1/studyStartDate/2999")).Item1);
        }

        [Fact]
        public void SubmitNeedsTheSavedDraftResubmitOnlyAfterSubmitAndPaymentOnlyWhenPaid()
        {
            var body = new JObject { ["ApplicantFullName"] = "Sara", ["Email"] = "demo@edu.example", ["CertificateDetail"] = new JObject { ["Title"] = "Grade 12", ["StudyCountryId"] = "1" } };
            body["CrmApplicationId"] = "no-such-draft";
            Assert.Equal(HttpStatusCode.InternalServerError, Call(HttpMethod.Post, Api("/EquivalencyGE/submit"), body).Item1);

            body["CrmApplicationId"] = NewDraft("svc-8531");
            Assert.Equal(HttpStatusCode.InternalServerError, Call(HttpMethod.Post, Api("/EquivalencyGE/update"), body).Item1);
            var (status, submitted) = Call(HttpMethod.Post, Api("/EquivalencyGE/submit"), body);
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.StartsWith("ORD-", (string)submitted["applicationId"]);
            Assert.Equal(HttpStatusCode.InternalServerError, Call(HttpMethod.Post, Api("/EquivalencyGE/submit"), body).Item1);
            Assert.Equal(HttpStatusCode.OK, Call(HttpMethod.Post, Api("/EquivalencyGE/update"), body).Item1);

            var payment = new { CRMApplicationId = (string)body["CrmApplicationId"], BackendRequestId = "" };
            Assert.Equal(HttpStatusCode.BadRequest, Call(HttpMethod.Post, Api("/EquivalencyGE/SavePaymentDetail"), payment).Item1);
            lock (AppSession.Store)
            {
                var a = AppSession.Store.Applications.Single(x => x.Id == (string)body["CrmApplicationId"]);
                Assert.Equal(RoutesEquivalency.Submitted, a.Status);
                Assert.Contains("Grade 12", a.DraftJson);
            }
        }

        [Fact]
        public void TheLegacyFlowViewsAndEditsAnApplicationOfTheNewFlow()
        {
            var crm = NewDraft("svc-5035");
            var he = new { crmApplicationId = crm, applicantFullName = "Sara", email = "demo@edu.example", certificateDetails = new { title = "BSc Physics", studyCountryId = "8", major = "Physics" },
                previousCertificates = new[] { new { title = "Diploma", educationalInstitute = "Leeds College", studyStartYear = 2010, graduationYear = 2012 } } };
            var number = (string)Call(HttpMethod.Post, Api("/EquivalencyHE/submit"), he).Item2["applicationId"];

            var legacy = Constants.CertificateEquivalencyServerUrl;
            Assert.Equal("Sara", (string)Call(HttpMethod.Get, legacy + "GeneralInformation/" + number).Item2["GeneralInformation"]["StudentName"]);
            Assert.Equal("Diploma", (string)Call(HttpMethod.Get, legacy + "PreviousCertificates/" + number).Item2["PreviousCertList"][0]["CertificateTitle"]);
            Assert.Equal(HttpStatusCode.OK, Call(HttpMethod.Put, legacy + "CertificateDetails", new { applicationId = number, CertificateId = "1", CertificateName = "BSc Applied Physics" }).Item1);
            Assert.Equal("BSc Applied Physics", (string)Call(HttpMethod.Get, legacy + "Certificates/" + number).Item2["CertificateList"][0]["CertificateName"]);
            lock (AppSession.Store)
                Assert.Contains("BSc Applied Physics", AppSession.Store.Applications.Single(x => x.Id == crm).DraftJson);
        }
    }
}
