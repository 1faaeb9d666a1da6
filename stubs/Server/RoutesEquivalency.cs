// Stand-in for the ministry's server: certificate equivalency of higher-education degrees (new EquivalencyHE and the legacy
// cert-equiv flow) and of school certificates (EquivalencyGE services and the cert-equiv GeneralEducation request).
using System.Text.Json.Nodes;
using static JaldeZo.Server.Routes;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public static class RoutesEquivalency
    {
        public const int Submitted = 116020001;
        static Store store;

        static JsonObject Data => store.Seed["equivalency"].AsObject();

        public static void Map(Routes r, Store s)
        {
            store = s;
            SeedServices();
            MapHigherEducation(r);
            MapGeneralEducation(r);
            MapLegacy(r);
        }

        // Rows [id, English, Arabic, ...] of a seed list as LookupsJsonModel.
        static List<object> Lookups(string name, Func<JsonArray, bool> where = null) => (Data["lookups"][name]?.AsArray() ?? new JsonArray()).OfType<JsonArray>()
            .Where(x => where == null || where(x)).Select(x => (object)new { id = x[0].ToString(), englishName = (string)x[1], arabicName = (string)x[2] }).ToList();

        static object Root(List<object> list) => new { list, timeStamp = DateTime.Now, status = "success" };

        static ServiceApplication Own(Call c, string id) => store.FindApplication(c.User, id);

        // The services this area adds to the catalogue, and the attachment configurations their view models ask for by name.
        static void SeedServices()
        {
            var services = store.Section("services");
            foreach (var add in Data["services"].AsArray())
            {
                if (store.FindService(Store.Text(add.AsObject(), "Id")) == null)
                {
                    services.Add(add.DeepClone());
                }
            }
            foreach (var entry in Data["configs"].AsObject())
            {
                var service = store.FindService(entry.Key);
                var configs = service["DocumentServiceConfigurations"] as JsonArray ?? new JsonArray();
                service["DocumentServiceConfigurations"] = configs;
                foreach (string name in entry.Value.AsArray().Select(n => (string)n).SelectMany(Expand))
                {
                    var attachments = new JsonArray();
                    foreach (var att in Data["attachments"].AsArray())
                    {
                        var a = att.DeepClone().AsObject();
                        a["id"] = Store.Text(service, "Id") + "-" + name + "-" + Store.Text(a, "id");
                        a["serviceId"] = Store.Text(service, "Id");
                        attachments.Add(a);
                    }
                    configs.Add(new JsonObject { ["id"] = "cfg-" + Store.Text(service, "Id") + "-" + name, ["nameEN"] = name, ["nameAR"] = name, ["attachments"] = attachments });
                }
            }
        }

        // "a|b-c|d" stands for every name a-c, a-d, b-c, b-d.
        static IEnumerable<string> Expand(string pattern) => pattern.Split('-').Aggregate(new[] { "" }.AsEnumerable(),
            (names, part) => names.SelectMany(n => part.Split('|').Select(p => n.Length == 0 ? p : n + "-" + p)));

        // Submit of the application whose draft the steps saved: stored as submitted, numbered, the body kept as its data.
        static IResult Submit(Call c, string crmKey, string[] required, bool update)
        {
            var a = Own(c, c[crmKey]);
            if (a == null)
            {
                return Fail(500, new { ErrorMessage = "Unknown application." });
            }
            var missing = required.FirstOrDefault(k => string.IsNullOrWhiteSpace(Find(c.Body, k)));
            if (missing != null)
            {
                return Fail(500, new { ErrorMessage = "Missing " + missing + "." });
            }
            if (update ? a.SubmitDate == null : a.Status == Submitted)
            {
                return Fail(500, new { ErrorMessage = update ? "The application was not submitted yet." : "The application was already submitted." });
            }
            a.DraftJson = c.Body.ToJsonString();
            a.Status = Submitted;
            a.SubmitDate ??= DateTime.Now;
            a.BackendRequestId ??= "REQ-" + a.OrderNumber.Substring(4);
            return Ok(new { status = 200, applicationId = a.OrderNumber, timeStamp = DateTime.Now });
        }

        // A field anywhere in the body (nested objects included), by name in any case.
        static string Find(JsonNode node, string name)
        {
            if (node is JsonObject o)
            {
                foreach (var p in o)
                {
                    var v = string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase) && p.Value is JsonValue ? Store.Text(o, p.Key) : Find(p.Value, name);
                    if (v != null)
                    {
                        return v;
                    }
                }
            }
            return null;
        }

        // SavePaymentDetail: only an application the billing stand-in marked paid has its payment recorded.
        static IResult SavePayment(Call c)
        {
            var a = Own(c, c["CRMApplicationId"]);
            return a == null ? Results.NotFound() : !a.ApplicationPaid ? Fail(400, new { ErrorMessage = "The application is not paid." }) : Ok(new { status = 200 });
        }

        static IResult Details(Call c)
        {
            var a = Own(c, c["crmApplicationId"]);
            return a?.DraftJson == null ? Results.NotFound() : Ok(JsonNode.Parse(a.DraftJson));
        }

        static void MapHigherEducation(Routes r)
        {
            r.On("GET", Api + "/EquivalencyHE/Lookups/{lang}", Need.User, c => Ok(new
            {
                countries = Lookups("countries"), studyAreaCodes = Lookups("studyAreaCodes"), mobileCodes = Lookups("mobileCodes"), objectionTypes = Lookups("objectionTypes"),
                emirates = Lookups("emirates"), studyLevels = Lookups("studyLevels"), studyTypes = Lookups("studyTypes"), residencyStatus = Lookups("residencyStatus"),
                organizations = Lookups("organizations")
            }));

            // Institutes of a study country (the Configuration country id); "Other" (-99) is added by the app.
            r.On("GET", Api + "/EquivalencyHE/lookup/instituedetails/lang/{lang}/country/{country}", Need.User, c => Ok(new
            {
                institueDetailsLookupItems = Data["institutes"].AsArray().OfType<JsonArray>().Where(x => Same((string)x[3], c["country"]))
                    .Select(x => new { id = (int)x[0], name = (string)x[1], category = (int)x[2] }).ToList()
            }));

            // The application's category: the institute's own one; an unknown (typed-in) institute is category 4; a study
            // start before 2000 lowers the category by one step (older degrees need the fuller checks).
            r.On("GET", Api + "/EquivalencyHE/institute-category/institute/{id}/studyAreaCode/{area}/studyStartDate/{year}", Need.User, c =>
            {
                var institute = Data["institutes"].AsArray().OfType<JsonArray>().FirstOrDefault(x => x[0].ToString() == c["id"]);
                if (!int.TryParse(c["year"], out int year) || year < 1950 || year > DateTime.Now.Year)
                {
                    return Fail(400, new { ErrorMessage = "Invalid study start year." });
                }
                int category = institute == null ? 4 : (int)institute[2];
                return Ok(new { categoryId = year < 2000 ? Math.Min(category + 1, 4) : category });
            });

            r.On("POST", Api + "/EquivalencyHE/submit", Need.User, c => Submit(c, "crmApplicationId", new[] { "applicantFullName", "title", "studyCountryId", "email" }, false));
            r.On("POST", Api + "/EquivalencyHE/update", Need.User, c => Submit(c, "crmApplicationId", new[] { "applicantFullName", "title" }, true));
            r.On("POST", Api + "/EquivalencyHE/SavePaymentDetail", Need.User, SavePayment);
            r.On("GET", Api + "/EquivalencyHE/get", Need.User, Details);
        }

        static void MapGeneralEducation(Routes r)
        {
            r.On("GET", Api + "/EquivalencyGE/Lookups/{lang}", Need.User, c => Ok(new { MobileCodes = Lookups("mobileCodes"), SecondaryCurriculums = Lookups("curriculums") }));

            // The UAE schools of an emirate (the app adds "Other").
            r.On("GET", Api + "/EquivalencyGE/lookup/UAESchool/lang/{lang}/emiratesId/{emirate}", Need.User, c => Ok(new
            {
                List = Data["schools"].AsArray().OfType<JsonArray>().Where(x => x[2].ToString() == c["emirate"])
                    .Select(x => new { id = x[0].ToString(), Name = (string)x[c["lang"] == "ar" ? 3 : 1] }).ToList()
            }));

            r.On("POST", Api + "/EquivalencyGE/submit", Need.User, c => Submit(c, "CrmApplicationId", new[] { "ApplicantFullName", "Email", "Title", "StudyCountryId" }, false));
            r.On("POST", Api + "/EquivalencyGE/update", Need.User, c => Submit(c, "CrmApplicationId", new[] { "ApplicantFullName", "Title" }, true));
            r.On("POST", Api + "/EquivalencyGE/SavePaymentDetail", Need.User, SavePayment);
            r.On("GET", Api + "/EquivalencyGE/get", Need.User, Details);

            // School certificate equivalency (cert-equiv GeneralEducation): one request with its attachments, numbered at once, kept
            // under the catalogue service of the request's cert-equiv service id (seed "generalEducationServices").
            r.On("POST", Ms + "/cert-equiv/api/v1/GeneralEducation", Need.User, c =>
            {
                var missing = new[] { "name", "contactNo", "schoolName", "certificateName", "graduateYear" }.FirstOrDefault(k => string.IsNullOrWhiteSpace(c[k]));
                if (missing != null || (c.Body["attachments"] as JsonArray)?.Count == 0)
                {
                    return Fail(400, new { ErrorMessage = "Missing " + (missing ?? "attachments") + "." });
                }
                var service = (string)Data["generalEducationServices"][c["serviceId"] ?? ""];
                if (service == null)
                {
                    return Fail(400, new { ErrorMessage = "Unknown service." });
                }
                var a = NewApplication(c, service, c.Body);
                return Ok(new { status = 200, applicationId = a.BackendRequestId, timeStamp = DateTime.Now });
            });
            // The request as sent, its attachments read back as "attachment" (CertificateEquivalenceJsonModel).
            r.On("GET", Ms + "/cert-equiv/api/v1/GeneralEducation/{id}", Need.User, c =>
            {
                var a = Own(c, c["id"]);
                var data = a == null ? null : JsonNode.Parse(a.DraftJson).AsObject();
                if (data != null)
                {
                    data["attachment"] = data["attachments"]?.DeepClone();
                }
                return a == null ? Results.NotFound() : Ok(new { certificateEquivalency = data, timeStamp = DateTime.Now, status = "success" });
            });
            r.On("GET", Ms + "/cert-equiv/api/v1/Lookups/{name}", Need.None, c =>
            {
                var list = Lookups(c["name"].ToLowerInvariant());
                return list.Count == 0 ? Results.NotFound() : Ok(Root(list));
            });
        }

        static ServiceApplication NewApplication(Call c, string serviceKey, JsonObject data)
        {
            var s = store.FindService(serviceKey);
            var a = new ServiceApplication
            {
                Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(s, "Id"), ProductNumber = Store.Text(s, "ProductNumber"),
                Owner = c.User, CreationDate = DateTime.Now, SubmitDate = DateTime.Now, Status = Submitted, DraftJson = data.ToJsonString(), Source = 2
            };
            a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
            store.Applications.Add(a);
            return a;
        }

        // The legacy flow: general information opens the application; certificates, transfer hours, previous certificates and
        // attachments are kept in lists of its data (each item numbered), read back for view and edit.
        static void MapLegacy(Routes r)
        {
            const string Legacy = Ms + "/cert-equiv/api/v1/";
            r.On("POST", Legacy + "GeneralInformation", Need.User, c =>
            {
                if (string.IsNullOrWhiteSpace(c["StudentName"]) || string.IsNullOrWhiteSpace(c["MobileNumber"]))
                {
                    return Fail(400, new { status = "failed", errors = new[] { new { message = "Student name and mobile number are required." } } });
                }
                var a = NewApplication(c, "svc-5035", new JsonObject { ["GeneralInformation"] = c.Body.DeepClone() });
                a.Status = Store.Draft;
                return Ok(new { status = "success", applicationId = a.OrderNumber });
            });
            r.On("GET", Legacy + "GeneralInformation/{id}", Need.User, c => LegacyData(c, d => new { GeneralInformation = d["GeneralInformation"] }));
            foreach (var (path, list, key) in new[] { ("CertificateDetails", "CertificateList", "CertificateId"), ("TransferHours", "TransferHourList", "TransferHourId"),
                ("PreviousCertificates", "PreviousCertList", "PreviousCertificateId"), ("Attachments", "Attachments", "AttachmentId") })
            {
                r.On("POST", Legacy + path, Need.User, c => LegacyItem(c, list, key, false));
                r.On("PUT", Legacy + path, Need.User, c => LegacyItem(c, list, key, true));
            }
            r.On("GET", Legacy + "Certificates/{id}", Need.User, c => LegacyData(c, d => new { CertificateList = d["CertificateList"] ?? new JsonArray() }));
            // Equivalency application follow-up: the caller's HE equivalency applications with their first certificate.
            r.On("GET", Legacy + "FollowUp", Need.User, c => Ok(store.Applications.Where(a => a.Owner == c.User && a.ProductNumber == Store.Text(store.FindService("svc-5035"), "ProductNumber")).Select(a =>
                {
                    var d = LegacyView(a);
                    var cert = (d["CertificateList"] as JsonArray)?.LastOrDefault() as JsonObject ?? new JsonObject();
                    var level = (Data["lookups"]["studyLevels"] as JsonArray)?.OfType<JsonArray>().FirstOrDefault(x => x[0].ToString() == Store.Text(cert, "CertificateLevelId"));
                    return new
                    {
                        Name = Store.Text(d["GeneralInformation"] as JsonObject, "StudentName") ?? Store.Text(a.Owner.Profile, "FirstNameEN") + " " + Store.Text(a.Owner.Profile, "LastNameEN"),
                        ApplicationNumber = a.OrderNumber, CertificateNo = Store.Text(cert, "CertificateId"), Status = a.Status.ToString(),
                        CertificateHead = Store.Text(cert, "CertificateName") ?? Store.Text(d, "certificate"), StudyLevel = (string)level?[1]
                    };
                }).ToList()));
            r.On("GET", Legacy + "PreviousCertificates/{id}", Need.User, c => LegacyData(c, d => new { PreviousCertList = d["PreviousCertList"] ?? new JsonArray() }));
            r.On("GET", Legacy + "TransferHours/{id}/{cert}", Need.User, c => LegacyData(c, d => new
            {
                TransferHourList = new JsonArray((d["TransferHourList"] as JsonArray ?? new JsonArray()).Where(x => Store.Text(x.AsObject(), "CertificateId") == c["cert"]).Select(x => x.DeepClone()).ToArray())
            }));
        }

        static IResult LegacyData(Call c, Func<JsonObject, object> shape)
        {
            var a = Own(c, c["id"]);
            return a == null ? Results.NotFound() : Ok(shape(LegacyView(a)));
        }

        // An application made through the new flow (EquivalencyHE) seen by the legacy flow: its general information, its
        // certificate and previous certificates in the legacy shapes, added beside the new flow's fields.
        static JsonObject LegacyView(ServiceApplication a)
        {
            var d = JsonNode.Parse(a.DraftJson ?? "{}").AsObject();
            if (d["GeneralInformation"] != null || d["certificateDetails"] is not JsonObject cd)
            {
                return d;
            }
            string T(JsonObject o, string k) => Store.Text(o, k);
            d["GeneralInformation"] = new JsonObject
            {
                ["ApplicationId"] = a.OrderNumber, ["StudentName"] = T(d, "applicantFullName"), ["IDnumber"] = T(d, "eidNumber"), ["NationalityId"] = T(d, "nationalityId"),
                ["DateOfBirth"] = T(d, "dateOfBirth"), ["MobileCode"] = T(d, "mobileCode"), ["MobileNumber"] = T(d, "mobileNumber"), ["PhoneCode"] = T(d, "phoneCode"), ["phoneNumber"] = T(d, "phoneNumber")
            };
            int.TryParse(new string((T(cd, "graduationYear") ?? "").Take(4).ToArray()), out var end);
            int.TryParse(new string((T(cd, "studyStartDate") ?? "").Take(4).ToArray()), out var start);
            var years = Math.Max(end - start, 1);
            d["CertificateList"] = new JsonArray(new JsonObject
            {
                ["CertificateId"] = "1", ["applicationId"] = a.OrderNumber, ["CertificateName"] = T(cd, "title"), ["CertIssueInstitue"] = T(cd, "instituteName"), ["CountryId"] = PlainCountry(T(cd, "studyCountryId")),
                ["Major"] = T(cd, "major"), ["Specialization"] = T(cd, "specialization"), ["YearOfStartStudy"] = T(cd, "studyStartDate"), ["GraduationYear"] = T(cd, "graduationYear"), ["CountOfCreditHours"] = T(cd, "noofHours"),
                ["CertificateLevelId"] = T(cd, "studyLevelId"), ["NoOfYears"] = years.ToString(), ["NoOfSemesters"] = (2 * years).ToString()
            });
            d["PreviousCertList"] = new JsonArray((d["previousCertificates"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select((p, i) => (JsonNode)new JsonObject
            {
                ["PreviousCertificateId"] = (i + 1).ToString(), ["applicationId"] = a.OrderNumber, ["CertificateTitle"] = T(p, "title"), ["EducationalEstablishment"] = T(p, "educationalInstitute"),
                ["FromYear"] = T(p, "studyStartYear"), ["ToYear"] = T(p, "graduationYear"), ["StudyLevelId"] = T(p, "studyLevelId"), ["CountryId"] = PlainCountry(T(p, "countryId"))
            }).ToArray());
            return d;
        }

        // Adds (or, on PUT, replaces by its id) one item of the application named by the body's applicationId.
        static IResult LegacyItem(Call c, string list, string key, bool update)
        {
            var a = Own(c, c["applicationId"]);
            if (a == null)
            {
                return Fail(404, new { status = "failed", errors = new[] { new { message = "Unknown application." } } });
            }
            var data = LegacyView(a);
            var items = data[list] as JsonArray ?? new JsonArray();
            data[list] = items;
            var item = c.Body.DeepClone().AsObject();
            var old = update ? items.FirstOrDefault(x => Store.Text(x.AsObject(), key) == c[key]) : null;
            if (update && old == null)
            {
                return Fail(404, new { status = "failed", errors = new[] { new { message = "Unknown " + key + "." } } });
            }
            item[key] = update ? c[key] : store.Next().ToString();
            if (old != null)
            {
                items[items.IndexOf(old)] = item;
            }
            else
            {
                items.Add(item);
            }
            if (list == "CertificateList" && data["certificateDetails"] is JsonObject details)
            {
                foreach (var (from, to) in new[] { ("CertificateName", "title"), ("Major", "major"), ("Specialization", "specialization") })
                {
                    details[to] = c[from] ?? Store.Text(details, to);
                }
            }
            // Previous certificates written back in the new flow's shape (the reverse of LegacyView's), each over the one it was read from.
            if (list == "PreviousCertList" && data["previousCertificates"] is JsonArray previous)
            {
                var written = new JsonArray(items.OfType<JsonObject>().Select((p, i) =>
                {
                    var back = (previous.ElementAtOrDefault(i) as JsonObject)?.DeepClone().AsObject() ?? new JsonObject();
                    foreach (var (from, to) in new[] { ("CertificateTitle", "title"), ("EducationalEstablishment", "educationalInstitute") })
                    {
                        back[to] = Store.Text(p, from) ?? Store.Text(back, to);
                    }
                    back["countryId"] = ConfigCountry(Store.Text(p, "CountryId")) ?? Store.Text(back, "countryId");
                    foreach (var (from, to) in new[] { ("FromYear", "studyStartYear"), ("ToYear", "graduationYear"), ("StudyLevelId", "studyLevelId") })
                    {
                        back[to] = int.TryParse(Store.Text(p, from), out int n) ? n : back[to]?.DeepClone();
                    }
                    return (JsonNode)back;
                }).ToArray());
                data["previousCertificates"] = written;
            }
            if (list == "Attachments")
            {
                a.Status = Submitted;
                a.SubmitDate ??= DateTime.Now;
                a.BackendRequestId ??= "REQ-" + a.OrderNumber.Substring(4);
            }
            a.DraftJson = data.ToJsonString();
            return Ok(new { status = "success", applicationId = a.OrderNumber, certificateId = Store.Text(item, "CertificateId") });
        }

        static bool Same(string a, string b) => Store.Same(a, b) || Store.Same(a, PlainCountry(b));

        // A country as the Configuration list (the new flow) gives it, a GUID ending in its number, and as the equivalency lookups (the older flow) do, the number alone.
        static string PlainCountry(string id) => Guid.TryParse(id, out var g) ? g.ToString("N").TrimStart('0') : id;

        static string ConfigCountry(string id) => int.TryParse(id, out var n) ? new Guid(n.ToString("D32")).ToString() : id;
    }
}
