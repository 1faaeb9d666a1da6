/*
 * Drives the higher-education equivalency services end to end. Each test clones the demo profile
 * into a new account that owns one paid equivalency application, signs in, and fills a service's
 * pages through AppSession commands. Attachments are real files written into the session's data
 * folder and handed to the file picker with "file". Results are checked on screen and in the
 * shared store: applications and their DraftJson, stored documents, and sent messages matched by
 * sender email and a kind such as submit:<product number>. The older-flow tests seed a draft in
 * the new flow's JSON shape instead, then check both shapes after editing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    // Equivalency of a higher-education degree; reconsideration, verification, to-whom-it-may-concern and the equivalency
    // and attestation request. Each test signs in a user of its own (the demo profile) holding one approved equivalency.
    public class EquivalencyHeTests
    {
        /// <summary>
        /// DeepClone leaves the demo profile itself untouched. Email, UserName and Uuid are
        /// replaced so the copy is a separate user, and the account is created with the demo
        /// password and then given the cloned profile.
        /// </summary>
        static ServiceApplication NewUserWithEquivalency(out string email)
        {
            email = "he" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@edu.example";
            lock (AppSession.Store)
            {
                var store = AppSession.Store;
                var profile = (JsonObject)store.FindAccount("demo@edu.example").Profile.DeepClone();
                profile["Email"] = email;
                profile["UserName"] = email;
                profile["Uuid"] = Guid.NewGuid().ToString();
                var account = store.AddAccount(email, "Demo@1234");
                account.Profile = profile;
                // Worked example: if store.Next() returns 42, OrderNumber is ORD-000042, and the
                // next line makes BackendRequestId REQ-000042. The creation and submit dates are
                // set thirty days back, and the application is marked paid.
                var a = new ServiceApplication
                {
                    Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = "svc-5035", ProductNumber = "109.12.026.000",
                    Owner = account, Status = 116020003, CreationDate = DateTime.Now.AddDays(-30), SubmitDate = DateTime.Now.AddDays(-30), ApplicationPaid = true
                };
                // Substring(4) drops "ORD-", so both numbers share the same zero-padded counter.
                a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
                store.Applications.Add(a);
                return a;
            }
        }

        // Signed in and at the catalogue's card of the service named.
        static AppSession AtService(string service, out string email, out ServiceApplication decision)
        {
            var app = AppSession.Start();
            decision = NewUserWithEquivalency(out email);
            // After login, the catalogue screen lists services as an index followed by the quoted
            // name.
            var screen = app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Demo@1234", "tap btn_login", "tap btn_allservice");
            // The regex captures the index in front of the quoted name. Regex.Escape keeps any
            // special characters in the name literal.
            var n = Regex.Match(screen, @"(\d+): """ + Regex.Escape(service) + @"""").Groups[1].Value;
            app.Do("tap VerticalServiceLayout " + n);
            return app;
        }

        static string Pdf(AppSession app, string name)
        {
            // The content starts with a PDF header followed by the name, so each file differs. The
            // folder is created first because the file write needs it to exist.
            var file = Path.Combine(app.DataFolder, name);
            Directory.CreateDirectory(app.DataFolder);
            File.WriteAllText(file, "%PDF-1.4 " + name);
            return file;
        }

        static Message Sent(string email, string kind)
        {
            // LastOrDefault returns the most recent matching message, or null if none was sent.
            // m.Sender?. skips messages that have no sender.
            lock (AppSession.Store)
                return AppSession.Store.Messages.LastOrDefault(m => m.Sender?.Email == email && m.Kind == kind);
        }

        /// <summary>
        /// Turns a year into a 1-based count back from the current year: the current year gives 1
        /// and the year before gives 2. The tests pass this count to year pickers as a position.
        /// </summary>
        static string Year(int year) => (DateTime.Now.Year - year + 1).ToString();

        [Fact]
        public void DegreeEquivalencyIsDraftedReopenedFromMyApplicationsAndSubmitted()
        {
            var app = AtService("Equivalency of Higher Education Certificates", out var email, out _);
            app.Do("tap btn_startservice", "tap CheckBox1", "tap CheckBox2", "pick pickerCountry 2", "pick pickerInstitute 1",
                "pick pickerStartMonth 9", "pick pickerStartYear " + Year(2015), "pick pickerEndMonth 6", "pick pickerEndYear " + Year(2012), "pick pickerStudyArea 1");
            // Year(2015) as the start and Year(2012) as the end put graduation before the start,
            // so the first Continue is refused.
            Assert.Contains("The study start date cannot be later than the graduation date.", app.Do("tap btnContinue"));
            // Each btnAddCertificate adds a row whose fields are then addressed by their on-screen
            // numbers.
            app.Do("tap btnConfirm", "pick pickerEndYear " + Year(2019), "tap btnContinue", "pick pickerStudyLevel 3", "type entryTitle Bachelor of Civil Engineering",
                "type entryMajor Civil Engineering", "type entrySpecialization Structures", "pick pickerLanguage 1", "pick pickerInstituteType 1", "pick pickerStudyType 1",
                "type entryCreditHours 140", "type entryTransferHours 0", "pick pickerSponsor 1", "tap btnAddCertificate", "pick 14 2", "type 15 Cairo School",
                "type 16 Secondary Certificate", "pick 17 5", "pick 18 " + Year(2011), "pick 19 " + Year(2015), "tap btnAddCertificate", "pick 21 4",
                "type 22 Amman Institute", "type 23 Diploma", "pick 24 4", "pick 25 " + Year(2013), "pick 26 " + Year(2014));
            // A travel date is typed as its placeholder says and kept.
            Assert.Contains("entry: \"\" (Please enter a valid exit date (dd-mm-yyyy).)", app.Do("tap btnAddTravel"));
            // Each btnAddTravel adds a pair of dates typed as dd-mm-yyyy; the first is the exit
            // date its placeholder asks for.
            app.Do("type 30 01-07-2016", "type 31 01-09-2016", "tap btnAddTravel", "type 33 01-07-2017", "type 34 01-09-2017", "tap btnContinue",
                "type entryPassport N1234567", "pick pickerResidency 1", "pick pickerNationality 2", "pick pickerMobileCode 1", "type entryUnifiedNumber 12345678");
            // The uploaded file's name appears on the returned screen.
            var screen = app.Do("tap btnContinue", "tap 6", "file " + Pdf(app, "degree.pdf"));
            Assert.Contains("degree.pdf", screen);
            app.Do("tap 10", "file " + Pdf(app, "transcript.pdf"), "tap CheckBox_Condition");
            Assert.Contains("The application has been saved successfully.", app.Do("tap Button_SaveAsDraft"));
            // Six backs leave the application pages before lblAllApplications is tapped.
            screen = app.Do("tap btnConfirm", "back", "back", "back", "back", "back", "back", "tap lblAllApplications");
            Assert.Contains("Equivalency of Higher Education Certificates | Status description | Draft", screen);
            // Reopening the draft shows the institute picked earlier as Alexandria University.
            screen = app.Do("tap applicationList 1 Details", "tap 11");
            Assert.Contains("\"Alexandria University\"", screen);
            // Three Continues walk through the saved pages unchanged before the terms box and
            // submission.
            app.Do("tap btnContinue", "tap btnContinue", "tap btnContinue", "tap CheckBox_Condition");
            Assert.Contains("HappinessMeterView", app.Do("tap Button_SubmitReview"));
            lock (AppSession.Store)
            {
                // Single also proves the draft became exactly one submitted application rather
                // than a second copy.
                var a = AppSession.Store.Applications.Single(x => x.Owner?.Email == email && x.ProductNumber == "109.12.026.000" && x.Status == RoutesEquivalency.Submitted);
                var data = JsonNode.Parse(a.DraftJson);
                Assert.Equal("Bachelor of Civil Engineering", (string)data["certificateDetails"]["title"]);
                Assert.Equal(2, data["previousCertificates"].AsArray().Count);
                // Worked example: the second travel's exit date, typed as 01-07-2017, is stored as
                // 01-Jul-2017.
                Assert.Equal("01-Jul-2017", (string)data["travelDetails"][1]["exitDate"]);
                // Both uploads are stored as documents tied to this application's Id.
                Assert.Equal(2, AppSession.Store.Documents.Count(d => (string)d["ApplicationId"] == a.Id));
            }
        }

        [Fact]
        public void PreviousDegreeAndTravelSectionsShowAsTheInstitutesCategoryAsks()
        {
            var app = AtService("Equivalency of Higher Education Certificates", out _, out _);
            var screen = app.Do("tap btn_startservice", "tap CheckBox1", "tap CheckBox2", "pick pickerCountry United Kingdom", "pick pickerInstitute University of Edinburgh",
                "pick pickerStartMonth 9", "pick pickerStartYear " + Year(2015), "pick pickerEndMonth 6", "pick pickerEndYear " + Year(2019), "pick pickerStudyArea 1", "tap btnContinue");
            // A United Kingdom institute shows neither the previous-degree section nor the travel
            // section.
            Assert.DoesNotContain("Information about the previous degree", screen);
            Assert.DoesNotContain("Travel details", screen);
            // back returns to the first page, where country and institute can be changed. Egypt
            // with Cairo University shows previous certificates but no travel.
            screen = app.Do("back", "pick pickerCountry Egypt", "pick pickerInstitute Cairo University", "tap btnContinue");
            Assert.Contains("btnAddCertificate", screen);
            Assert.DoesNotContain("btnAddTravel", screen);
        }

        [Fact]
        public void CommitteeDecisionIsReconsideredWithTheRequiredCertificate()
        {
            var app = AtService("Reconsider the Decision of the Certificate Equivalency Committee", out var email, out var decision);
            var screen = app.Do("tap btn_startservice");
            // The seeded equivalency is the only item listed to object to.
            Assert.Contains("equivalenciesList: 1 items", screen);
            app.Do("tap equivalenciesList 1", "tap 12");
            Assert.Contains("Objection type", app.Do("tap 12"));
            app.Do("tap btnConfirm", "pick 8 1", "type 10 The study level is wrong.", "tap 12");
            // Without the equivalency certificate attached, the form is refused.
            Assert.Contains("Please attach Equivalency certificate", app.Do("tap btn_continue"));
            Assert.Contains("HappinessMeterView", app.Do("tap btnConfirm", "tap 8", "file " + Pdf(app, "decision.pdf"), "tap btn_continue"));
            var sent = Sent(email, "submit:109.12.025.000");
            // Worked example: for ORD-000042 the CertificateNumber sent is 100000 + 42 = 100042.
            Assert.Equal((100000 + int.Parse(decision.OrderNumber.Substring(4))).ToString(), Store.Text(sent.Body, "CertificateNumber"));
            Assert.Equal("The study level is wrong.", Store.Text(sent.Body, "ObjectionReasons"));
        }

        [Fact]
        public void ReconsiderationIsRequestedByApplicationNumberWithAnAttachment()
        {
            var app = AtService("Request Reconsideration of an Equivalency Decision", out var email, out var decision);
            // An empty application number is refused first.
            Assert.Contains("Please enter Application number", app.Do("tap btn_startservice", "tap 4"));
            // The application is identified by the decision's BackendRequestId.
            app.Do("tap btnConfirm", "type TxtApplicationNumber " + decision.BackendRequestId, "tap 4");
            Assert.Contains("Please enter Objection type", app.Do("tap 8"));
            app.Do("tap btnConfirm", "pick 3 1", "type 6 The study level is wrong.", "tap 8");
            Assert.Contains("Please attach the required documents.", app.Do("tap 7"));
            // Each attachment goes through "answer Files" before a file is chosen.
            Assert.Contains("objection.pdf", app.Do("tap btnConfirm", "tap 3", "answer Files", "file " + Pdf(app, "objection.pdf")));
            Assert.Contains("transcript.pdf", app.Do("tap 3", "answer Files", "file " + Pdf(app, "transcript.pdf")));
            Assert.Contains("HappinessMeterView", app.Do("tap 7"));
            var sent = Sent(email, "submit:7577").Body;
            Assert.Equal("The study level is wrong.", Store.Text(sent, "obectionReason"));
            // The attachments are sent in the order they were added.
            Assert.Equal(new[] { "objection.pdf", "transcript.pdf" }, sent["attachments"].AsArray().Select(x => Store.Text(x.AsObject(), "fileName")));
        }

        [Fact]
        public void HigherEducationEquivalencyCertificateIsVerifiedByItsNumbers()
        {
            var app = AtService("Verify the Authenticity of a Higher Education Equivalency Certificate", out var email, out var issued);
            // An empty document number is refused.
            Assert.Contains("Please enter a valid Document number", app.Do("tap btn_startservice", "tap btnSubmit"));
            app.Do("tap btnConfirm", "type documentNumber " + RoutesAttest.CertificateNumber(issued), "type verificationNumber 11111");
            // A correct certificate number with a wrong verification number is not found, so both
            // numbers must match.
            Assert.Contains("The certificate was not found.", app.Do("tap btnSubmit"));
            var screen = app.Do("tap btnConfirm", "type verificationNumber " + RoutesAttest.VerificationCode(issued), "tap btnSubmit");
            Assert.Contains("btnDownload", screen);
        }

        [Fact]
        public void EquivalencyOrAttestationCertificateIsVerifiedByItsNumbers()
        {
            var app = AtService("Verify an Equivalency or Attestation Certificate", out var email, out var issued);
            app.Do("tap btn_startservice", "type 3 " + RoutesAttest.CertificateNumber(issued), "type 5 11111");
            Assert.Contains("The certificate was not found.", app.Do("tap 6"));
            var screen = app.Do("tap btnConfirm", "type 5 " + RoutesAttest.VerificationCode(issued), "tap 6");
            // The result offers a file named after the certificate number.
            Assert.Contains("certificate-" + RoutesAttest.CertificateNumber(issued) + ".pdf", screen);
        }

        [Fact]
        public void ToWhomItMayConcernCertificateIsRequested()
        {
            var app = AtService("To Whom It May Concern Certificate for Higher Education Students", out var email, out _);
            // An empty institution name is the first thing refused.
            Assert.Contains("Please enter Current educational institution name", app.Do("tap btn_startservice", "tap 14"));
            // Picking institution 2 and then 1 leaves 1, which is the value later sent as
            // studyEducationalInstitutionId.
            app.Do("tap btnConfirm", "type 4 Zayed University", "type 6 Bachelor", "type 8 Computer Science", "pick 10 1", "type 13 2", "tap 14",
                "pick studyType 1", "pick studyCountry 1", "pick institution 2", "pick institution 1", "pick studyLevel 1", "pick major 1", "pick subMajor 1", "type numberOfYears 4",
                "type creditHours 120", "type semesters 8", "pick programme 1", "tap btn_continue", "pick mobileCode 1", "pick gender 2",
                "type idNumber 784-2001-1234567-8", "pick nationality 1");
            Assert.Contains("HappinessMeterView", app.Do("tap btn_continue"));
            var sent = Sent(email, "submit:7582");
            Assert.Equal("Zayed University", Store.Text(sent.Body, "currentEducationalInstitutionName"));
            // The semesters value typed as 8 is sent as the string "8".
            Assert.Equal("8", Store.Text(sent.Body, "studyNumberOfSemesters"));
            Assert.Equal("1", Store.Text(sent.Body, "studyEducationalInstitutionId"));
        }

        [Fact]
        public void EquivalencyAndAttestationRequestIsSubmitted()
        {
            var app = AtService("Equivalency and Attestation Request", out var email, out _);
            Assert.Contains("Please enter Name in Arabic", app.Do("tap btn_startservice", "tap btn_continue"));
            app.Do("tap btnConfirm", "type fullNameArabic سارة أحمد", "type fullNameEnglish Sara Ahmed", "pick studyType 1", "pick institute 1", "pick studyLevel 1",
                "pick major 1", "pick subMajor 1", "type universityName Khalifa University", "type creditHours 120", "type numberOfYears 4",
                "type numberOfSemesters 8", "pick programme 1", "type details Please attest my degree.");
            Assert.Contains("Please attach Equivalency certificate", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "tap 29", "file " + Pdf(app, "degree.pdf"), "tap 33", "file " + Pdf(app, "transcript.pdf"));
            Assert.Contains("HappinessMeterView", app.Do("tap btn_continue"));
            // The English name typed is sent as ApplicantName.
            Assert.Equal("Sara Ahmed", Store.Text(Sent(email, "submit:109.12.011.000").Body, "ApplicantName"));
            lock (AppSession.Store)
            {
                var a = AppSession.Store.Applications.Last(x => x.Owner?.Email == email && x.ProductNumber == "109.12.011.000");
                var files = AppSession.Store.Documents.Where(d => Store.Text(d, "ApplicationId") == a.Id).Select(d => Store.Text(d, "FileName")).ToList();
                // The documents are compared in sorted order, so the order in which they were
                // stored does not matter.
                Assert.Equal(new[] { "degree.pdf", "transcript.pdf" }, files.OrderBy(f => f));
            }
        }

        [Fact]
        public void EquivalencyAndAttestationDraftIsReopenedWithItsConcentration()
        {
            var app = AtService("Equivalency and Attestation Request", out _, out _);
            // The draft is saved, closed and then reopened from My applications through the side
            // menu.
            app.Do("tap btn_startservice", "pick studyType 1", "pick institute 1", "pick studyLevel 1", "pick major 2", "pick subMajor 1", "tap btn_SaveAsDraft",
                "tap btnConfirm", "tap btnClose", "tap btnConfirm", "back", "tap Menu", "tap btnMyApplications");
            // The pick of major 2 with subMajor 1 must come back as Robotics after reopening.
            Assert.Contains("picker subMajor \"Concentration\": \"Robotics\"", app.Do("tap applicationList 1 Details", "tap Edit"));
        }

        // Countries as the new flow stores them (the Configuration list's ids).
        const string Egypt = "00000000-0000-0000-0000-000000000002", Jordan = "00000000-0000-0000-0000-000000000004";

        // A draft of the new flow (certificate, two previous certificates) as the older flow reads it, the user signed in.
        static AppSession SignedInWithDraft(out ServiceApplication draft)
        {
            var app = AppSession.Start();
            draft = NewUserWithEquivalency(out var email);
            lock (AppSession.Store)
            {
                // Draft status and a null BackendRequestId leave the application unsent. DraftJson
                // holds only the new flow's field names, so the older pages must read from those.
                draft.Status = Store.Draft;
                draft.BackendRequestId = null;
                draft.DraftJson = new JsonObject
                {
                    ["applicantFullName"] = "Mariam Salem", ["eidNumber"] = "784-2001-1234567-8", ["mobileCode"] = "971", ["mobileNumber"] = "1234567", ["dateOfBirth"] = "1995-05-01",
                    ["certificateDetails"] = new JsonObject { ["title"] = "Bachelor of Civil Engineering", ["instituteName"] = "Alexandria University", ["studyCountryId"] = Egypt, ["studyLevelId"] = 3,
                        ["major"] = "Civil Engineering", ["specialization"] = "Structures", ["studyStartDate"] = "2015", ["graduationYear"] = "2019", ["noofHours"] = "140" },
                    ["previousCertificates"] = new JsonArray(
                        new JsonObject { ["countryId"] = Egypt, ["educationalInstitute"] = "Cairo School", ["title"] = "Secondary Certificate", ["studyLevelId"] = 30, ["studyStartYear"] = 2011, ["graduationYear"] = 2015 },
                        new JsonObject { ["countryId"] = Jordan, ["educationalInstitute"] = "Amman Institute", ["title"] = "Diploma", ["studyLevelId"] = 4, ["studyStartYear"] = 2013, ["graduationYear"] = 2014 })
                }.ToJsonString();
            }
            // Sign-in ends on the home screen; each test navigates from there.
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Demo@1234", "tap btn_login");
            return app;
        }

        [Fact]
        public void DraftIsViewedAndEditedThroughTheOlderFlowToSubmitted()
        {
            var app = SignedInWithDraft(out var a);
            // btnView shows the applicant name read from the new-shape draft.
            Assert.Contains("\"Mariam Salem\"", app.Do("tap btn_activeServices", "tap requestList 1", "tap btnView"));
            // Edit keeps step 1 read-only (nothing saves it) and moves on.
            Assert.Contains("entry StudentName: \"Mariam Salem\" (Name) (disabled)", app.Do("back", "tap requestList 1", "tap btnEdit"));
            // The first listed certificate opens with its institute, and with Egypt mapped from
            // studyCountryId.
            var screen = app.Do("tap btnContinue", "tap ListLayout 1 View", "tap btnCancel");
            Assert.Contains("\"Alexandria University\"", screen);
            Assert.Contains("pickerCountry \"Country of study for the certificate\": \"Egypt\"", screen);
            // The main certificate is edited: its name, its country, and the older flow's own
            // pickers.
            app.Do("type entryCertificateName Bachelor of Structural Engineering", "pick pickerCountry 1", "pick pickerExamCountry 2", "pick pickerStudyArea 1",
                "pick pickerStudyType 1", "pick pickerSponsoredBy 1", "tap btnPublic", "tap btnContinue", "tap btnConfirm");
            // Both entries of previousCertificates are listed.
            Assert.Contains("TransferHourListLayout: 2 items", app.Do("tap btnContinue"));
            Assert.Contains("pickerCountry \"Country\": \"Egypt\"", app.Do("tap TransferHourListLayout 1 View", "type entryCertificateTitle General Secondary Certificate"));
            // Saving a previous certificate midway through stores the draft.
            Assert.Contains("The draft has been saved.", app.Do("tap btnSave"));
            Assert.Contains("\"Amman Institute\"", app.Do("tap btnConfirm", "tap btnHideDetails", "tap TransferHourListLayout 2 View"));
            app.Do("tap btnContinue", "tap btnConfirm", "tap 5");
            Assert.Contains("Please attach the required documents.", app.Do("tap btnSubmit"));
            // letter.pdf is uploaded and then deleted, so only two attachments remain.
            app.Do("tap btnConfirm", "type FileDescription Degree", "tap btnUpload", "answer Files", "file " + Pdf(app, "degree.pdf"),
                "type FileDescription Letter", "tap btnUpload", "answer Files", "file " + Pdf(app, "letter.pdf"), "tap ListLayout 2 ic_delete", "tap btnConfirm",
                "type FileDescription Transcript", "tap btnUpload", "answer Files", "file " + Pdf(app, "transcript.pdf"));
            Assert.Contains("Your request has been submitted successfully.", app.Do("tap btnSubmit"));
            lock (AppSession.Store)
            {
                var data = JsonNode.Parse(a.DraftJson);
                // Submission sets the status and assigns BackendRequestId again by the same
                // ORD-/REQ- rule, after it was cleared in the seed.
                Assert.Equal(RoutesEquivalency.Submitted, a.Status);
                Assert.Equal("REQ-" + a.OrderNumber.Substring(4), a.BackendRequestId);
                // The edited previous certificate is also what the new flow's pages read.
                Assert.Equal("General Secondary Certificate", (string)data["previousCertificates"][0]["title"]);
                // The countries keep their Configuration ids, Egypt then Jordan, in their original
                // order.
                Assert.Equal(new[] { Egypt, Jordan }, data["previousCertificates"].AsArray().Select(x => (string)x["countryId"]));
                Assert.Equal("Bachelor of Structural Engineering", (string)data["certificateDetails"]["title"]);
                // The older flow's own PreviousCertList holds the same edited title.
                Assert.Equal("General Secondary Certificate", (string)data["PreviousCertList"][0]["CertificateTitle"]);
                Assert.Equal(new[] { "degree.pdf", "transcript.pdf" }, data["Attachments"].AsArray().Select(x => (string)x["FileType"]));
            }
        }

        [Fact]
        public void FollowUpEditsTheApplicationAndAddsACertificateThroughTheOlderFlow()
        {
            var app = SignedInWithDraft(out var a);
            // The follow-up service is picked by its name rather than by its index.
            app.Do("tap btn_allservice", "pick VerticalServiceLayout Equivalency application follow-up");
            // The summary lists the draft's certificate together with its study level.
            Assert.Contains("Certificate | Bachelor of Civil Engineering | Study level | Bachelor", app.Do("tap btn_startservice"));
            Assert.Contains("entry StudentName: \"Mariam Salem\" (Name) (disabled)", app.Do("tap 2 1 Edit"));
            // back leaves the read-only edit page, and Add certificate opens an empty certificate
            // form.
            app.Do("back", "tap 2 1 Add certificate", "pick pickerCountry 1", "type entryCertIssueInstitue Khalifa University", "tap btnPublic",
                "type entryCertificateName Master of Structural Engineering", "pick pickerCertificateLevel Master", "pick pickerExamCountry 1", "pick pickerStudyArea 1",
                "type entryMajor Civil Engineering", "type entryThesis Seismic design", "pick pickerStudyType 1", "tap btnSelfFunded", "type entrySponsoringAuthority Self",
                "type entrySemesters 4", "type entryYears 2", "type entryStartYear 2020", "type entryGraduationYear 2022");
            Assert.Contains("The draft has been saved.", app.Do("tap btnSave"));
            // The saved Master certificate now appears in the summary.
            Assert.Contains("Certificate | Master of Structural Engineering | Study level | Master", app.Do("tap btnConfirm", "back"));
        }
    }
}
