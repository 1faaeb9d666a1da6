/*
 * Covers the education services end to end, from enrolment, home-track and special-needs
 * registration to inquiries, licences and academic records. Each test drives the app through
 * AppSession and then parses the application's DraftJson from the shared Store to check the ids
 * and values the pages sent. Open signs in the demo account and starts a catalogue card chosen by
 * its visible name. HomeTrackDraft instead seeds a private account with a draft so that its
 * request list holds exactly one item. The validation test runs several sessions one after
 * another.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using JaldeZo.Server;
using Xunit;

namespace JaldeZo.Tests
{
    // Enrolment, home-track and special-needs registration, inquiries, HE licences and the academic record.
    public class EducationTests
    {
        /// <summary>
        /// The status value the tests expect on an application once it has been submitted, compared
        /// with ServiceApplication.Status.
        /// </summary>
        const int Submitted = 116020001;

        // Signs the demo user in from the app's start and opens the service card's start button of catalogue item n.
        static AppSession Open(string service)
        {
            // Unlike the attestation helper, the card is picked by its displayed name in one
            // command sequence and the screen is not polled, so the whole path from sign-in to the
            // start button runs in a single Do call.
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login",
                "tap btn_allservice", "pick VerticalServiceLayout " + service, "tap btn_startservice");
            return app;
        }

        // The demo user's last application of the product, and its data.
        static (ServiceApplication Application, JsonObject Data) Last(string product)
        {
            // Last throws when the product has no application from the demo account, which fails
            // the test at that point. AsObject requires the draft to be a JSON object, and the
            // lock keeps the server from changing the list while it is searched.
            lock (AppSession.Store)
            {
                var a = AppSession.Store.Applications.Last(x => x.ProductNumber == product && x.Owner?.Email == "demo@edu.example");
                return (a, JsonNode.Parse(a.DraftJson).AsObject());
            }
        }

        /// <summary>
        /// The name carries its own extension, so a ".jpg" path also gets the PDF-header text; only
        /// the file name reaches the stored data.
        /// </summary>
        static string File(string name)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            System.IO.File.WriteAllText(path, "%PDF-1.4 " + name);
            return path;
        }

        /// <summary>
        /// The complete first enrolment page, shared by the full enrolment and by the validation
        /// test, which replays it before changing one field.
        /// </summary>
        static readonly string[] EnrolStep1 =
        {
            "pick nationalityCategory 2", "type nameArabic أحمد محمد علي", "type nameEnglish Ahmed Mohammed Ali", "pick dateofbirth 2005-03-04",
            "pick gender 2", "pick maritalStatus 2", "pick studentNationality 2", "type emiratId 784200512345678", "pick EmirateIDExpiryDate 2028-01-01",
            "type familyBook 123456789", "type familyId 123456789", "type townId 123456789", "type alEthbara 123456789", "type passportNo P1234567",
            "pick passportType 2", "type unifiedNo 123456789", "pick passportPlace 2", "pick PassportDateofissue 2020-01-01",
            "pick StudentPassportDateOfExpiry 2030-01-01", "type placeOfBirth Abu Dhabi", "type motherNameEn Fatima Ali Saeed",
            "type motherNameAr فاطمة علي سعيد", "pick motherNationality 2"
        };

        [Fact]
        public void EnrolInAPublicInstitutionWithTheListsOfEveryStep()
        {
            var app = Open("Enrolment in Public Higher Education Institutions");
            app.Do(EnrolStep1);
            // The second page holds the contact and guardian details; the last btnContinue moves
            // on to the school page only if all of them pass validation.
            app.Do("tap btnContinue", "pick mobileCode 2", "type mobileNumber 1234567", "pick mobileCode2 2", "type mobileNumber2 7654321",
                "type email ahmed@gmail.com", "pick emirate 2", "pick area Deira", "pick phoneCode 2", "type residencePhone 1234567",
                "type guardianName Mohammed Ali Saeed", "pick guardianRelation 2", "pick guardianEducation 2", "pick guardianOccupation 2",
                "pick guardianPhoneCode 2", "type guardianPhone 7654321", "type guardianEmail mohammed@gmail.com", "tap btnContinue");
            // These picks use the option text rather than an index, so the stored ids show that
            // each text was mapped to its list entry.
            app.Do("pick schoolType Public", "pick schoolZone Abu Dhabi zone", "pick school Al Bateen Secondary School",
                "pick studyCertificate UAE Grade 12 certificate", "pick studyType General stream", "type sisNumber 123456789012345", "tap btnContinue");
            app.Do("pick haveDisability Yes", "pick disabilityCategory Visual", "pick disabilitySubCategory Low vision",
                "type disabilityDetails Needs large print", "tap btnContinue");
            app.Do("pick preference1 United Arab Emirates University", "pick uaeuFaculty1 College of Engineering", "pick uaeuMajor1 Civil Engineering",
                "pick preference2 Higher Colleges of Technology", "pick hctCollegeP2 1", "pick hctStream1P2 Business", "pick hctProgramme1P2 Finance",
                "pick hctStream2P2 Computer Information Science", "pick hctProgramme2P2 Networking", "pick hctStream3P2 Engineering Technology");
            Assert.Contains("HappinessMeterView", app.Do("pick hctProgramme3P2 Electrical Engineering Technology", "tap btnSubmit"));
            // Picking by label stores the option's id: area "Deira" comes back as residenceAreaId
            // "22", and the school comes back as schoolId "101".
            var (a, data) = Last("109.10.001.000");
            Assert.Equal(Submitted, a.Status);
            Assert.NotNull(a.BackendRequestId);
            Assert.Equal("Ahmed Mohammed Ali", Store.Text(data["napoStudentGeneralRequest"] as JsonObject, "nameEnglish"));
            Assert.Equal("22", Store.Text(data["napoStudentAddressRequest"] as JsonObject, "residenceAreaId"));
            Assert.Equal("101", Store.Text(data["napoStudentSchoolRequest"] as JsonObject, "schoolId"));
            Assert.Equal("2", Store.Text(data["napoStudentSchoolRequest"] as JsonObject, "studyTypeId"));
            var sso = data["napoStudentGeneralSSORequest"] as JsonObject;
            // The SSO part pairs the typed SIS number with the signed-in user name.
            Assert.Equal(new[] { "123456789012345", "demo@edu.example" }, new[] { Store.Text(sso, "AlManhalStudentId"), Store.Text(sso, "UserName") });
            var preferences = data["napoStudentPreferenceRequest"] as JsonObject;
            // Ids are read in page order, e.g. preference 1, faculty 1 and programme 1 give "1",
            // "1", "11", and the HCT stream and programme on preference 2 give "3", "31".
            Assert.Equal(new[] { "1", "1", "11", "2", "3", "31" }, new[] { "preference1Id", "uaeuFaculty1Id", "uaeuFacultyProgram1Id", "preference2Id", "hctStream1Id",
                "hctStreamPrograme1Id" }.Select(x => Store.Text(preferences, x)));
            // The third HCT stream and programme are checked on their own, since they were picked
            // last in the flow.
            Assert.Equal(new[] { "1", "11" }, new[] { "hctStream3Id", "hctStreamPrograme3Id" }.Select(x => Store.Text(preferences, x)));
        }

        [Fact]
        public void HomeTrackApplicationOpensFromMyApplicationsAndSavesItsEdit()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login",
                "tap lblAllApplications");
            // The search keeps the seeded home-track application, its first row's Details opens
            // it, and Edit opens the first registration page filled from the draft.
            var screen = app.Do("type searchBar Home-Track", "tap applicationList 1 Details", "tap Edit");
            Assert.Contains("RegistrationStudentsHomeTrack1", screen);
            Assert.Contains("مريم سالم", screen);
            Assert.Contains("\"Grade 11\"", screen);
            // Only the place of birth and the ID are changed; saving must confirm the draft and
            // write it back to the Store.
            Assert.Contains("The draft has been saved.", app.Do("type placeOfBirth Al Ain", "type emiratesId 784201012345671", "tap btnSave"));
            var general = Last("109.10.008.000").Data["studentGeneral"] as JsonObject;
            Assert.Equal("Al Ain", Store.Text(general, "placeOfBirth"));
            // The ID typed without dashes, 784201012345671, is stored split as 784-2010-1234567-1.
            Assert.Equal("784-2010-1234567-1", Store.Text(general, "emiratesId"));
        }

        // A user of its own whose home-track registration the website started (the seed's draft), signed in and at the active services.
        static AppSession HomeTrackDraft()
        {
            // A new account per call keeps the active-services list down to this single draft. Its
            // profile is a copy of the demo profile with the email and user name replaced, and the
            // application is added under the Store lock with draft status and the first seeded
            // home-track data.
            var app = AppSession.Start();
            var email = "ht" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@edu.example";
            lock (AppSession.Store)
            {
                var store = AppSession.Store;
                var account = store.AddAccount(email, "Demo@1234");
                account.Profile = (JsonObject)store.FindAccount("demo@edu.example").Profile.DeepClone();
                account.Profile["Email"] = email;
                account.Profile["UserName"] = email;
                store.Applications.Add(new ServiceApplication
                {
                    Id = System.Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(store.FindService("109.10.008.000"), "Id"),
                    ProductNumber = "109.10.008.000", Owner = account, CreationDate = System.DateTime.Now, Status = Store.Draft,
                    DraftJson = store.Seed["education"]["homeTrackApplications"][0]["data"].ToJsonString()
                });
            }
            // Signs the new account in and opens its active services, where the seeded draft is
            // the first request.
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail " + email, "type entryPassword Demo@1234", "tap btn_login", "tap btn_activeServices");
            return app;
        }

        [Fact]
        public void HomeTrackRegistrationIsSubmittedWithTwoDocuments()
        {
            var app = HomeTrackDraft();
            // Opens the draft, changes the gender and continues through the pages; the taps by
            // number move through the document page before the submit screen is reached.
            app.Do("tap requestList 1", "tap btnEdit", "pick gender Female", "tap btnContinue", "tap btnContinue", "tap 8", "tap 8");
            // Submitting with no document rows must be refused with the message that names the
            // missing studentDocuments field.
            Assert.Contains("studentDocuments is missing.", app.Do("tap 13", "tap btnSubmit"));
            // Goes back and adds two rows, a passport copy and an Emirates ID copy, each with a
            // file chosen through "Files".
            app.Do("tap btnConfirm", "back", "pick 5 Passport copy", "tap 7", "answer Files", "file " + File("edu-passport.jpg"), "tap 11",
                "pick 5 Emirates ID copy", "tap 7", "answer Files", "file " + File("edu-eid.pdf"), "tap 11", "tap 13");
            Assert.Contains("HappinessMeterView", app.Do("tap btnSubmit"));
            ServiceApplication a;
            lock (AppSession.Store)
            {
                // The search is by product only, with no owner check: HomeTrackDraft's application
                // is the newest of its product because tests run one at a time.
                a = AppSession.Store.Applications.Last(x => x.ProductNumber == "109.10.008.000");
            }
            Assert.Equal(Submitted, a.Status);
            var documents = JsonNode.Parse(a.DraftJson)["studentDocuments"].AsArray();
            // The documents keep their order, and each carries its type: the passport is type 1
            // and the Emirates ID is type 2.
            Assert.Equal(new[] { "edu-passport.jpg|1", "edu-eid.pdf|2" }, documents.Select(x => Store.Text(x.AsObject(), "userDocumentName") + "|" + Store.Text(x.AsObject(), "documentType")));
        }

        [Fact]
        public void SpecialNeedsRegistrationIsSentWithTwoAttachments()
        {
            var app = Open("Registration of Students with Special Needs");
            app.Do("type applicantName Ahmed Al Mansoori", "type fatherPhone 0501234567", "type nationality Emirati", "pick dateofBirthEntry 2012-02-02",
                "type placeOfBirth Abu Dhabi", "pick gender 1", "tap btnContinue", "type 4 Villa 5, Al Bateen", "pick 6 1", "pick 9 1", "tap btn_continue");
            app.Do("pick redirectedFrom School", "type redirectingEntity Al Bateen School", "pick disabilityCategory Autism", "type disabilityDetails Mild autism",
                "tap btnAttach", "answer 2", "file " + File("edu-report.pdf"), "tap btnAttach", "answer 2", "file " + File("edu-letter.pdf"));
            // Screen holds the last screen without rendering again, and it must already list the
            // second attachment.
            Assert.Contains("edu-letter.pdf", app.Screen);
            Assert.Contains("HappinessMeterView", app.Do("tap btnSubmit"));
            Assert.Contains("My applications", app.Do("tap 3"));
            var (a, data) = Last("109.10.009.000");
            Assert.Equal(Submitted, a.Status);
            // Attachments are stored in the order they were attached, by file name.
            Assert.Equal(new[] { "edu-report.pdf", "edu-letter.pdf" }, data["attachments"].AsArray().Select(x => Store.Text(x.AsObject(), "fileName")));
        }

        [Fact]
        public void StudyProgrammeInquiryNeedsTheNationalityAndItsAttachmentThenIsSubmitted()
        {
            var app = Open("Inquire about a Study Programme or Institute Abroad");
            app.Do("pick country United Kingdom", "pick university University of Leeds", "pick studyArea Engineering", "pick startYear 10",
                "pick studyLevel Bachelor", "type currentMajor Civil Engineering", "pick previousLevel Bachelor", "pick modeOfStudy Full time",
                "type details Is the programme accredited?");
            // Nationality is checked only when the first page is continued, after all the other
            // fields have been filled.
            Assert.Contains("Please select your nationality.", app.Do("tap btnContinue"));
            app.Do("tap btnConfirm", "pick nationality United Arab Emirates", "tap btnContinue");
            // The second page refuses to submit until the passport copy is attached.
            Assert.Contains("Please attach Passport copy", app.Do("tap btnSubmit"));
            app.Do("tap btnConfirm", "tap 4", "file " + File("edu-passport.pdf"));
            Assert.Contains("HappinessMeterView", app.Do("tap btnSubmit"));
            var (a, data) = Last("109.12.007.000");
            Assert.Equal(Submitted, a.Status);
            Assert.Equal("2", Store.Text(data, "UniversityId"));
            // The university picked by name is stored as UniversityId "2"; documentsConfig and a
            // non-empty NationalityId are checked as they were saved.
            Assert.Equal("other", Store.Text(data, "documentsConfig"));
            Assert.False(string.IsNullOrEmpty(Store.Text(data, "NationalityId")));
        }

        [Fact]
        public void LicenceApplicationIsSubmitted()
        {
            var app = Open("Licensing of a Higher Education Institution");
            app.Do("type 4 Gulf Institute of Technology", "type 6 Abu Dhabi, Al Reem Island", "tap btn_continue", "type 8 Registrar", "tap btn_continue",
                "tap 4", "type 7 Board member of the institution");
            Assert.Contains("HappinessMeterView", app.Do("tap btn_continue"));
            var data = Last("109.22.002.000").Data;
            Assert.Equal("Gulf Institute of Technology", Store.Text(data, "educationalInstitutionName"));
            // The relationship flag is stored as the text "true", the form Store.Text returns.
            Assert.Equal("true", Store.Text(data, "isHasRelationship"));
        }

        [Fact]
        public void LicenceRenewalSendsItsAttachment()
        {
            var app = Open("Renewal of a Higher Education Institution Licence");
            app.Do("type 4 Gulf Institute of Technology", "type 7 Abu Dhabi, Al Reem Island", "pick 10 2027-06-30", "tap 11",
                "type applicantName Sara Ahmed Al Mansoori", "type applicantJob Registrar", "type phoneNumber 0501234567", "type email sara@gmail.com",
                "tap btnNo", "tap btnContinue");
            // After the "No" answer on relationship, the next step still demands an attachment
            // before submitting.
            Assert.Contains("Please attach the required documents.", app.Do("tap 7"));
            app.Do("tap btnConfirm", "tap 3", "answer Files", "file " + File("edu-licence.pdf"));
            Assert.Contains("HappinessMeterView", app.Do("tap 7"));
            Assert.Contains("My applications", app.Do("go browser https://www.google.com/"));
            var data = Last("109.22.002.003").Data;
            Assert.Equal("edu-licence.pdf", Store.Text(data["attachments"][0].AsObject(), "fileName"));
            // The "No" answer is stored as "false", and the single attachment keeps its file name.
            Assert.Equal("false", Store.Text(data, "isHasRelationship"));
        }

        [Fact]
        public void AcademicRecordRequestGetsItsNumberAndIsViewedFromTheActiveServices()
        {
            var app = Open("Student Academic Record");
            app.Do("type studentNumber 123456", "type fatherName Ahmed Al Mansoori", "type contactNo 0501234567", "type nationality Emirati",
                "pick dateofBirthEntry 2001-04-12", "pick gender 2", "type placeOfBirth Al Ain", "tap btnContinue",
                "type 4 Al Bateen Secondary School", "type schoolYearBegin 2016", "type schoolYearEnd 2019", "pick 10 1", "tap btn_continue",
                "type 4 Zayed University", "tap 7", "answer Files", "file " + File("edu-record.pdf"));
            // The screen is kept before the application is read, because the confirmation text has
            // to contain the request number that the Store now holds.
            var screen = app.Do("tap btn_continue");
            var (a, data) = Last("109.12.008.000");
            Assert.Contains("Your request has been submitted successfully. Your request number is: " + a.BackendRequestId, screen);
            // These four fields keep the typed text as it is, including the two school years.
            Assert.Equal(new[] { "Zayed University", "Al Ain", "2016", "2019" }, new[] { "whomToSubmit", "placeOfBirth", "schoolYearBegin", "schoolYearEnd" }
                .Select(x => Store.Text(data, x)));
            // Closes the confirmation, leaves the payment browser, and reopens the request from
            // Active services to view it.
            app.Do("tap btnConfirm", "go browser https://www.google.com/", "tap btnClosePayment", "tap btn_activeServices", "tap requestList 1");
            Assert.Contains("placeOfBirth: \"Al Ain\"", app.Do("tap btnView"));
            Assert.Contains("schoolYearEnd: \"2019\"", app.Do("tap btnContinue"));
        }

        [Fact]
        public void RequiredAndWrongFieldsAreCheckedBeforeTheNextPage()
        {
            // Several sessions run one after another here: each one checks the first error its
            // form raises.
            var enrol = Open("Enrolment in Public Higher Education Institutions");
            Assert.Contains("Please enter Nationality category", enrol.Do("tap btnContinue"));
            enrol.Do("tap btnConfirm");
            enrol.Do(EnrolStep1);
            // With the whole first page valid, replacing only the Arabic name must bring up the
            // Arabic-letters message.
            Assert.Contains("Please enter a valid Name in Arabic: Please use Arabic letters only", enrol.Do("type nameArabic أحمد", "tap btnContinue"));
            // A fresh academic-record session that continues at once must ask for the father's
            // name first.
            Assert.Contains("Please enter Father's name", Open("Student Academic Record").Do("tap btnContinue"));
            var renewal = Open("Renewal of a Higher Education Institution Licence");
            renewal.Do("type 4 Gulf Institute of Technology", "type 7 Abu Dhabi", "pick 10 2027-06-30", "tap 11", "type applicantName Sara Ahmed Ali",
                "type applicantJob Registrar", "type phoneNumber 0501234567", "type email sara@gmail.com", "tap btnYes");
            // Answering "Yes" on relationship makes the details field required.
            Assert.Contains("Please enter Relationship details", renewal.Do("tap btnContinue"));
        }

        // The older institute inquiry: card 1 (opened only by ServiceInquiry's unwired item-9 handler, so opened here as it does) -> InquireStep1..3.
        [Fact]
        public void OlderInstituteInquiryIsSubmitted()
        {
            var app = AppSession.Start();
            app.Do("tap btnEnglish", "tap lblLogin", "type entryEmail demo@edu.example", "type entryPassword Demo@1234", "tap btn_login",
                "tap btn_allservice", "pick VerticalServiceLayout Study Institutes Inquiry");
            // Continuing with nothing entered must first ask for the educational institution.
            Assert.Contains("Please select the educational institution.", app.Do("tap btn_startservice", "tap btnContinue"));
            app.Do("tap btnConfirm", "pick country 1", "type institution Al Ain Secondary School", "type studyLevel Secondary", "type major Science", "type years 3",
                "tap btnAttach", "answer Files", "file " + File("edu-inst.pdf"), "tap btnContinue", "pick country 1", "pick studyType 1", "pick studyLevel 1",
                "pick programme 1", "type institution University of Leeds", "type major Medicine", "type years 6", "type semesters 2", "type creditHours 180", "tap btnContinue",
                "type applicantName Sara Ahmed", "type idNumber 784199012345678", "pick nationality 1", "type email sara@gmail.com", "pick mobileCode 1");
            // The last field is filled in the same call as the submit, so the returned screen is
            // the confirmation.
            var screen = app.Do("type mobileNumber 1234567", "tap btnSubmit");
            ServiceApplication a;
            lock (AppSession.Store)
            {
                // The application is found by product only, as the tests run one at a time.
                a = AppSession.Store.Applications.Last(x => x.ProductNumber == "edu-inst-inq");
            }
            var data = JsonNode.Parse(a.DraftJson).AsObject();
            Assert.Contains("Your request has been submitted successfully. Your request number is: " + a.BackendRequestId, screen);
            Assert.Equal("University of Leeds", Store.Text(data, "studyEducationalInstitutionName"));
            // Mobile code option 1 is stored as "050".
            Assert.Equal("050", Store.Text(data, "mobileNumberCode"));
            // The one file attached on the first page must be the only attachment sent.
            Assert.Single(data["attachments"].AsArray());
        }
    }
}
