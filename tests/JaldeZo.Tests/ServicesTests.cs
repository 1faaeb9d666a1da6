/*
 * Signs users in through scripted UI commands and checks customer-care submissions, My
 * applications, receipts, financial transactions and payment, both on screen and in
 * AppSession.Store. SignedInAsNew copies the demo profile onto a fresh account, so that this
 * test's applications are listed apart from the demo user's. Last and LastMessage take the newest
 * matching entry across the whole store. Several tests add a ServiceApplication to the store
 * directly and then navigate to it, and one restarts the session after each addition. Box recovers
 * a check box's number from the rendered screen so that the box can be tapped by number.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeZo.Server;
using JaldeZo.Views.Services.ConfirmationPage;
using Xamarin.Forms;
using Xunit;

namespace JaldeZo.Tests
{
    // Customer care (complaint, inquiry, suggestion), My applications, documents, financial transactions and payment.
    public class ServicesTests
    {
        /// <summary>
        /// Defaults to the demo account. Passing a session lets a caller change the store before
        /// signing in.
        /// </summary>
        static AppSession SignedIn(string email = "demo@edu.example", string password = "Demo@1234", AppSession app = null)
        {
            app ??= AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword " + password, "tap btn_login");
            return app;
        }

        // A new user with the demo user's (complete) profile, so that the applications made here are listed apart.
        static AppSession SignedInAsNew(out Account user)
        {
            // The first eight hex characters of a new Guid give each call its own account.
            var email = "ccc" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@edu.example";
            var app = AppSession.Start();
            lock (AppSession.Store)
            {
                user = AppSession.Store.AddAccount(email, "Ali@12345");
                // ToList takes a snapshot of the demo profile before copying entries from it.
                foreach (var p in AppSession.Store.FindAccount("demo@edu.example").Profile.ToList())
                {
                    // Every profile entry except these identity keys is copied. The new user
                    // therefore shares the demo's name, Emirates ID and mobile number, but not its
                    // login or ids.
                    if (!new[] { "Email", "UserName", "ItemID", "WebPortalId", "Uuid" }.Contains(p.Key))
                    {
                        // DeepClone gives the new profile its own JSON node for each value. Null
                        // values stay null through ?. .
                        user.Profile[p.Key] = p.Value?.DeepClone();
                    }
                }
            }
            return SignedIn(email, "Ali@12345", app);
        }

        /// <summary>
        /// Newest application of the product among all owners. Last throws if there is none.
        /// </summary>
        static ServiceApplication Last(string product)
        {
            lock (AppSession.Store)
                return AppSession.Store.Applications.Last(a => a.ProductNumber == product);
        }

        /// <summary>
        /// Newest message of the kind from any sender. Last throws if there is none.
        /// </summary>
        static Message LastMessage(string kind)
        {
            lock (AppSession.Store)
                return AppSession.Store.Messages.Last(m => m.Kind == kind);
        }

        // The number of the check box printed just before the label with that text.
        static string Box(string screen, string label) => Regex.Match(screen, @"\[(\d+)\] checkbox \[.\]\s*\n\[\d+\] label """ + label + @"""").Groups[1].Value;

        /// <summary>
        /// A fresh account submits a complaint from Help with one uploaded file. The test then
        /// checks its status, number, stored document and the mobile number that was sent.
        /// </summary>
        [Fact]
        public void ComplaintWithAnAttachmentIsSubmittedAndNumbered()
        {
            var app = SignedInAsNew(out Account user);
            var file = Path.Combine(app.DataFolder, "evidence.pdf");
            File.WriteAllText(file, "%PDF-1.4 evidence");
            // With the copied profile complete, Help item 16 opens the complaint at its second
            // step.
            var screen = app.Do("tap Help", "tap 16");
            Assert.Contains("CCCComplainStep2", screen);
            // Continue with nothing picked reports the first missing field, Case regarding.
            Assert.Contains("Please enter Case regarding", app.Do("tap btn_continue"));
            app.Do("tap btnConfirm", "pick pickCaseRegarding 2", "pick pickService 1", "type txtDetails The certificate was delayed.", "tap btn_continue");
            Assert.Contains("evidence.pdf", app.Do("tap Upload", "file " + file));
            Assert.Contains("HappinessMeterView", app.Do("tap btn_submit"));
            var complaint = Last("109.07.010.000");
            lock (AppSession.Store)
            {
                // The submitted complaint has status 116020001 and a REQ- number. The uploaded
                // file is stored against its id.
                Assert.Equal(116020001, complaint.Status);
                Assert.StartsWith("REQ-", complaint.BackendRequestId);
                Assert.Contains(AppSession.Store.Documents, d => (string)d["ApplicationId"] == complaint.Id && (string)d["FileName"] == "evidence.pdf");
            }
            // The ccc-7474 message carries the mobile number copied from the demo profile.
            Assert.Equal("0501234567", Store.Text(LastMessage("ccc-7474").Body, "mobileNumber"));
            // Tapping 3 after submission leads to the confirmation page, which shows the request
            // number.
            screen = app.Do("tap 3");
            Assert.Contains("ServiceConfirmationPage", screen);
            Assert.Contains(complaint.BackendRequestId, screen);
        }

        [Fact]
        public void InquiryAboutAServiceIsSubmitted()
        {
            var app = SignedInAsNew(out Account user);
            // Catalogue item 8 is the inquiry. It is filled with a case, a service and the
            // question text.
            app.Do("tap btn_allservice", "tap VerticalServiceLayout 8", "tap btn_startservice", "pick pickCaseRegarding 2", "pick pickService 3",
                "type txtDetails When will my equivalency be ready?");
            // The inquiry needs no documents. The resulting alert is confirmed before submitting.
            Assert.Contains("No documents are required", app.Do("tap btn_continue"));
            Assert.Contains("HappinessMeterView", app.Do("tap btnConfirm", "tap btn_submit"));
            Assert.Equal(116020001, Last("109.07.008.000").Status);
            // The ccc-7472 message carries the typed question and the copied mobile number.
            Assert.Equal("When will my equivalency be ready?", Store.Text(LastMessage("ccc-7472").Body, "details"));
            Assert.Equal("0501234567", Store.Text(LastMessage("ccc-7472").Body, "mobileNumber"));
        }

        [Fact]
        public void SuggestionWithTwoBeneficiariesAScopeAndARegionIsSubmitted()
        {
            var app = SignedInAsNew(out Account user);
            var screen = app.Do("tap btn_allservice", "tap VerticalServiceLayout 7", "tap btn_startservice", "type txtTitle Longer opening hours",
                "type txtDetails Open the centres on Saturday too.", "tap Students", "tap Parents", "tap Dubai");
            // Box reads the number of the check box just before the Schools label. For example,
            // '[12] checkbox [ ]' followed by '[13] label "Schools"' gives tap 12.
            screen = app.Do("tap " + Box(screen, "Schools"));
            Assert.Contains("CCCSuggestionStep3", app.Do("tap btn_continue"));
            Assert.Contains("HappinessMeterView", app.Do("tap btn_continue"));
            var body = LastMessage("ccc-7473").Body;
            // Students and Parents are sent as "1,2", Schools as scope "1" and Dubai as region
            // "2". The name and Emirates ID come from the copied profile.
            Assert.Equal("1,2", Store.Text(body, "beneficaryCategory"));
            Assert.Equal("1", Store.Text(body, "applicationScope"));
            Assert.Equal("2", Store.Text(body, "region"));
            Assert.Equal("Sara Ahmed Al Mansoori", Store.Text(body, "FullName"));
            Assert.Equal("784200112345678", Store.Text(body, "EmiratesID"));
            Assert.Equal(116020001, Last("109.07.009.000").Status);
        }

        [Fact]
        public void SuggestionAsksForItsDetailsAndTheOtherBeneficiary()
        {
            var app = SignedInAsNew(out Account user);
            var screen = app.Do("tap btn_allservice", "tap VerticalServiceLayout 7", "tap btn_startservice", "type txtTitle Parking", "tap Students", "tap Dubai");
            screen = app.Do("tap " + Box(screen, "Schools"));
            // Continue without a description raises the Description alert.
            Assert.Contains("Please enter Description", app.Do("tap btn_continue"));
            screen = app.Do("tap btnConfirm", "type txtDetails More parking at the centres.", "tap Other");
            // Ticking Other without more input raises an alert, and confirming it keeps the user
            // off step 3.
            Assert.Contains("CustomAlertView", app.Do("tap btn_continue"));
            Assert.DoesNotContain("CCCSuggestionStep3", app.Do("tap btnConfirm"));
        }

        /// <summary>
        /// Saves a complaint as a draft, finds it in My applications by order number, edits it and
        /// submits it.
        /// </summary>
        [Fact]
        public void ComplaintDraftIsResumedFromMyApplicationsAndSubmitted()
        {
            var app = SignedInAsNew(out Account user);
            app.Do("tap btn_allservice", "tap VerticalServiceLayout 6", "tap btn_startservice", "pick pickCaseRegarding 3", "pick pickService 1",
                "type txtDetails The website was down.");
            Assert.Contains("Please enter Service channel", app.Do("tap btn_continue"));
            // Picking the channel clears the validation stop, and Save as draft confirms the save.
            Assert.Contains("saved as a draft", app.Do("tap btnConfirm", "pick pickChannel 1", "tap btn_SaveAsDraft"));
            var draft = Last("109.07.010.000");
            // A complaint saved as a draft has status 1.
            Assert.Equal(1, draft.Status);
            app.Do("tap btnConfirm", "tap btnClose", "tap btnConfirm", "tap Menu", "tap btnMyApplications", "type searchBar " + draft.OrderNumber);
            Assert.Contains("Your profile is complete.", app.Do("tap applicationList 1 Details", "tap Edit"));
            Assert.Contains("The website was down.", app.Do("tap btn_continue"));
            Assert.Contains("HappinessMeterView", app.Do("tap btn_continue", "tap btn_submit"));
            // The same draft object now reads 116020001 without a new lookup, because the store
            // holds that instance. The ccc-7474 message carries channel "1".
            Assert.Equal(116020001, draft.Status);
            Assert.Equal("1", Store.Text(LastMessage("ccc-7474").Body, "channelId"));
        }

        [Fact]
        public void ProfileStepTakesGenderNationalityAndEmirate()
        {
            var app = AppSession.Start();
            // The account is given only a full name, so the complaint opens at the profile step
            // with a nationality picker.
            lock (AppSession.Store)
                AppSession.Store.AddAccount("ccc-profile@edu.example", "Ali@12345").Profile.Add("FullName", "Ali Hassan");
            SignedIn("ccc-profile@edu.example", "Ali@12345", app);
            var screen = app.Do("tap Help", "tap 16");
            Assert.Contains("CCCComplainStep1", screen);
            Assert.Contains("pickNationality", screen);
            // Continue with the profile pickers empty raises an alert.
            Assert.Contains("CustomAlertView", app.Do("tap btn_continue"));
            Assert.Contains("CCCComplainStep2", app.Do("tap btnConfirm", "pick pickNationality 2", "pick pickEmirate 2", "pick pickGender 1", "tap btn_continue"));
            // The picks are saved to the account's profile as their indices in text form.
            var profile = AppSession.Store.FindAccount("ccc-profile@edu.example").Profile;
            Assert.Equal("2", Store.Text(profile, "NationalityId"));
            Assert.Equal("2", Store.Text(profile, "Emirate"));
            Assert.Equal("1", Store.Text(profile, "Gender"));
        }

        [Fact]
        public void MyApplicationsFiltersByStatusAndSearchesByNumber()
        {
            var app = SignedIn();
            var screen = app.Do("tap Menu", "tap btnMyApplications");
            Assert.Contains("REQ-000002", screen);
            // The second status header lists approved entries and no drafts.
            screen = app.Do("tap headerList 2");
            Assert.Contains("Approved", screen);
            Assert.DoesNotContain("| Draft |", screen);
            // A search that matches nothing shows the empty message. An empty search restores the
            // list, and a repeated miss shows zero items.
            Assert.Contains("No data available.", app.Do("type searchBar ZZZ-404"));
            screen = app.Do("type searchBar");
            Assert.Contains("REQ-000002", screen);
            Assert.DoesNotContain("No data available.", screen);
            Assert.Contains("applicationList: 0 items", app.Do("type searchBar ZZZ-404"));
            Assert.Contains("REQ-000002", app.Do("type searchBar REQ-000002"));
        }

        [Fact]
        public void ViewInMyApplicationsOpensTheSchoolEquivalencySpecialNeedsAndAcademicRecord()
        {
            var app = SignedInAsNew(out Account user);
            // Adds a submitted application with the given service, product and draft JSON. It
            // finds that application in My applications by request number and taps the control
            // just before its View label.
            string View(string service, string product, string draft)
            {
                var a = new ServiceApplication
                {
                    Id = Guid.NewGuid().ToString(), ServiceId = service, ProductNumber = product, Owner = user, Status = 116020001, CreationDate = DateTime.Now,
                    SubmitDate = DateTime.Now, DraftJson = draft
                };
                lock (AppSession.Store)
                {
                    // The order number is ORD-7 plus Next() padded to five digits, and the request
                    // id takes everything after "ORD-". For example, 42 gives ORD-700042 and
                    // REQ-700042.
                    a.OrderNumber = "ORD-7" + AppSession.Store.Next().ToString("D5");
                    a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
                    AppSession.Store.Applications.Add(a);
                }
                // Restart replaces the session captured by the local function, so later calls in
                // this test use the new one.
                app = app.Restart();
                var menu = app.Do("tap Menu", "tap btnMyApplications", "type searchBar " + a.BackendRequestId, "tap applicationList 1 Details");
                // The number of the View label minus one is tapped. For example, '[31] label
                // "View"' gives tap 30.
                return app.Do("tap " + (int.Parse(Regex.Match(menu, @"\[(\d+)\] label ""View""").Groups[1].Value) - 1));
            }
            Assert.Contains("entryStudentNumber: \"556677\"", View("svc-6605", "109.12.026.001",
                "{\"name\":\"Mona Khalid\",\"studentNumber\":\"556677\",\"certificateSchoolType\":\"Public school\",\"certificateLevel\":\"Secondary\"}"));
            Assert.Contains("applicantName: \"Khalid Saeed\"", View("svc-6583", "109.10.009.000", "{\"studentName\":\"Mona Khalid\",\"applicantName\":\"Khalid Saeed\"}"));
            Assert.Contains("studentNumber: \"778899\"", View("svc-7507", "109.12.008.000",
                "{\"studentName\":\"Mona Khalid\",\"studentNumber\":\"778899\",\"dateOfBirth\":\"4/12/2001 12:00:00 AM\",\"gender\":\"female\",\"schoolType\":\"Public school\",\"attachments\":[]}"));
            // The last product opens only an under-construction alert, which is dismissed
            // afterwards.
            Assert.Contains("This service is under construction.", View("svc-7475", "109.22.002.000", "{\"educationalInstitutionName\":\"Gulf Institute of Technology\"}"));
            app.Do("tap btnConfirm");
        }

        [Fact]
        public void ReceiptOfAPaidApplicationIsOpenedAndSaved()
        {
            var app = SignedIn();
            app.Do("tap Menu", "tap btnMyApplications", "type searchBar REQ-000002");
            Assert.Contains("Payment Receipt", app.Do("tap applicationList 1 View attachment"));
            Assert.Contains("btnDownload", app.Do("answer 1"));
            var saved = Path.Combine(app.DataFolder, "receipt-REQ-000002.pdf");
            // The receipt is saved to the data folder as receipt-REQ-000002.pdf and begins with
            // the PDF signature.
            Assert.Contains(saved, app.Do("tap btnDownload"));
            Assert.StartsWith("%PDF", File.ReadAllText(saved));
            app.Do("answer 1");
        }

        [Fact]
        public void FinancialTransactionsListThePaymentsWithTheirReceipts()
        {
            var app = SignedIn();
            var screen = app.Do("tap Menu", "tap btnFinancialTransactions");
            // Each payment row shows its request number with its confirmation number. Getting the
            // receipt for the first row gives its file.
            Assert.Contains("REQ-000002 | Confirmation number | CNF-000002", screen);
            Assert.Contains("receipt-REQ-000002.pdf", app.Do("tap 3 1 Get receipt"));
        }

        [Fact]
        public void PaymentThroughTheGatewayLeavesTheApplicationUnpaid()
        {
            var app = SignedInAsNew(out Account user);
            // The application starts at 116020006, which the confirmation page shows as Pending
            // payment.
            var a = new ServiceApplication
            {
                Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-9" + DateTime.Now.ToString("HHmmss"), ServiceId = "svc-8531", ProductNumber = "109.12.022.000",
                Status = 116020006, CreationDate = DateTime.Now, SubmitDate = DateTime.Now
            };
            // The request id reuses the order number after its "ORD-" prefix. For example,
            // ORD-9123045 gives REQ-9123045.
            a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
            a.Owner = user;
            lock (AppSession.Store)
                AppSession.Store.Applications.Add(a);
            // What the happiness meter opens once a submission that needs a fee is rated.
            Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PushModalAsync(new ServiceConfirmationPage(a.Id, 4)));
            var screen = app.Do("show");
            Assert.Contains("Pending payment", screen);
            Assert.Contains("/gateway/pay?order=" + a.OrderNumber, app.Do("tap btn_proceedToPay"));
            // The browser is sent to the finish URL with a deposited status. The next request to
            // the same address ends in a server error alert.
            app.Do("go browser http://127.0.0.1:1/finish.html?order=" + a.OrderNumber + "&status=payment_deposited");
            Assert.Contains("A server error occurred", app.Do("go browser http://127.0.0.1:1/service-catalog"));
            app.Do("tap btnConfirm");
            // After the gateway round trip the application is still unpaid, and its status is
            // unchanged.
            Assert.False(a.ApplicationPaid);
            Assert.Equal(116020006, a.Status);
        }

        [Fact]
        public void SchoolAttestationIsViewedFilledFromInProgressItsCloseAndBackArrowReturn()
        {
            var app = SignedInAsNew(out _);
            var certificate = Path.Combine(app.DataFolder, "school-certificate.pdf");
            File.WriteAllText(certificate, "%PDF-1.4 school");
            // The catalogue position of the attestation service is read from the listing rather
            // than fixed.
            var n = Regex.Match(app.Do("tap btn_allservice"), @"(\d+): ""Attestation of General Education Certificates""").Groups[1].Value;
            app.Do("tap VerticalServiceLayout " + n, "tap btn_startservice", "tap btn_continue", "pick requestType 1", "pick educationalZone 2", "type schoolName Al Noor School",
                "pick grade 3", "pick certificateType 1", "pick academicYear 2", "tap btn_continue", "tap 8", "file " + certificate, "tap acknowledge", "tap btn_continue",
                "tap 4", "tap btnBack", "tap btnClose", "tap btnBack", "back", "tap btn_activeServices", "tap requestList 1", "tap btnView");
            // Viewing the request from the in-progress list refills the form with the typed school
            // name. Close returns to the active services, and the back arrow goes to Home.
            Assert.Contains("entry schoolName: \"Al Noor School\"", app.Do("tap Button_Continue"));
            Assert.Contains("== MyActiveServices ==", app.Do("tap btnClose"));
            Assert.Contains("== Home ==", app.Do("tap btnBack"));
        }

        [Fact]
        public void OlderEquivalencyDraftOffersUploadAndAddCertificateInProgress()
        {
            var app = SignedInAsNew(out Account user);
            var a = new ServiceApplication
            {
                Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-7" + DateTime.Now.ToString("HHmmss"), ServiceId = "svc-5035", ProductNumber = "109.12.026.000",
                Owner = user, Status = Store.Draft, CreationDate = DateTime.Now
            };
            lock (AppSession.Store)
                AppSession.Store.Applications.Add(a);
            var degree = Path.Combine(app.DataFolder, "degree.pdf");
            File.WriteAllText(degree, "%PDF-1.4 degree");
            var screen = app.Do("tap btn_activeServices", "tap requestList 1");
            Assert.Contains("button btnUpload \"Upload\"", screen);
            Assert.Contains("button btnAddCertificate \"Add certificate\"", screen);
            Assert.Contains("entryCertificateName", app.Do("tap btnAddCertificate"));
            // The upload page sends its attachment to this application.
            app.Do("back", "tap requestList 1", "tap btnUpload", "type FileDescription Degree certificate", "tap btnUpload", "answer Files", "file " + degree);
            // The upload page reports the application id as the request number, and the attached
            // file name is recorded in the draft JSON.
            Assert.Contains("Your request number is: " + a.Id, app.Do("tap btnSubmit"));
            Assert.Contains("degree.pdf", a.DraftJson);
        }

        [Fact]
        public void EquivalencyFollowUpListsTheUsersApplicationsFromTheServer()
        {
            var app = SignedInAsNew(out Account user);
            var a = new ServiceApplication
            {
                Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-8" + DateTime.Now.ToString("HHmmss"), ServiceId = "svc-5035", ProductNumber = "109.12.026.000", Owner = user,
                Status = 116020001, CreationDate = DateTime.Now, DraftJson = "{\"GeneralInformation\":{\"StudentName\":\"Omar Haddad\"},\"CertificateList\":[{\"CertificateId\":\"77\",\"CertificateName\":\"MSc Physics\"}]}"
            };
            lock (AppSession.Store)
                AppSession.Store.Applications.Add(a);
            // The catalogue position of the follow-up service is read from the listing rather than
            // fixed.
            var n = Regex.Match(app.Do("tap btn_allservice"), @"(\d+): ""Equivalency application follow-up""").Groups[1].Value;
            app.Do("tap VerticalServiceLayout " + n);
            // The follow-up row joins the student name, order number and certificate id and name
            // from the application's DraftJson. Status 116020001 is shown as Submitted.
            Assert.Contains("Name | Omar Haddad | Application number | " + a.OrderNumber + " | Certificate number | 77 | Certificate | MSc Physics", app.Do("tap btn_startservice"));
            Assert.Contains("Status | Submitted", app.Screen);
        }
    }
}
