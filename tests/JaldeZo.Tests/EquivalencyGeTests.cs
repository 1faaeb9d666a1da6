/*
 * Drives the signed-in app through the school-level equivalency services from start to finish. It
 * checks both the screens shown and the AppSession.Store records those services leave behind. Each
 * test signs in with SignedIn, walks a service with AppSession.Do command strings, and then finds
 * the matching ServiceApplication with Last, always under the store's lock. Steps, Attach and
 * SchoolAndCertificate hold command sequences shared by several tests, and their commands must run
 * in the given order because each acts on the screen the previous one left. Some tests change
 * stored state directly, then call Restart or sign in again to see how the app shows it.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    // School-level (general education) equivalency: the school certificate request and the four EquivalencyGE services.
    public class EquivalencyGeTests
    {
        /// <summary>
        /// Status value the resubmission test writes straight into a stored application, after
        /// which a new session offers Resubmit for it.
        /// </summary>
        const int Returned = 116020000;

        /// <summary>
        /// Runs the language, login and all-services taps in this order, so every caller starts on
        /// the service catalogue as the demo user.
        /// </summary>
        static AppSession SignedIn()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login", "tap btn_allservice");
            return app;
        }

        /// <summary>
        /// Creates the data folder (no effect if it already exists) and writes two small text files
        /// into it. Callers rely on the order: index 0 is the certificate and index 1 the
        /// transcript. The Bachelor's test checks that same order in the stored attachments.
        /// </summary>
        static string[] Files(AppSession app)
        {
            Directory.CreateDirectory(app.DataFolder);
            var files = new[] { Path.Combine(app.DataFolder, "certificate.pdf"), Path.Combine(app.DataFolder, "transcript.jpg") };
            // Writing again overwrites an existing file, so calling Files more than once in a
            // session leaves the same content.
            foreach (var f in files)
                File.WriteAllText(f, "scan of " + Path.GetFileName(f));
            return files;
        }

        static ServiceApplication Last(string product) => Last(a => a.ProductNumber == product);

        /// <summary>
        /// Enumerable.Last returns the final matching entry of Applications and throws
        /// InvalidOperationException when nothing matches, which fails the calling test.
        /// </summary>
        static ServiceApplication Last(System.Func<ServiceApplication, bool> where)
        {
            // Every Store access in these tests takes this lock, so the enumeration does not
            // overlap another locked access.
            lock (AppSession.Store)
                return AppSession.Store.Applications.Last(where);
        }

        /// <summary>
        /// Counts stored documents whose ApplicationId equals the application's Id. The Grade 12
        /// and transfer tests expect 2, one for each file Attach uploads.
        /// </summary>
        static int Documents(ServiceApplication a)
        {
            lock (AppSession.Store)
                return AppSession.Store.Documents.Count(d => (string)d["ApplicationId"] == a.Id);
        }

        // The number of the element printed just before the line holding text (the tappable row of a label).
        static int Before(string screen, string text)
        {
            // First throws when no printed line contains the text, so the label must be on the
            // screen passed in. Only the first matching line is used.
            var line = screen.Split('\n').First(l => l.Contains(text));
            // Reads the characters between the first character and the first ']' as the element
            // number and subtracts one. For example, "[9] label \"Resubmit\"" gives 9 - 1 = 8, the
            // element printed just before it.
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1)) - 1;
        }

        // Card n of the catalogue, the applicant's step (nationality, mobile code and passport), the certificate's step.
        static string Steps(AppSession app, string card, params string[] certificate)
        {
            // Fills the applicant step and leaves it with btnContinue, so the certificate commands
            // that follow act on the next step.
            app.Do("pick VerticalServiceLayout " + card, "tap btn_startservice", "pick pickerNationality 2", "pick pickerMobileCode 3", "type entryMobile 501234567",
                "type entryPassport P1234567", "tap btnContinue");
            // Returns the screen after the certificate step, although every caller in this file
            // ignores it.
            return app.Do(certificate);
        }

        // The attachments' step: certificate and transcript, the declaration, then submit.
        static string Attach(AppSession app)
        {
            // tap 4 and tap 8 are the element numbers of the two upload rows. Each tap is followed
            // by the file it receives, certificate first, and then the declaration is ticked
            // before btn_continue submits.
            var files = Files(app);
            return app.Do("tap 4", "file " + files[0], "tap 8", "file " + files[1], "tap CheckBox_Condition", "tap btn_continue");
        }

        // The school certificate request's steps 2 and 3, up to its first upload's file.
        static readonly string[] SchoolAndCertificate =
        {
            "type 4 Al Noor School", "type 6 Jordan", "pick 8 2", "tap 13", "type entryWhomToSubmit University of Sharjah", "type entryGraduateYear 2022",
            "type entryCertificateName Secondary School Certificate", "tap btnSecondary", "type entryCertificateSchoolName Al Noor School",
            "pick pickerGradeLevel 12", "tap btnForStudy", "pick pickerPickUp 1", "tap btnUpload", "answer Files"
        };

        /// <summary>
        /// Takes the Bachelor's request through all three steps and checks what was stored. It then
        /// follows the request through confirmation, the payment hand-off and a read-only view in a
        /// second session.
        /// </summary>
        [Fact]
        public void SchoolCertificateEquivalencyIsSubmittedWithItsAttachments()
        {
            var app = SignedIn();
            var files = Files(app);
            app.Do("pick VerticalServiceLayout Equivalency of Bachelor's Degree", "tap btn_startservice", "type entryStudentNumber 784123", "type entryFatherName Ahmed",
                "type entryContactNo 0501234567", "pick dateofBirthEntry 2005-03-04", "pick pickerNationality 2", "pick pickerGender 2", "tap btnContinue");
            // The shared sequence ends on the upload source prompt answered with Files, so the
            // next command must be the file to upload.
            app.Do(SchoolAndCertificate);
            // The second upload answers Gallery instead, yet both files reach the stored
            // attachments in the order they were given.
            app.Do("file " + files[0], "tap btnUpload", "answer Gallery", "file " + files[1]);
            var screen = app.Do("tap btnContinue");
            // The newest application for this service id supplies the BackendRequestId that the
            // confirmation text must contain.
            var a = Last(x => x.ServiceId == "svc-6605");
            Assert.Contains("Your request number is: " + a.BackendRequestId, screen);
            // The answers are kept as JSON text, so each field is read by key from DraftJson.
            var data = JsonNode.Parse(a.DraftJson);
            Assert.Equal("2", (string)data["zoneId"]);
            Assert.Equal(new[] { "certificate.pdf", "transcript.jpg" }, data["attachments"].AsArray().Select(x => (string)x["fileName"]));
            // Confirming leads to the happiness meter. Navigating its browser then shows the
            // application number, and proceeding to pay puts the stored OrderNumber in the payment
            // address.
            Assert.Contains("HappinessMeterView", app.Do("tap btnConfirm"));
            Assert.Contains("Application number: " + a.BackendRequestId, app.Do("go browser https://www.google.com/"));
            Assert.Contains("gateway/pay?order=" + a.OrderNumber, app.Do("tap btnProceedToPay"));
            screen = app.Do("tap 4");
            Assert.Contains("applicationId \"" + a.BackendRequestId + "\"", screen);
            Assert.Contains("Equivalency of Bachelor's Degree", screen);
            // Reaching the payment page does not mark the stored application as paid.
            Assert.False(a.ApplicationPaid);
            // Viewed from In progress, read-only to its last step.
            var view = SignedIn();
            Assert.Contains("titeltext \"Equivalency certificate\"", view.Do("back", "tap btn_activeServices", "tap requestList 1", "tap btnView"));
            // tap 13 reaches the certificate step, and the missing btnUpload shows that the view
            // cannot add files.
            Assert.DoesNotContain("btnUpload", view.Do("tap btnContinue", "tap 13"));
        }

        [Fact]
        public void MastersEquivalencyChecksTheApplicantsFieldsThenIsViewedAsTheMasters()
        {
            var app = SignedIn();
            // Continuing with every field empty reports the student number first. Each message is
            // dismissed with btnConfirm before typing again.
            Assert.Contains("Please enter Student number", app.Do("pick VerticalServiceLayout Equivalency of Master's Degree", "tap btn_startservice", "tap btnContinue"));
            app.Do("tap btnConfirm", "type entryStudentNumber 784123", "type entryFatherName Ahmed", "pick dateofBirthEntry 2005-03-04", "pick pickerNationality 2",
                "pick pickerGender 2", "type entryContactNo 1234567");
            // The seven-digit contact number is rejected here, while the ten-digit one typed next
            // lets the user reach EquivalenceStep2.
            Assert.Contains("Please enter a valid mobile number.", app.Do("tap btnContinue"));
            Assert.Contains("EquivalenceStep2", app.Do("tap btnConfirm", "type entryContactNo 0501234567", "tap btnContinue"));
            app.Do(SchoolAndCertificate);
            app.Do("file " + Files(app)[0]);
            Assert.Contains("Your request number is", app.Do("tap btnContinue"));
            // Viewed from My applications as the Master's, with no Submit.
            var view = SignedIn();
            // back first leaves the catalogue that SignedIn opens, so the menu can be reached.
            var screen = view.Do("back", "tap Menu", "tap btnMyApplications", "tap applicationList 1 Details", "tap View");
            Assert.Contains("titeltext \"Certificate equivalency - General education\"", screen);
            // Nationality index 2, picked on the first step, is shown as Egypt in the view.
            Assert.Contains("lblNationality \"Egypt\"", screen);
            screen = view.Do("tap btnContinue", "tap 13");
            Assert.DoesNotContain("btnContinue", screen);
            // The choices made in SchoolAndCertificate, btnForStudy and pick-up index 1, come back
            // as these texts in the read-only view.
            Assert.Contains("btnForStudy \"For study\" (o)", screen);
            Assert.Contains("lblPickUp \"School of the student\"", screen);
        }

        [Fact]
        public void Grade12InsideTheUaeIsSubmittedThenResubmittedWhenReturned()
        {
            var app = SignedIn();
            Steps(app, "Equivalency of School Certificates Issued Inside the UAE", "pick pickerEmirate Dubai", "pick pickerSchool 2", "pick pickerLanguage English", "type entryTitle Grade 12 Certificate",
                "pick pickerCurriculum British", "type entryStudentId 55501", "type entryYearFrom 2010", "type entryYearEnd 2023", "tap btnContinue");
            Assert.Contains("HappinessMeterView", Attach(app));
            var a = Last("109.12.022.000");
            Assert.Equal(RoutesEquivalency.Submitted, a.Status);
            Assert.Equal(2, Documents(a));
            Assert.Equal("Dubai International Academy", (string)JsonNode.Parse(a.DraftJson)["CertificateDetail"]["EducationalInstituteName"]);
            // The status is set directly under the store lock. After Restart, the application is
            // listed with a Resubmit action.
            lock (AppSession.Store)
                a.Status = Returned;
            app = app.Restart();
            // headerList 6 is the group that lists the returned application, and its details
            // screen is kept so Before can search it.
            var menu = app.Do("tap Menu", "tap btnMyApplications", "tap headerList 6", "tap applicationList 1 Details");
            // The Resubmit label is not itself the tappable element, so Before returns the number
            // of the row printed just before it.
            var screen = app.Do("tap " + Before(menu, "label \"Resubmit\""));
            Assert.Contains("btn_resubmit \"Resubmit\"", screen);
            // The declaration must be ticked again before btn_resubmit, after which the stored
            // status returns to Submitted.
            Assert.Contains("ServiceConfirmationPage", app.Do("tap CheckBox_Condition", "tap btn_resubmit"));
            Assert.Equal(RoutesEquivalency.Submitted, Last("109.12.022.000").Status);
        }

        [Fact]
        public void StudyCertificateOutsideTheUaeIsSubmitted()
        {
            var app = SignedIn();
            Steps(app, "Equivalency of School Certificates Issued Outside the UAE", "pick pickerCountry Jordan", "type entrySchoolName Amman Secondary School", "pick pickerLanguage Arabic",
                "type entryTitle General Secondary Certificate", "pick pickerCurriculum Other", "type entryOtherCurriculum Jordanian", "type entryYearFrom 2008",
                "type entryYearEnd 2021", "tap btnContinue");
            Assert.Contains("HappinessMeterView", Attach(app));
            var a = Last("109.12.021.000");
            Assert.Equal(RoutesEquivalency.Submitted, a.Status);
            // When the curriculum is Other, the free text typed into entryOtherCurriculum is what
            // gets stored as Curriculum.
            Assert.Equal("Jordanian", (string)JsonNode.Parse(a.DraftJson)["CertificateDetail"]["Curriculum"]);
        }

        [Fact]
        public void ChildsDraftIsReopenedWithTheChildsDetails()
        {
            var app = SignedIn();
            // pickerRequestType 2 switches to a child or sibling request, whose holder name starts
            // empty.
            app.Do("pick VerticalServiceLayout Equivalency of School Certificates Issued Outside the UAE", "tap btn_startservice", "pick pickerRequestType 2");
            Assert.Contains("entryHolderName: \"\"", app.Screen);
            app.Do("type entryHolderName Omar Sara Al Mansoori", "pick pickerNationality 2", "type entryEmiratesId 784201512345671", "type entryPassport P7654321",
                "type entryEmail omar.child@edu.example", "pick pickerMobileCode 3", "type entryMobile 501234567", "tap btnSaveDraft", "tap btnConfirm");
            app = app.Restart();
            var menu = app.Do("tap Menu", "tap btnMyApplications", "tap headerList 3", "tap applicationList 1 Details");
            var screen = app.Do("tap " + Before(menu, "label \"Edit\""));
            Assert.Contains("pickerRequestType \"Request type\": \"Child or sibling\"", screen);
            Assert.Contains("entryHolderName: \"Omar Sara Al Mansoori\"", screen);
            Assert.Contains("entryEmiratesId: \"784201512345671\"", screen);
            Assert.Contains("entryPassport: \"P7654321\"", screen);
            Assert.Contains("entryEmail: \"omar.child@edu.example\"", screen);
        }

        [Fact]
        public void TransferInsideTheUaeIsSubmitted()
        {
            var app = SignedIn();
            Steps(app, "Equivalency of School Transfer Certificates Inside the UAE", "pick pickerEmirate Abu Dhabi", "pick pickerSchool 2", "pick pickerLanguage English", "type entryTitle Grade 9 Transfer Certificate",
                "pick pickerCurriculum American", "type entryStudentId 77001", "type entryYearFrom 2015", "type entryYearEnd 2024", "tap btnContinue");
            Assert.Contains("HappinessMeterView", Attach(app));
            var a = Last("109.12.024.000");
            Assert.Equal(RoutesEquivalency.Submitted, a.Status);
            // Two documents are stored, one for each file that Attach uploads.
            Assert.Equal(2, Documents(a));
        }

        [Fact]
        public void TransferFromOutsideTheUaeIsSubmitted()
        {
            var app = SignedIn();
            Steps(app, "Equivalency of School Transfer Certificates from Outside the UAE", "pick pickerCountry United Kingdom", "type entrySchoolName Leeds Grammar School", "pick pickerLanguage English",
                "type entryTitle Year 10 Transfer Certificate", "pick pickerCurriculum British", "type entryYearFrom 2016", "type entryYearEnd 2025", "tap btnContinue");
            Assert.Contains("HappinessMeterView", Attach(app));
            var a = Last("109.12.023.000");
            Assert.Equal(RoutesEquivalency.Submitted, a.Status);
            // For transfers from outside the UAE, the typed school name is what gets stored as
            // EducationalInstituteName.
            Assert.Equal("Leeds Grammar School", (string)JsonNode.Parse(a.DraftJson)["CertificateDetail"]["EducationalInstituteName"]);
        }

        [Fact]
        public void GradeTwelveStepsCheckTheEmailTheSchoolTheYearsAndTheAttachments()
        {
            var app = SignedIn();
            app.Do("pick VerticalServiceLayout Equivalency of School Certificates Issued Inside the UAE", "tap btn_startservice", "pick pickerNationality 2", "pick pickerMobileCode 3", "type entryPassport P1234567",
                "type entryEmail demo-at-edu.example");
            // An address without an at sign fails the email check on the first step.
            Assert.Contains("Please enter a valid email address.", app.Do("tap btnContinue"));
            app.Do("tap btnConfirm", "type entryEmail demo@edu.example", "tap btnContinue");
            // Ajman offers no schools here, so the school picker stays empty until another emirate
            // is picked.
            Assert.Contains("pickerSchool \"School\": none (0 items)", app.Do("pick pickerEmirate Ajman"));
            Assert.Contains("Khalifa Secondary School", app.Do("pick pickerEmirate Abu Dhabi", "pick pickerSchool 2"));
            app.Do("pick pickerLanguage English", "type entryTitle Grade 12 Certificate", "pick pickerCurriculum British", "type entryStudentId 55501",
                "type entryYearFrom 2023", "type entryYearEnd 2010");
            // A start year later than the end year is rejected, here 2023 against 2010.
            Assert.Contains("The study start year cannot be later than the graduation year.", app.Do("tap btnContinue"));
            app.Do("tap btnConfirm", "type entryYearFrom 2010", "type entryYearEnd 2023", "tap btnContinue", "tap 4", "file " + Files(app)[0], "tap CheckBox_Condition");
            // Only the certificate was uploaded, so submitting asks for the transcript. Dismissing
            // the message keeps the user on GEInside12GradeStep3.
            Assert.Contains("Please upload Transcript", app.Do("tap btn_continue"));
            Assert.Contains("GEInside12GradeStep3", app.Do("tap btnConfirm"));
        }
    }
}
