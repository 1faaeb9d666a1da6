/*
 * Drives the app through scripted UI commands as EMSAT candidates, then checks both the rendered
 * screen text and the server's shared AppSession.Store. Start signs a candidate in and opens a
 * catalogue service. Last and the other lock-guarded reads inspect the store afterwards.
 * NewCandidate copies Omar's EMSAT record under a fresh e-mail, so a test can book subjects
 * without clashing with Omar's earlier bookings. Home and Book are reusable command sequences that
 * are concatenated into longer scripts. Every read or write of the store takes a lock on it,
 * because the same object is shared with the running server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    // Scholarship application and EMSAT exams, as the EMSAT candidate Omar (an Emirati user once signed in).
    public class ScholarshipEmsatTests
    {
        /// <summary>
        /// Default sign-in e-mail for Start and Last, and the key NewCandidate uses to find the
        /// EMSAT record it copies.
        /// </summary>
        const string Omar = "omar.student@edu.example";

        // Signs Omar (or another candidate) in and presses the start button of catalogue item n, completing the profile when asked.
        static AppSession Start(int service, string email = Omar, AppSession app = null)
        {
            // A session can be passed in. This lets a test call AppSession.Start and NewCandidate
            // first, and then sign the cloned candidate in on that same session.
            app ??= AppSession.Start();
            // Every candidate signs in with the same password, Emsat@1234. Catalogue item n is
            // addressed by its position in VerticalServiceLayout.
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Emsat@1234", "tap btn_login",
                "tap btn_allservice", "tap VerticalServiceLayout " + service, "show", "tap btn_startservice");
            // If the incomplete-profile alert appears, it is confirmed, the first emirate is
            // picked and saved, and start is pressed again. A complete profile skips this branch.
            if (app.Screen.Contains("Your profile is incomplete."))
                app.Do("tap btnConfirm", "pick pickerEmirate 1", "tap btnSave", "tap btn_startservice");
            return app;
        }

        /// <summary>
        /// Returns the newest application of the product owned by the e-mail, or null when there is
        /// none. A caller reading a property of a missing application then fails with a null
        /// reference rather than an assertion. Owner?. skips applications that have no owner.
        /// </summary>
        static ServiceApplication Last(string product, string email = Omar)
        {
            lock (AppSession.Store)
                return AppSession.Store.Applications.LastOrDefault(a => a.ProductNumber == product && a.Owner?.Email == email);
        }

        // A candidate of their own (Omar's EMSAT record under another e-mail and Emirates ID): their bookings take any subject.
        // The app's session must be started first (it starts the server).
        static string NewCandidate()
        {
            // The first eight hex characters of a new Guid make each call's e-mail distinct in the
            // store shared by all tests.
            var email = "emsat" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@edu.example";
            lock (AppSession.Store)
            {
                var candidates = AppSession.Store.Section("emsat");
                // Single requires exactly one record carrying Omar's e-mail. Clones get a new
                // e-mail, so repeated calls still find one match. DeepClone gives an independent
                // node that can be edited and added to the same array.
                var record = candidates.OfType<JsonObject>().Single(e => Store.Text(e["EmsatApplication"].AsObject(), "Email") == Omar).DeepClone();
                record["EmsatApplication"]["Email"] = email;
                // The Emirates ID is the fixed prefix plus eight digits from Next(10000000,
                // 99999999), whose upper bound is exclusive. For example, 12345678 gives the
                // 15-digit 784200812345678.
                record["EmsatApplication"]["EmiratesId"] = "7842008" + new Random().Next(10000000, 99999999);
                candidates.Add(record);
            }
            return email;
        }

        // From the payment page of a booking back to the home.
        static readonly string[] Home = { "tap 4", "tap btnBack", "tap btnBack", "back" };

        // A booking of the subject on the new-exam form.
        static string[] Book(string subject) =>
            new[] { "pick subjects " + subject, "pick dates 1", "pick zones 1", "pick centers 1", "pick shifts 1", "tap CheckBox_Condition", "tap btn_Submit" };

        /// <summary>
        /// Runs the scholarship service, catalogue item 27, through all its steps. It hits one
        /// validation stop, saves a draft, reopens it, attaches two documents and submits. Finally
        /// it checks that a second start is refused.
        /// </summary>
        [Fact]
        public void ApplyForAScholarshipFromADraftThenTheRuleRefusesASecond()
        {
            var app = Start(27);
            app.Do("tap agreeButton", "pick pApplicationTerm 1", "pick pScholarshipTransferStatus 1", "pick pAppliedScholarshipEarly 2",
                "pick pUnderELLATECScholarship 2", "pick pAcceptedInUniversity 1", "pick pCountryOfStudy 2", "pick pUniversityName 1",
                "pick pDegreeLevel Master", "pick pAnyLanguageProficiency 1", "pick pFieldOfStudy 1", "type eAdmissionOfferMajor Computing",
                "type eYearsOfStudy 2", "pick dStudyStartDate 2027-09-01", "pick dStudyExpectedGraduationDate 2029-06-30", "pick pAlreadyEnrolled 2",
                "type eGREScore 320", "pick 27 1", "type 29 7.5", "pick 31 2026-05-10", "tap btnAddLanguageTest", "pick 32 2", "type 34 100",
                "pick 36 2026-06-15", "type 40 John Smith", "type 42 Professor", "type 44 Imperial College", "type 46 john.smith@",
                "type 48 447700900123", "type 50 Mary Jones", "type 52 Lecturer", "type 54 Kings College", "type 56 mary.jones@kcl.example",
                "type 58 447700900456");
            // Referee 1's e-mail 'john.smith@' has no domain, so Continue stops with this alert.
            // The corrected address is typed after btnConfirm dismisses it.
            Assert.Contains("Please enter a valid Referee email 1", app.Do("tap btnContinue"));
            app.Do("tap btnConfirm", "type 46 john.smith@imperial.example", "tap btnContinue",
                "pick pAcademicYear 1", "type eNameArabic عمر خالد الحمادي", "type eNameEnglish Omar Khalid Hammadi", "pick pGender 1",
                "pick pNationalServiceStatus 1", "pick dDateOfBirth 2008-02-20", "type ePlaceOfBirth Abu Dhabi", "pick pPassportPlaceOfIssue 1",
                "pick dPassportDateOfIssue 2022-02-20", "pick dPassportDateOfExpiry 2032-02-19", "type ePassportUnifiedNo 123456789",
                "type eAlEdhbara 12345", "type eFamilyBookNo 4567", "type eFamilyId 789", "type eTownId 12", "pick pMaritalStatus Single",
                "tap btnContinue",
                "pick pAlternativeMobileCode 2", "type eAlternativeMobileNo 7654321", "pick pResidenceEmirate 1", "type eResidenceCity Abu Dhabi",
                "type eEmergencyContactName Khalid Hammadi", "pick pEmergencyContactRelationship 1", "pick pEmergencyContactMobileCode 1",
                "type eEmergencyContactMobileNo 1234567", "tap btnContinue",
                "pick 3 2", "tap 5",
                "pick pHighSchoolIssueCountry United Arab Emirates", "pick pHighSchoolSchoolType 1", "pick pHighSchoolStudySystem IB Diploma",
                "pick pHighSchoolSchoolNameInsideUAE 1", "pick pHighSchoolZone 1", "type eHighSchoolExitYear 2026", "pick pHighSchoolIsEqualized 1",
                "type eGraduationInstituteName Khalifa University", "pick pGraduationInstituteCountry United Arab Emirates", "pick pGraduationSponsor 1",
                "type eGraduationSpecialization Computer Engineering", "type eGraduationCumulativeGPA 3.6", "type eGraduationCompletionYear 2026",
                "pick pGraduationIsEqualized 1", "type 27 Mathematics", "type 30 7", "type 33 Physics", "type 36 6", "type 39 Chemistry",
                "type 42 6", "type 45 English", "type 48 7", "type 51 Arabic", "type 54 7", "type 57 Economics", "type 60 5", "tap btnContinue",
                "pick pAreYouEmployed 2");
            // Saving before the final submit leaves the newest scholarship application at
            // Store.Draft.
            Assert.Contains("The application has been saved successfully.", app.Do("tap btnSave"));
            Assert.Equal(Store.Draft, Last("109.10.039.000").Status);

            // Reopened from My applications, every step comes back.
            var screen = app.Do("tap btnConfirm", "tap btnClose", "tap lblAllApplications", "tap applicationList 1 Details", "tap 11");
            // The reopened draft shows picker choices as their option texts, such as the
            // university and the language test, beside typed values like the second referee's
            // e-mail.
            Assert.Contains("\"Imperial College London\"", screen);
            Assert.Contains("\"TOEFL\"", screen);
            Assert.Contains("\"mary.jones@kcl.example\"", screen);
            Assert.Contains("\"Omar Khalid Hammadi\"", app.Do("tap btnContinue"));
            Assert.Contains("\"Khalid Hammadi\"", app.Do("tap btnContinue"));
            // The third step is passed without checks. Tapping 5 on the next one shows the high
            // school fields.
            app.Do("tap btnContinue");
            screen = app.Do("tap 5");
            Assert.Contains("pHighSchoolZone \"High School Zone\": \"Abu Dhabi\"", screen);
            Assert.Contains("\"Economics\"", screen);
            Assert.Contains("\"No\"", app.Do("tap btnContinue"));
            // A small file starting with the PDF signature is written to the temp folder and
            // attached to two document slots below.
            var doc = Path.Combine(Path.GetTempPath(), "scholarship-doc.pdf");
            File.WriteAllText(doc, "%PDF-1.4 scholarship");
            app.Do("tap btnContinue");
            // Tapping 15 before anything is attached raises an alert naming the missing Passport
            // copy. The alert is confirmed before the files are added.
            Assert.Contains("Passport copy", app.Do("tap 15"));
            app.Do("tap btnConfirm", "tap 8", "file " + doc, "tap 12", "file " + doc, "tap 17");
            var submitted = Last("109.10.039.000");
            // Submission moves the status from Store.Draft to 116020001. The confirmation screen
            // then shows the backend request id.
            Assert.Equal(116020001, submitted.Status);
            Assert.Contains(submitted.BackendRequestId, app.Do("tap 3"));
            // Exactly two documents, one for each file command, are stored under the submitted
            // application's id.
            lock (AppSession.Store)
                Assert.Equal(2, AppSession.Store.Documents.Count(d => Store.Text(d, "ApplicationId") == submitted.Id));

            // Starting item 27 again while this application exists is refused with the in-progress
            // message.
            Assert.Contains("You already have a scholarship application in progress.",
                app.Do("tap next_view_Btn", "tap btn_allservice", "tap VerticalServiceLayout 27", "tap btn_startservice"));
        }

        /// <summary>
        /// The demo account signs in with its own password and is refused at the start button of
        /// item 27.
        /// </summary>
        [Fact]
        public void AScholarshipIsForUaeNationalsOnly()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login",
                "tap btn_allservice", "tap VerticalServiceLayout 27");
            Assert.Contains("This service is available to UAE nationals only.", app.Do("tap btn_startservice"));
        }

        /// <summary>
        /// Books a new exam, item 2, through the subject, date, zone, centre and shift pickers.
        /// Submit stays disabled until the terms check box is ticked.
        /// </summary>
        [Fact]
        public void BookANewEmsatExamThroughTheCascadeEndsAtTheUnpaidPayment()
        {
            var app = Start(2);
            var screen = app.Do("pick subjects Mathematics", "pick dates 1", "pick zones 1", "pick centers 1", "pick shifts 2");
            Assert.Contains("btn_Submit \"Submit\" (disabled)", screen);
            Assert.Contains("/gateway/pay?order=", app.Do("tap CheckBox_Condition", "tap btn_Submit"));
            // Reaching the gateway page does not mark the booking as paid.
            Assert.False(Last("109.10.020.000").ApplicationPaid);
            lock (AppSession.Store)
            {
                // The newest emsat-exam message from Omar carries the second shift that was picked
                // and the accepted terms. Store.Text reads both as text.
                var exam = AppSession.Store.Messages.Last(m => m.Kind == "emsat-exam" && m.Sender?.Email == Omar).Body;
                Assert.Equal("2", Store.Text(exam, "ShiftId"));
                Assert.Equal("true", Store.Text(exam, "AcceptedTermsAndConditions"));
            }
        }

        /// <summary>
        /// Item 4 opens on a page offering the QR code. Tapping 1 downloads EMSATCertificate.pdf
        /// into the session's data folder, and the file holds 1650.
        /// </summary>
        [Fact]
        public void ViewAndSaveMyGrade12Certificate()
        {
            var app = Start(4);
            Assert.Contains("View QR code", app.Screen);
            Assert.Contains("The file has been downloaded successfully.", app.Do("tap 1", "show"));
            var pdf = Path.Combine(app.DataFolder, "EMSATCertificate.pdf");
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            Assert.Contains("1650", File.ReadAllText(pdf));
            // Confirming the download alert opens the saved file, which is shown as a web: path.
            Assert.Contains("web: " + pdf, app.Do("tap btnConfirm"));
            // A download through item 3 ends in a cached image control once its alert is
            // confirmed.
            Assert.Contains("The file has been downloaded successfully.", app.Do("tap 3", "tap 3", "show"));
            Assert.Contains("cachedimagecontrol (image)", app.Do("tap btnConfirm"));
        }

        /// <summary>
        /// Item 5 grants institutions access to the results. Tapping add (5) with no institution
        /// picked gives a validation alert.
        /// </summary>
        [Fact]
        public void PermitTwoInstitutionsToSeeMyResults()
        {
            var app = Start(5);
            Assert.Contains("Please enter Educational institution", app.Do("tap 5"));
            // Two different institutions added in turn give a list of two items.
            var screen = app.Do("tap btnConfirm", "pick 3 Khalifa University", "tap 5", "pick 3 Higher Colleges of Technology", "tap 5");
            Assert.Contains("ListLayout: 2 items", screen);
            Assert.Contains("Higher Colleges of Technology", screen);
            // Removed by its delete icon: the server keeps the list posted last, the empty one too.
            Assert.Contains("1: \"Higher Colleges of Technology\"", app.Do("tap ListLayout 1 ic_delete", "tap btnConfirm"));
            // Deleting the first entry posts the remaining list. The newest emsat-permit message
            // from Omar therefore holds only institute "3".
            lock (AppSession.Store)
                Assert.Equal("[\"3\"]", AppSession.Store.Messages.Last(m => m.Kind == "emsat-permit" && m.Sender?.Email == Omar).Body["institutes"].ToJsonString());
            // Deleting the last entry still posts, and the list shows zero items.
            Assert.Contains("ListLayout: 0 items", app.Do("tap ListLayout 1 ic_delete", "tap btnConfirm"));
        }

        /// <summary>
        /// Item 1, the certificate for non-current grade 12 students, collects school details. Pay
        /// is blocked until an Emirates ID copy is attached in slot 7.
        /// </summary>
        [Fact]
        public void RequestTheNonCurrentGrade12CertificateWithAnAttachmentEndsAtTheUnpaidPayment()
        {
            var app = Start(1);
            var doc = Path.Combine(Path.GetTempPath(), "emsat-eid.pdf");
            File.WriteAllText(doc, "%PDF-1.4 eid");
            app.Do("tap btnContinue", "type eSchoolName Al Bateen Secondary School", "type eSisNumber 1234567", "pick pAcademicYear 2024-2025",
                "pick pGrade 1", "pick pZone Dubai", "tap btnContinue");
            Assert.Contains("Please attach Emirates ID copy", app.Do("tap btnPay"));
            Assert.Contains("/gateway/pay?order=", app.Do("tap btnConfirm", "tap 7", "file " + doc, "tap btnPay"));
            // The newest application of this product is unpaid. Its draft JSON holds the typed
            // school name, and its attachment is stored under its id with the original file name.
            var a = Last("109.12.017.000");
            Assert.False(a.ApplicationPaid);
            Assert.Contains("Al Bateen Secondary School", a.DraftJson);
            lock (AppSession.Store)
                Assert.Contains(AppSession.Store.Documents, d => Store.Text(d, "ApplicationId") == a.Id && Store.Text(d, "FileName") == "emsat-eid.pdf");
            // Saved to pay later (116020005), it is pending payment on its confirmation, in My applications and under its filter.
            Assert.Contains("applicationStatus \"Pending payment\"", app.Do("tap 4"));
            Assert.Contains(a.BackendRequestId + " | Pending payment | Service name | EmSAT Certificate for Non-current Grade 12 Students | Status description | Pending payment",
                app.Do("tap 13", "tap lblAllApplications"));
            // Picking Pending payment in the header filter still lists the request.
            Assert.Contains(a.BackendRequestId, app.Do("pick headerList Pending payment"));
        }

        /// <summary>
        /// Books Physics as a new exam, then returns through item 3 to book a retake of Physics.
        /// The retake form asks for the zone, centre and shift again.
        /// </summary>
        [Fact]
        public void BookPhysicsThenARetakeOfItEndsAtTheUnpaidPayment()
        {
            var app = Start(2);
            app.Do("pick subjects Physics", "pick dates 1", "pick zones 1", "pick centers 1", "pick shifts 1", "tap CheckBox_Condition", "tap btn_Submit",
                "tap 4", "tap btnBack", "tap btnBack", "tap VerticalServiceLayout 3", "tap btn_startservice", "pick subjects Physics", "pick dates 1", "tap CheckBox_Condition");
            // Submitting the retake with only the subject and date picked stops at an alert whose
            // body names the Educational zone field.
            Assert.Contains("lblBody \"Educational zone\"", app.Do("tap btn_Submit"));
            Assert.Contains("/gateway/pay?order=", app.Do("tap btnConfirm", "pick zones 1", "pick centers 1", "pick shifts 1", "tap btn_Submit"));
            Assert.False(Last("109.10.020.001").ApplicationPaid);
            // Among Omar's exam messages, the newest one with Retake true carries SubjectId 3, the
            // id that Physics bookings are sent with.
            lock (AppSession.Store)
                Assert.Equal("3", Store.Text(AppSession.Store.Messages.Last(m => m.Kind == "emsat-exam" && m.Sender?.Email == Omar && m.Body["Retake"]?.GetValue<bool>() == true).Body, "SubjectId"));
            // The booked retake is a scheduled exam in the active services.
            var screen = app.Do(Home.Concat(new[] { "tap btn_activeServices", "tap requestList 1", "tap btnView" }).ToArray());
            Assert.Contains("== EMSATScheduleExam ==", screen);
            Assert.Contains("\"Physics\"", screen);
        }

        /// <summary>
        /// Books English, edits its date from the in-progress list and checks that the new date
        /// appears on the schedule view.
        /// </summary>
        [Fact]
        public void EditABookedExamFromInProgressThenViewItsNewDate()
        {
            var app = Start(2);
            app.Do(Book("English").Concat(Home).Concat(new[] { "tap btn_activeServices", "tap requestList 1" }).ToArray());
            // The edit form opens on the booked date 2027-01-16. Picking 2027-02-20 and submitting
            // updates the schedule.
            Assert.Contains("picker pDate \"Test date\": \"2027-01-16\"", app.Do("tap btnEdit"));
            Assert.Contains("The schedule has been updated successfully.", app.Do("pick pDate 2027-02-20", "tap btnSubmit"));
            var screen = app.Do("tap btnConfirm", "tap btn_activeServices", "tap requestList 1", "tap btnView");
            Assert.Contains("== EMSATScheduleExam ==", screen);
            Assert.Contains("\"English\"", screen);
            Assert.Contains("\"2027-02-20\"", screen);
            // The schedule view joins the subject with 1650, and the shift with its time.
            Assert.Contains("\"English | 1650\"", screen);
            Assert.Contains("\"Morning 08:00\"", screen);
            // After the edit, the newest English booking's status reads 116020006.
            Assert.Equal(116020006, Last("109.10.020.000").Status);
        }

        /// <summary>
        /// Retake by number on a fresh candidate: an unknown number is refused, while the booked
        /// one opens the subject picker.
        /// </summary>
        [Fact]
        public void RetakeByApplicationNumberRefusesAnUnknownNumberAndTakesTheBookedOne()
        {
            var app = AppSession.Start();
            // NewCandidate runs after AppSession.Start, which starts the server. The same session
            // is then handed to Start so the cloned candidate signs in on it.
            var email = NewCandidate();
            Start(2, email, app);
            app.Do(Book("English").Concat(Home).Concat(new[] { "tap btn_activeServices", "tap requestList 1", "tap btnRetake" }).ToArray());
            // The retake form is prefilled with the backend request id minus its first four
            // characters. For example, REQ-000123 would give 000123.
            var number = Last("109.10.020.000", email).BackendRequestId.Substring(4);
            Assert.Contains("entry ApplicationNumber: \"" + number + "\"", app.Screen);
            Assert.Contains("There is no exam with this number to retake.", app.Do("type ApplicationNumber 999999", "tap Search"));
            Assert.Contains("picker pSubject", app.Do("tap btnConfirm", "type ApplicationNumber " + number, "tap Search"));
        }

        /// <summary>
        /// Books two subjects from one form for a fresh candidate and checks that both applications
        /// are kept with their own subject ids.
        /// </summary>
        [Fact]
        public void TwoBookingsFromOneFormAreKeptApart()
        {
            var app = AppSession.Start();
            var email = NewCandidate();
            Start(2, email, app);
            // Back from the payment page the form is new (its terms still accepted).
            app.Do(Book("Physics").Concat(new[] { "tap 4" }).Concat(Book("Chemistry").Except(new[] { "tap CheckBox_Condition" })).ToArray());
            // The candidate's two bookings are listed in store order with draft subject ids 3 and
            // 4, so the Chemistry booking did not overwrite the Physics one.
            lock (AppSession.Store)
                Assert.Equal(new[] { "3", "4" }, AppSession.Store.Applications.Where(a => a.Owner?.Email == email && a.ProductNumber == "109.10.020.000")
                    .Select(a => Store.Text(JsonNode.Parse(a.DraftJson).AsObject(), "subjectId")).ToArray());
        }

        /// <summary>
        /// An account without an EMSAT profile fills in the EMSAT registration before the booking
        /// form opens.
        /// </summary>
        [Fact]
        public void ACandidateNotYetRegisteredCompletesTheEmsatRegistrationThenBooks()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail mariam.student@edu.example", "type entryPassword Emsat@1234", "tap btn_login",
                "tap btn_allservice", "tap VerticalServiceLayout 2", "tap btn_startservice");
            if (app.Screen.Contains("Your profile is incomplete."))
                app.Do("tap btnConfirm", "pick pickerEmirate 1", "tap btnSave", "tap btn_startservice");
            Assert.Contains("Your EmSAT profile is not complete.", app.Screen);
            var photo = Path.Combine(Path.GetTempPath(), "emsat-photo.png");
            // These are the eight bytes of the PNG signature. The upload is then sent as a
            // data:image/png;base64 URI.
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 });
            // Saving with nothing picked raises the Category alert.
            Assert.Contains("Please select Category", app.Do("tap btnConfirm", "tap btn_save"));
            app.Do("tap btnConfirm", "pick category 1", "pick Emirates 1", "pick Institutes 1", "tap 6", "file " + photo, "tap btn_save");
            // The emsat-profile message carries this account's Emirates ID and the photo encoded
            // as base64.
            lock (AppSession.Store)
                Assert.Contains(AppSession.Store.Messages, m => m.Kind == "emsat-profile" && Store.Text(m.Body, "EmiratesId") == "784200711223344" && Store.Text(m.Body, "Photo").StartsWith("data:image/png;base64,"));
            // Once the registration is saved, the booking form opens with no subject chosen among
            // four.
            Assert.Contains("picker subjects \"Subject\": none (4 items)", app.Screen);
        }

        /// <summary>
        /// Books Chemistry, downloads its printout from the in-progress list, then cancels the
        /// exam.
        /// </summary>
        [Fact]
        public void PrintThenCancelABookedExamFromInProgress()
        {
            var app = Start(2);
            app.Do("pick subjects Chemistry", "pick dates 1", "pick zones 1", "pick centers 1", "pick shifts 1", "tap CheckBox_Condition", "tap btn_Submit",
                "tap 4", "tap btnBack", "tap btnBack", "back", "tap btn_activeServices", "tap requestList 1", "tap btnPrint");
            Assert.Contains("The file has been downloaded successfully.", app.Do("show"));
            // Pressing btnCancel in the cancel dialog keeps the single request listed.
            Assert.Contains("requestList: 1 items", app.Do("tap btnConfirm", "tap requestList 1", "tap btnCancelExam", "tap btnCancel"));
            // Confirming the cancel dialog submits the request. After that, the active services
            // list is empty.
            Assert.Contains("Your request has been submitted successfully.", app.Do("tap requestList 1", "tap btnCancelExam", "tap btnConfirm"));
            Assert.Contains("requestList: 0 items", app.Do("tap btnConfirm", "back", "tap btn_activeServices"));
        }
    }
}
