// Stand-in for the ministry's server: attestations (GE, HE, continuing students, teaching staff, legacy), reconsideration of
// equivalency decisions, certificate verification, to-whom-it-may-concern and the equivalency & attestation request.
using System.Text;
using System.Text.Json.Nodes;
using static JaldeZo.Server.Routes;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public static class RoutesAttest
    {
        public const int Submitted = 116020001;
        static Store store;

        public static void Map(Routes r, Store s)
        {
            store = s;
            foreach (var add in Data["services"].AsArray().Where(x => store.FindService(Store.Text(x.AsObject(), "Id")) == null))
            {
                store.Section("services").Add(add.DeepClone());
            }
            var he = store.FindService("6589");
            if (he != null)
            {
                var configs = he["DocumentServiceConfigurations"] as JsonArray ?? new JsonArray();
                he["DocumentServiceConfigurations"] = configs;
                foreach (var config in Data["configs6589"].AsArray())
                {
                    configs.Add(config.DeepClone());
                }
                he["ServiceSubCodes"] = new JsonArray(Data["configs6589"].AsArray().Select((x, i) => (JsonNode)new JsonObject
                {
                    ["Id"] = "sub-6589-" + (i + 1), ["Name"] = Store.Text(x.AsObject(), "nameEN"), ["Subcode"] = "1091200400" + (i + 1), ["Price"] = 150
                }).ToArray());
            }
            SeedApplications();
            MapAttestations(r);
            MapReconsideration(r);
            MapVerification(r);
            MapRequests(r);
        }

        static JsonObject Data => store.Seed["attest"].AsObject();

        // A seed list [[id, English, Arabic], ...] in the shapes the app reads.
        static IEnumerable<JsonArray> Rows(string name) => (Data[name]?.AsArray() ?? new JsonArray()).OfType<JsonArray>();
        static string Name(JsonArray row, string lang) => (string)row[lang == "ar" ? 2 : 1];
        static List<object> Lookups(string name, Func<JsonArray, bool> where = null) =>
            Rows(name).Where(x => where == null || where(x)).Select(x => (object)new { id = x[0].ToString(), englishName = (string)x[1], arabicName = (string)x[2] }).ToList();
        static object Root(List<object> list) => new { list, timeStamp = DateTime.Now, status = "success" };
        static List<object> Named(string name, string lang) => Rows(name).Select(x => (object)new { id = (int)x[0], Name = Name(x, lang) }).ToList();

        // Study levels belong to institutes, majors to levels ([id, en, ar, instituteIds..] / [id, en, ar, levelIds..]).
        static Func<JsonArray, bool> Under(string parent) => x => parent == null || x.Count <= 3 || x.Skip(3).Any(p => p.ToString() == parent);

        static int Number(ServiceApplication a) => int.TryParse(new string((a.OrderNumber ?? "").Where(char.IsDigit).ToArray()), out int n) ? n : 0;
        public static int CertificateNumber(ServiceApplication a) => 100000 + Number(a);
        public static int VerificationCode(ServiceApplication a) => Number(a) * 7919 % 90000 + 10000;

        // The certificates the ministry issued: the submitted equivalency and attestation applications.
        static ServiceApplication Issued(string certificate, string code) => store.Applications.FirstOrDefault(a => a.SubmitDate != null
            && (a.ProductNumber ?? "").StartsWith("109.12.") && CertificateNumber(a).ToString() == certificate?.Trim() && VerificationCode(a).ToString() == code?.Trim());

        static bool IsEquivalency(ServiceApplication a) => a.SubmitDate != null && Data["equivalencyProducts"].AsArray().Any(p => (string)p == a.ProductNumber);

        static void SeedApplications()
        {
            foreach (var e in Data["applications"]?.AsArray() ?? new JsonArray())
            {
                var owner = store.FindAccount((string)e["Email"]);
                var service = store.FindService((string)e["ProductNumber"]);
                var a = new ServiceApplication
                {
                    Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(service, "Id") ?? (string)e["ProductNumber"],
                    ProductNumber = (string)e["ProductNumber"], Owner = owner, DraftJson = e["Draft"]?.ToJsonString(), Status = (int)e["Status"],
                    CreationDate = DateTime.Parse((string)e["SubmitDate"]), SubmitDate = DateTime.Parse((string)e["SubmitDate"]), ApplicationPaid = true
                };
                a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
                store.Applications.Add(a);
            }
        }

        // Submits the caller's draft crmId (or a new application of that service when the flow keeps no draft): numbered, dated, kept.
        static IResult Submit(Call c, string service, string crmId, string checkError = null, object okStatus = null)
        {
            if (checkError != null)
            {
                return Fail(400, new { status = 400, ErrorMessage = checkError, errors = new[] { checkError } });
            }
            var a = string.IsNullOrEmpty(crmId) ? null : store.Applications.FirstOrDefault(x => x.Id == crmId && x.Owner == c.User);
            if (a == null && !string.IsNullOrEmpty(crmId))
            {
                return Fail(404, new { status = 404, ErrorMessage = "Unknown application." });
            }
            if (a == null)
            {
                var s = store.FindService(service);
                a = new ServiceApplication
                {
                    Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(s, "Id") ?? service,
                    ProductNumber = Store.Text(s, "ProductNumber") ?? service, Owner = c.User, CreationDate = DateTime.Now
                };
                store.Applications.Add(a);
            }
            a.DraftJson ??= c.Body.ToJsonString();
            a.Status = Submitted;
            a.SubmitDate ??= DateTime.Now;
            a.BackendRequestId ??= "REQ-" + a.OrderNumber.Substring(4);
            store.Messages.Add(new Message("submit:" + service, c.User, c.Body, DateTime.Now));
            return Ok(new { status = okStatus ?? 200, applicationId = a.BackendRequestId, reconsiderationRefId = a.BackendRequestId, timeStamp = DateTime.Now });
        }

        static string Missing(Call c, params string[] fields)
        {
            var empty = fields.FirstOrDefault(f => string.IsNullOrWhiteSpace(c[f]) || c[f] == "0");
            return empty == null ? null : "The field " + empty + " is required.";
        }

        static void MapAttestations(Routes r)
        {
            // AttestationGEController: lookups; submit (after payment) and update of the caller's draft.
            r.On("GET", Api + "/AttestationGENonELLATEC/lookups/{lang}", Need.User, c => Ok(new
            {
                requestTypes = Lookups("geRequestTypes"), educationalZones = Lookups("educationalZones"), grades = Lookups("grades"),
                certificateTypes = Lookups("certificateTypes"), academicYears = Lookups("academicYears"), periodOfStudys = Lookups("periodsOfStudy")
            }));
            foreach (var action in new[] { "submit", "update" })
            {
                r.On("POST", Api + "/AttestationGENonELLATEC/" + action, Need.User, c =>
                    Submit(c, "109.12.003.000", c["crmApplicationId"], Missing(c, "requestTypeId", "educationalZoneId", "schoolName", "gradeId", "certificateTypeId", "academicYearId")));
                r.On("POST", Api + "/AttestationHE/" + action, Need.User, c => Submit(c, "109.12.004.000", c["CrmApplicationId"], Missing(c, "RequestTypeId")));
            }

            // AttestationHEController: lookups and the dependent lists.
            r.On("GET", Api + "/AttestationHE/lookups/{lang}", Need.User, c => Ok(new
            {
                Institutes = Lookups("institutes"), StudyAreaCodes = Lookups("studyAreaCodes"), Emirates = Lookups("emirates"),
                MobileCodes = Lookups("mobileCodes"), PrevstudyLevels = Lookups("studyLevels"), RequestTypes = Lookups("heRequestTypes")
            }));
            r.On("GET", Api + "/AttestationHE/lookup/studylevels/{inst}/{lang}", Need.User, c => Ok(Lookups("studyLevels", Under(c["inst"]))));
            r.On("GET", Api + "/AttestationHE/lookup/majors/{inst}/{level}/{lang}", Need.User, c => Ok(Lookups("majors", Under(c["level"]))));
            r.On("GET", Api + "/AttestationHE/lookup/concentrates/{inst}/{level}/{major}/{lang}", Need.User, c => Ok(Lookups("concentrations", Under(c["major"]))));

            // Graduate attestation service (grad-att): the lookups of the continuing-student / teaching-staff / legacy flows.
            r.On("GET", Ms + "/grad-att/api/v1/Lookups/{name}/{a?}/{b?}", Need.None, c =>
            {
                var name = c["name"].ToLowerInvariant().Replace("-", "");
                var list = name switch
                {
                    "institutes" => Lookups("institutes"),
                    "studylevel" or "studylevels" => Lookups("studyLevels", Under(c["a"])),
                    "major" or "majors" => Lookups("majors", Under(c["b"])),
                    "concentrations" => Lookups("concentrations"),
                    "nationalities" => Lookups("nationalities"),
                    "countries" => Lookups("countries"),
                    "emirates" => Lookups("emirates"),
                    "mobilecode" or "mobilecodes" => Lookups("mobileCodes"),
                    "documenttypes" => Lookups("documentTypes"),
                    _ => null
                };
                return list == null ? Results.NotFound() : Ok(Root(list));
            });
            r.On("GET", Ms + "/grad-att/api/v1/UserProfile", Need.User, c => Ok(new { profile = Profile(c.User), timeStamp = DateTime.Now, status = "success" }));
            r.On("POST", Ms + "/grad-att/api/v1/ContinuousStudent", Need.User, c =>
                Submit(c, "77000", null, Missing(c, "applicantName", "mobileNumber", "idNumber", "Email", "instituteId", "studyLevelId", "majorId", "studentId")));
            r.On("POST", Ms + "/grad-att/api/v1/TeachingStaff", Need.User, c =>
                Submit(c, "7570", null, Missing(c, "applicantName", "mobileNumber", "idNumber", "Email", "instituteId")
                    ?? (c.Body["attachments"] is JsonArray { Count: > 0 } ? null : "An attachment is required.")));
            r.On("POST", Ms + "/grad-att/api/v1/Attestations", Need.User, c =>
                Submit(c, "109.12.002.000", null, Missing(c, "instituteId", "studyLevelId", "majorId", "applicantName"), "Success"));
        }

        static object Profile(Account a)
        {
            var p = store.ProfileOf(a);
            var mobile = Store.Text(p, "MobileNumber") ?? "";
            return new
            {
                firstName = Store.Text(p, "FirstNameEN"), middleName = Store.Text(p, "SecondNameEN"), lastName = Store.Text(p, "LastNameEN"),
                gender = int.TryParse(Store.Text(p, "Gender"), out int g) ? g : 0, nationality = int.TryParse(Store.Text(p, "NationalityId"), out int n) ? n : 0,
                emirate = int.TryParse(Store.Text(p, "Emirate"), out int e) ? e : 0, emiratesId = Store.Text(p, "EmiratesIdNumber"),
                MobileAreaCode = mobile.Length == 10 ? mobile.Substring(0, 3) : "", mobileNumber = mobile.Length == 10 ? mobile.Substring(3) : mobile, Email = a.Email
            };
        }

        static void MapReconsideration(Routes r)
        {
            // ReconsiderDecisionCertificateEquivalencyController: the caller's equivalency decisions and their reconsideration.
            r.On("GET", Api + "/reconsiderequivalency/Lookup/equivalencyObjectionType/{lang}", Need.User, c => Ok(new
            {
                list = Rows("objectionTypes").Select(x => new { id = (int)x[0], name = Name(x, c["lang"]) }).ToList(), status = 200, status_id = 200
            }));
            r.On("GET", Api + "/reconsiderequivalency/get", Need.User, c => Ok(new
            {
                reconsiderEquivalency = store.Applications.Where(a => a.Owner == c.User && IsEquivalency(a)).Select((a, i) =>
                {
                    var s = store.FindService(a.ServiceId);
                    return new
                    {
                        Index = i + 1, ApplicationId = Number(a), CertificateNumber = CertificateNumber(a), Title = Store.Text(s, c["lang"] == "ar" ? "ServiceNameAr" : "ServiceNameEn"),
                        ArabicName = Store.Text(s, "ServiceNameAr"), ServiceId = Store.Text(s, "ServiceCardId"), ServiceName = Store.Text(s, "ServiceNameEn"), StatusId = a.Status,
                        StatusDescription = Store.Text(store.Section("statuses").OfType<JsonObject>().FirstOrDefault(x => Store.Text(x, "Id") == a.Status.ToString()), c["lang"] == "ar" ? "Ar" : "En"),
                        CertificateDate = a.SubmitDate?.ToString("yyyy-MM-dd"), LastUpdateDate = a.SubmitDate?.ToString("yyyy-MM-dd")
                    };
                }).ToList(), Status = 200, Status_id = 200
            }));
            r.On("GET", Api + "/reconsiderequivalency/checkavailability/{number}", Need.User, c => Ok(Reconsiderable(c.User, c["number"]) != null));
            r.On("POST", Api + "/reconsiderequivalency/submit", Need.User, c =>
                Submit(c, "109.12.025.000", c["CrmApplicationId"], Reconsiderable(c.User, c["ApplicationId"]) == null ? "This equivalency can't be reconsidered."
                    : Missing(c, "ObjectionTypeId", "ObjectionReasons")));

            // The legacy request (cert-equiv-he): the equivalency behind an application number, then the objection with its attachments.
            r.On("GET", Ms + "/cert-equiv-he/api/v1/Lookups/objectiontypes", Need.None, c => Ok(Root(Lookups("objectionTypes"))));
            r.On("GET", Ms + "/cert-equiv-he/api/v1/Reconsideration/{number}", Need.User, c =>
            {
                var a = Reconsiderable(c.User, c["number"]);
                var list = a == null ? new List<object>() : new List<object> { new { applicationId = c["number"], certificateId = CertificateNumber(a).ToString() } };
                return Ok(new { reconsiderableEquivalency = list, timeStamp = DateTime.Now, status = "success" });
            });
            r.On("POST", Ms + "/cert-equiv-he/api/v1/Reconsideration", Need.User, c =>
                Submit(c, "7577", null, Reconsiderable(c.User, c["applicationId"]) == null ? "This equivalency can't be reconsidered."
                    : Missing(c, "objectionType", "obectionReason") ?? (c.Body["attachments"] == null ? "An attachment is required." : null)));
        }

        // One of the user's submitted equivalencies (by application number) that no reconsideration names yet.
        static ServiceApplication Reconsiderable(Account user, string number)
        {
            var a = store.Applications.FirstOrDefault(x => x.Owner == user && IsEquivalency(x) && Shows(x, number));
            bool asked = a != null && store.Messages.Any(m => m.Sender == user && (m.Kind == "submit:109.12.025.000" || m.Kind == "submit:7577")
                && Shows(a, Store.Text(m.Body, "ApplicationId")));
            return asked ? null : a;
        }

        // The numbers an application goes by: the request number My applications shows (REQ-000002), its order number, its digits
        // (000002, what the app's numeric entry keeps of it) or the bare number.
        static bool Shows(ServiceApplication a, string number) => (int.TryParse(number?.Trim(), out int n) && n == Number(a)) || Store.Same(a.BackendRequestId, number) || Store.Same(a.OrderNumber, number);

        static void MapVerification(Routes r)
        {
            // VerifyCertificateAuthenticityController.Verify: {businessId, verificationCode} of a certificate the ministry issued.
            r.On("POST", Api + "/VerifyingCertificateAuthenticity/Verify", Need.None, c =>
            {
                var a = Issued(c["businessId"], c["verificationCode"]);
                return Ok(a == null ? new { IsValid = false, FileName = (string)null, Base64 = (string)null }
                    : new { IsValid = true, FileName = "certificate-" + CertificateNumber(a) + ".pdf", Base64 = Pdf(a) });
            });

            // EquivalencyHEController.VerifyIssueCertificate: the same register, by document and verification number.
            r.On("GET", Api + "/EquivalencyHE/VerfyIssueCertificate/lang/{lang}/documentNo/{doc}/verficationNo/{code}", Need.None, c =>
            {
                var a = Issued(c["doc"], c["code"]);
                return Ok(a == null ? new { Status_id = 404, Status = "not found", CertificateDetailsItems = new List<object>() }
                    : new { Status_id = 200, Status = "success", CertificateDetailsItems = new List<object> { new { Certificate = Pdf(a) } } });
            });
        }

        // A one-page PDF naming the certificate.
        static string Pdf(ServiceApplication a)
        {
            var text = "Certificate " + CertificateNumber(a) + " - " + Store.Text(store.FindService(a.ServiceId), "ServiceNameEn") + " - " + a.SubmitDate?.ToString("yyyy-MM-dd");
            var pdf = "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj 2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj 3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Contents 4 0 R>>endobj\n"
                + "4 0 obj<</Length " + (text.Length + 30) + ">>stream\nBT /F1 14 Tf 50 780 Td (" + text + ") Tj ET\nendstream endobj\ntrailer<</Root 1 0 R>>\n%%EOF";
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(pdf));
        }

        static void MapRequests(Routes r)
        {
            // To whom it may concern (cwce-inst): lookups, the profile and the request.
            r.On("GET", Ms + "/cwce-inst/api/v1/Lookups/{name}/{a?}/{b?}/{m?}", Need.None, c =>
            {
                var list = c["name"].ToLowerInvariant() switch
                {
                    "nationality" => Lookups("nationalities"),
                    "studycountries" => Lookups("countries"),
                    "eductionalinstetution" => Lookups("institutes"),
                    "studylevel" => Lookups("studyLevels", Under(c["a"])),
                    "major" => Lookups("majors", Under(c["b"])),
                    "submajor" => Lookups("concentrations", Under(c["m"])),
                    "mobilecode" => Lookups("mobileCodes"),
                    "studytype" => Lookups("studyTypes"),
                    "programs" => Lookups("programs"),
                    _ => null
                };
                return list == null ? Results.NotFound() : Ok(Root(list));
            });
            r.On("GET", Ms + "/cert-equiv/api/v1/UserProfile/profile", Need.User, c =>
            {
                var p = store.ProfileOf(c.User);
                var mobile = Store.Text(p, "MobileNumber") ?? "";
                return Ok(new
                {
                    userProfile = new { email = c.User.Email, studentName = Store.Text(p, "FullName"), contactNo = mobile.Length == 10 ? mobile.Substring(3) : mobile, emiratesId = Store.Text(p, "EmiratesIdNumber") },
                    timeStamp = DateTime.Now.ToString("s"), status = "success"
                });
            });
            r.On("POST", Ms + "/cwce-inst/api/v1/CertificateWhomConcern", Need.User, c =>
                Submit(c, "7582", null, Missing(c, "currentEducationalInstitutionName", "studyTypeId", "studyEducationalInstitutionId", "studyLevelId", "studyMajorId", "applicantName", "mobileNumber", "idNumber", "nationalityId")));

            // Equivalency & attestation request (EquivalencyHEController, InquireProgramUAE paths): lookups and the submit of the draft.
            r.On("GET", Api + "/InquireProgramUAE/lookups/{lang}", Need.User, c => Ok(new
            {
                institutes = Named("institutes", c["lang"]), studyLevels = Named("studyLevels", c["lang"]), studyTypes = Named("studyTypes", c["lang"]), studyPrograms = Named("programs", c["lang"])
            }));
            r.On("GET", Api + "/InquireProgramUAE/lookup/{kind}/{lang}", Need.User, c =>
            {
                var (name, parent) = c["kind"].ToLowerInvariant() switch
                {
                    "studylevels" => ("studyLevels", c["instituteid"]),
                    "majors" => ("majors", c["studylevelid"]),
                    "concentrates" => ("concentrations", c["majorid"]),
                    _ => (null, null)
                };
                return name == null ? Results.NotFound() : Ok(Rows(name).Where(Under(parent)).Select(x => new { id = (int)x[0], Name = Name(x, c["lang"]) }).ToList());
            });
            r.On("POST", Api + "/InquireProgramUAE/submit", Need.User, c =>
                Submit(c, "109.12.011.000", c["CrmApplicationId"], Missing(c, "ApplicantName", "ApplicantArabicName", "StudyTypeId", "UniversityId", "StudyLevelId", "MajorId")));
        }
    }
}
