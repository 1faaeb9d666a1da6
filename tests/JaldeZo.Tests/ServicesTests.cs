using System.IO;
using System.Linq;
using Xunit;

namespace JaldeZo.Tests
{
    // Customer care (complaint), My applications (filter, search) and the documents kept by the server.
    public class ServicesTests
    {
        static AppSession SignedIn()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login");
            return app;
        }

        [Fact]
        public void ComplaintWithAnAttachmentIsSubmittedAndNumbered()
        {
            var app = SignedIn();
            var file = Path.Combine(app.DataFolder, "evidence.pdf");
            File.WriteAllText(file, "%PDF-1.4 evidence");
            var screen = app.Do("tap Help", "tap 16");
            Assert.Contains("CCCComplainStep2", screen);
            Assert.Contains("Please enter Case regarding", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "pick pickCaseRegarding 2", "pick pickService 1", "type txtDetails The certificate was delayed.", "tap btn_continue");
            Assert.Contains("evidence.pdf", app.Do("tap Upload", "file " + file));
            Assert.Contains("HappinessMeterView", app.Do("tap btn_submit"));
            lock (AppSession.Store)
            {
                var complaint = AppSession.Store.Applications.Last(a => a.ProductNumber == "109.07.010.000");
                Assert.Equal(116020001, complaint.Status);
                Assert.StartsWith("REQ-", complaint.BackendRequestId);
                Assert.Contains(AppSession.Store.Documents, d => (string)d["ApplicationId"] == complaint.Id && (string)d["FileName"] == "evidence.pdf");
            }
        }

        [Fact]
        public void MyApplicationsFiltersByStatusAndSearchesByNumber()
        {
            var app = SignedIn();
            var screen = app.Do("tap Menu", "tap btnMyApplications");
            Assert.Contains("REQ-000002", screen);
            screen = app.Do("tap headerList 2");
            Assert.Contains("Approved", screen);
            Assert.DoesNotContain("| Draft |", screen);
            Assert.Contains("applicationList: 0 items", app.Do("type searchBar ZZZ-404"));
            Assert.Contains("REQ-000002", app.Do("type searchBar REQ-000002"));
        }
    }
}
