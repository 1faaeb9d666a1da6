/*
 * Drives each attestation service the way a user would, through AppSession's renderer commands,
 * then checks both the final screen text and what the shared server Store recorded. Start signs
 * the demo account in and opens a named catalogue card. Pdf writes a file for the "file" command,
 * and the test later looks up that file's name through HasDocument. Every test opens a new session
 * with an empty data folder, but the Store is static and keeps the applications of earlier tests,
 * so Latest takes the last matching one.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    // Attestations: school certificates, higher-education certificates, continuing students, teaching staff.
    public class AttestationTests
    {
        // The demo user signs in, opens the service's card from the catalogue and starts the service.
        static AppSession Start(string service)
        {
            var app = AppSession.Start();
            var screen = app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login");
            // Sign-in can finish after the login command returns, so the screen is re-rendered
            // with "show" up to 10 times until the all-services button appears; if it never does,
            // the loop just ends and the following tap is what fails.
            for (int i = 0; i < 10 && !screen.Contains("btn_allservice"); i++)
                screen = app.Do("show");
            // The catalogue prints its rows as indented lines of the form `  N: "name"`; with
            // Multiline, ^ matches at each line, and group 1 captures the row number. Regex.Escape
            // lets dots or brackets in the service name match literally. For example, a line `  3:
            // "Student Academic Record"` gives "3".
            var item = Regex.Match(app.Do("tap btn_allservice"), @"^\s+(\d+): """ + Regex.Escape(service) + @"""", RegexOptions.Multiline);
            // The list can still be loading, so the screen is re-read with "show" up to 10 more
            // times until the row is found.
            for (int i = 0; i < 10 && !item.Success; i++)
                item = Regex.Match(app.Do("show"), @"^\s+(\d+): """ + Regex.Escape(service) + @"""", RegexOptions.Multiline);
            // The captured row number selects the card in VerticalServiceLayout, and
            // btn_startservice then opens the service's first page.
            app.Do("tap VerticalServiceLayout " + item.Groups[1].Value, "tap btn_startservice");
            return app;
        }

        /// <summary>
        /// Writes a small text file that begins with a PDF header to the temp folder, overwriting
        /// any earlier copy, and returns its full path for the renderer's "file" command; the
        /// stored document keeps only the file name, e.g. "transcript.pdf".
        /// </summary>
        static string Pdf(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), name + ".pdf");
            File.WriteAllText(path, "%PDF-1.4 " + name);
            return path;
        }

        /// <summary>
        /// Finds the newest application of the product owned by the demo account, or null when
        /// there is none. The lock matches the Store's own locking, since the server writes to it
        /// from its request threads; Owner?. skips applications with no owner.
        /// </summary>
        static ServiceApplication Latest(string product)
        {
            lock (AppSession.Store)
                return AppSession.Store.Applications.LastOrDefault(a => a.ProductNumber == product && a.Owner?.Email == "demo@edu.example");
        }

        /// <summary>
        /// A document belongs to the application when its "ApplicationId" text equals the
        /// application's Id and its "FileName" equals the given name.
        /// </summary>
        static bool HasDocument(ServiceApplication a, string file)
        {
            lock (AppSession.Store)
                return AppSession.Store.Documents.Any(d => Store.Text(d, "ApplicationId") == a.Id && Store.Text(d, "FileName") == file);
        }

        [Fact]
        public void SchoolCertificateAttestationEndsAtTheUnpaidPayment()
        {
            var app = Start("Attestation of General Education Certificates");
            // "tap 8" and similar commands address controls by number rather than by name; the
            // attachment and the acknowledgement must be in place before the last continue, or
            // validation stops the flow.
            app.Do("tap btn_continue", "pick requestType 1", "pick educationalZone 2", "type schoolName Al Noor School", "pick grade 3",
                "pick certificateType 1", "pick academicYear 2", "tap btn_continue", "tap 8", "file " + Pdf("school-certificate"), "tap acknowledge");
            // The payment step is left unpaid: only the gateway URL is checked, so the stored
            // application must still be unpaid further down.
            Assert.Contains("gateway/pay?order=", app.Do("tap btn_continue"));
            var a = Latest("109.12.003.000");
            Assert.Contains("Al Noor School", a.DraftJson);
            Assert.True(HasDocument(a, "school-certificate.pdf"));
            // The screen after "tap 4" is the confirmation, which must show the pending status
            // together with the request number the server assigned.
            var confirmation = app.Do("tap 4");
            Assert.Contains("Pending payment", confirmation);
            Assert.Contains(a.BackendRequestId, confirmation);
            Assert.False(a.ApplicationPaid);
        }

        [Fact]
        public void HigherEducationAttestationEndsAtTheUnpaidPaymentAndIsReopened()
        {
            var app = Start("Attestation of Higher Education Certificates");
            // Numbers as targets pick or type into controls by position; the years, student
            // number, nationality and passport fields all have to be filled before continuing.
            app.Do("pick 2 3", "pick 3 1", "pick 4 1", "pick 5 1", "pick 6 1", "pick 7 1", "type 9 2015", "type 11 2019", "type 13 S12345",
                "pick 14 1", "tap 16", "pick nationality 2", "type passportNumber P1234567", "tap btn_continue", "tap 4",
                "file " + Pdf("graduation-certificate"), "tap CheckBox_Condition");
            Assert.Contains("gateway/pay?order=", app.Do("tap btn_continue"));
            var a = Latest("109.12.004.000");
            Assert.Contains("P1234567", a.DraftJson);
            Assert.True(HasDocument(a, "graduation-certificate.pdf"));
            Assert.Contains("Pending payment", app.Do("tap 4"));
            // Reopens the same application from All applications by searching for its request
            // number, opens its details and then its data view, where the picked options appear
            // under their labels.
            var view = app.Do("tap 13", "tap lblAllApplications", "type searchBar " + a.BackendRequestId, "tap applicationList 1 Details", "tap 11");
            Assert.Contains("\"Study level\": \"Bachelor\"", view);
            Assert.Contains("\"Study area\": \"Business\"", view);
            Assert.Contains("\"Concentration\": \"Finance\"", view);
        }

        [Fact]
        public void ContinuingStudentAttestationIsSubmitted()
        {
            var app = Start("Attestation for Continuing Higher Education Students");
            app.Do("type idNumber 784-2001-1234567-1", "tap btn_continue", "pick institute 2", "pick studyLevel 2", "pick major 2",
                "pick concentration 2", "type numberOfDocuments 2", "type studentId S2020123", "pick purpose 2", "tap btn_continue",
                "pick 6 2", "type 8 Khalifa University");
            // The happiness meter appears only after a successful submission, so it stands in for
            // a success check before the Store is read.
            Assert.Contains("HappinessMeterView", app.Do("tap btn_continue"));
            var a = Latest("109.12.006.000");
            Assert.NotNull(a.SubmitDate);
            Assert.Contains("S2020123", a.DraftJson);
            // After the payment browser navigates away, the screen shows the application number,
            // and btnProceedToPay must then open the gateway with this application's order number.
            Assert.Contains("Application number: " + a.BackendRequestId, app.Do("go browser https://www.google.com/"));
            Assert.Contains("gateway/pay?order=" + a.OrderNumber, app.Do("tap btnProceedToPay"));
        }

        [Fact]
        public void TeachingStaffAttestationIsSubmittedWithItsDocuments()
        {
            var app = Start("Attestation for Higher Education Teaching Staff");
            // Each document row is added by picking its type, attaching a file through the "Files"
            // answer and tapping the add button, so the draft ends up with two entries.
            app.Do("type idNumber 784-2001-1234567-1", "tap btn_continue", "pick 4 3", "type 7 2", "tap btn_continue",
                "pick 5 2", "tap 6", "answer Files", "file " + Pdf("transcript"), "pick 5 3", "type 7 Experience letter", "tap 8", "answer Files",
                "file " + Pdf("experience-letter"));
            Assert.Contains("HappinessMeterView", app.Do("tap 9"));
            var a = Latest("109.12.005.000");
            Assert.NotNull(a.SubmitDate);
            Assert.Contains("Experience letter", a.DraftJson);
            Assert.Contains("transcript.pdf", a.DraftJson);
            app.Do("go browser https://www.google.com/");
            Assert.Contains("gateway/pay?order=" + a.OrderNumber, app.Do("tap btnProceedToPay"));
            // "tap 4" must lead to a screen that carries the request number as applicationId.
            Assert.Contains("applicationId \"" + a.BackendRequestId + "\"", app.Do("tap 4"));
        }

        [Fact]
        public void SchoolAndHigherEducationAttestationsAskForTheMissingFields()
        {
            // Each expected message is in a dialog, and btnConfirm closes it before the missing
            // field is filled and the flow goes on.
            var app = Start("Attestation of General Education Certificates");
            app.Do("tap btn_continue", "pick requestType 1", "pick educationalZone 2", "type schoolName Al Noor School", "pick grade 3", "pick certificateType 1");
            Assert.Contains("Please enter Academic year", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "pick academicYear 2", "tap btn_continue", "tap acknowledge");
            Assert.Contains("Please attach School certificate", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm");

            app = Start("Attestation of Higher Education Certificates");
            app.Do("pick 2 3", "pick 3 1", "pick 4 1", "pick 5 1", "pick 6 1", "pick 7 1", "type 9 2015", "type 11 2019", "type 13 S12345");
            Assert.Contains("Please select Previous study level", app.Do("tap 16"));
            app.Do("tap btnConfirm", "pick 14 1", "tap 16");
            Assert.Contains("Please select Nationality", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "pick nationality 2");
            Assert.Contains("Please enter Passport number", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "type passportNumber P1234567", "tap btn_continue", "tap CheckBox_Condition");
            Assert.Contains("Please upload Graduation certificate", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm"); // the command ends: a dialog left open would keep the next session's taps waiting
        }

        [Fact]
        public void ContinuingStudentAndTeachingStaffRulesRejectMistakes()
        {
            var app = Start("Attestation for Continuing Higher Education Students");
            Assert.Contains("Please enter a valid Emirates ID.", app.Do("tap btn_continue"));
            // The name is typed as spaces only, so the field is not empty but still counts as
            // missing.
            app.Do("tap btnConfirm", "type applicantName  ");
            Assert.Contains("Please enter Applicant name", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "type applicantName Sara Ahmed", "type idNumber 784-2001-1234567-1", "tap btn_continue", "pick institute 2");
            Assert.Contains("Please enter Study level", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm");

            app = Start("Attestation for Higher Education Teaching Staff");
            app.Do("type idNumber 784-2001-1234567-1", "tap btn_continue");
            Assert.Contains("Please enter Institution", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "pick 4 3", "type 7 2", "tap btn_continue");
            Assert.Contains("Please enter Document type", app.Do("tap 6"));
            // Do returns only the last screen: btnConfirm closes the previous dialog and "tap 9"
            // then tries to add a row without a file.
            Assert.Contains("An attachment is required.", app.Do("tap btnConfirm", "tap 9"));
            app.Do("tap btnConfirm");
        }

        [Fact]
        public void OlderGraduateAttestationIsSubmittedThroughItsThreeSteps()
        {
            var app = Start("Student Graduation Attestation");
            Assert.Contains("Please enter the educational establishment.", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "pick Institute_picker 1", "pick StudyLevel_picker 1", "pick Major_picker 1", "type graduatedYear 2020",
                "type studentId S2016001", "type numberOfDocuments 2");
            // The two location choices behave as a radio pair: after tapping outsideUAE, insideUAE
            // is drawn unselected, "( )".
            Assert.Contains("insideUAE \"Inside the UAE\" ( )", app.Do("tap outsideUAE"));
            app.Do("tap btn_continue", "type previousInstituteName Al Ain College",
                "pick previousStudyLevel 1", "type previousMajorName Physics", "pick transferCountry 3", "tap btn_continue", "type applicantName Sara Ahmed");
            // Gender works the same way: after tapping female, male is drawn unselected.
            Assert.Contains("male \"Male\" ( )", app.Do("tap female"));
            app.Do("pick nationality 1", "type idNumber 784200112345678", "pick mobileCode 1", "type mobileNumber 1234567", "pick emirate 1");
            Assert.Contains("HappinessMeterView", app.Do("tap btn_submit"));
            var a = Latest("109.12.002.000");
            // The application's fields are read under the Store lock, the same as in the helpers.
            lock (AppSession.Store)
            {
                Assert.NotNull(a.SubmitDate);
                Assert.StartsWith("REQ-", a.BackendRequestId);
                Assert.Contains("Al Ain College", a.DraftJson);
                Assert.Contains("\"purposeOfAttestation\":2", a.DraftJson);
                Assert.Contains("\"genderId\":2", a.DraftJson);
            }
            // Restart keeps the data folder, so the app comes back signed in, and My applications
            // must list the request with its status and service name.
            Assert.Contains(a.BackendRequestId + " | Submitted | Service name | Student Graduation Attestation", app.Restart().Do("tap Menu", "tap btnMyApplications"));
        }
    }
}
