// Stand-in for the ministry's server: enrolment in public HE institutions, home-track and special-needs registration,
// study-programme and institute inquiries, HE-institution licences and the student academic record (seed "education").
using System.Text.Json.Nodes;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public static class RoutesEducation
    {
        const int Submitted = 116020001;
        const string Api = Routes.Api, Ms = Routes.Ms;

        public static void Map(Routes r, Store store)
        {
            JsonObject Seed(string name) => store.Seed["education"]?[name]?.AsObject() ?? new JsonObject();

            // Enrolment (EnrollStudentsInPublicHEIController): the lookups, then each cascaded list filtered by the
            // query values whose names its items carry (area by emirateId, school by schoolTypeId/zoneId/genderId...).
            r.On("GET", Api + "/NapoCurrentStudentRegistration/lookups", Need.None, c => Ok(Seed("napo")["lookups"]));
            r.On("GET", Api + "/MappedLookup/GetEmirates", Need.None, c => Ok(Seed("napo")["emirates"]));
            r.On("GET", Api + "/NapoCurrentStudentRegistration/lookup/{name}", Need.None, c =>
            {
                var items = Seed("napo")["lists"]?[c["name"]]?.AsArray();
                if (items == null)
                {
                    return Results.NotFound();
                }
                var list = items.OfType<JsonObject>().Where(i => c.Request.Query.All(q => !i.ContainsKey(q.Key) || Store.Text(i, q.Key) == q.Value.ToString()))
                    .Select(i => new { id = Store.Text(i, "id"), name = Store.Text(i, "name"), is_selected = 0 }).ToList();
                return Ok(new { list, status = 200, status_id = 1 });
            });
            r.On("POST", Api + "/NapoCurrentStudentRegistration/submit", Need.User, c =>
            {
                var missing = new[] { "napoStudentGeneralRequest.nameArabic", "napoStudentGeneralRequest.emirateId", "napoStudentPreferenceRequest.preference1Id" }
                    .FirstOrDefault(f => string.IsNullOrWhiteSpace(Find(c.Body[f.Split('.')[0]] as JsonObject, f.Split('.')[1])));
                if (missing != null)
                {
                    return Fail(400, new { status = 400, reason = missing + " is required." });
                }
                var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && x.Id == Find(c.Body, "crmApplicationId"))
                    ?? Add(store, c.User, "109.10.001.000");
                return Ok(new { applicationId = Submit(a, c.Body), status = 200, status_id = 1 });
            });

            // Study programme abroad (InquireProgramNonUAEController).
            r.On("GET", Api + "/InquireProgramNonUAE/lookups/{lang}", Need.None, c => Ok(Seed("inquire")["lookups"]));
            r.On("GET", Api + "/InquireProgramNonUAE/lookup/universities/{lang}", Need.None, c =>
                Ok(Seed("inquire")["universities"].AsArray().OfType<JsonObject>().Where(u => Store.Text(u, "countryId") == c["countryId"])));
            r.On("GET", Api + "/InquireProgramNonUAE/university-category/universityId/{u}/studyAreaId/{a}/studyStartYear/{y}", Need.None, c =>
            {
                var u = Seed("inquire")["universities"].AsArray().OfType<JsonObject>().FirstOrDefault(x => Store.Text(x, "id") == c["u"]);
                return Ok(new { categoryId = u == null ? 2 : (int)u["category"] });
            });
            r.On("POST", Api + "/InquireProgramNonUAE/submit", Need.User, c => Receive(store, c, "109.12.007.000", "UniversityId", "StudyAreaId", "Email"));

            // The older institute inquiry (CallApi, edu-inst-inq): lookups as APIResultRoot {list}, the inquiry as ApiResult.
            r.On("GET", Ms + "/edu-inst-inq/api/v1/Lookups/{name}", Need.None, c => List(Seed("instituteInquiry")[c["name"]]));
            r.On("POST", Ms + "/edu-inst-inq/api/v1/Inquiries", Need.User, c => Result(store, c, "edu-inst-inq", "email", "mobileNumber"));

            // Home-track registration (HomeTrackWebRequests): one application a user, kept section by section; the website
            // starts them (seed "education.homeTrackApplications"), the app views and edits them.
            foreach (var seeded in store.Seed["education"]?["homeTrackApplications"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                Add(store, store.FindAccount(Store.Text(seeded, "owner")), "109.10.008.000").DraftJson = seeded["data"].ToJsonString();
            }
            r.On("GET", Ms + "/reg-hs/api/v1/Lookups/{name}", Need.None, c => Ok(new { items = Seed("homeTrack")[c["name"]], timeStamp = DateTime.Now, status = "success" }));
            foreach (var section in new[] { "StudentGeneral", "StudentAddress", "StudentHealth", "StudentEmployee", "StudentDocument" })
            {
                var key = char.ToLower(section[0]) + section.Substring(1);
                foreach (var method in new[] { "POST", "PUT" })
                {
                    r.On(method, Ms + "/reg-hs/api/v1/" + section, Need.User, c =>
                    {
                        var a = HomeTrack(store, c.User) ?? Add(store, c.User, "109.10.008.000");
                        var data = Data(a);
                        if (method == "POST" && key == "studentDocument")
                        {
                            var docs = data["studentDocuments"] as JsonArray ?? new JsonArray();
                            docs.Add(c.Body.DeepClone());
                            data["studentDocuments"] = docs;
                        }
                        else
                        {
                            // A PUT changes the fields it sends; the section's other fields (the email the website took) stay.
                            var part = data[key] as JsonObject;
                            if (method == "POST" || part == null)
                            {
                                data[key] = part = new JsonObject();
                            }
                            foreach (var field in c.Body.AsObject())
                            {
                                part[field.Key] = field.Value?.DeepClone();
                            }
                            part["id"] = a.OrderNumber;
                        }
                        a.DraftJson = data.ToJsonString();
                        return Ok(new { status = "Success", applicationId = a.OrderNumber });
                    });
                }
                r.On("GET", Ms + "/reg-hs/api/v1/" + section, Need.User, c =>
                    Ok(new { details = Data(HomeTrack(store, c.User))[key] ?? new JsonObject { ["id"] = "0" }, timeStamp = DateTime.Now, status = "success" }));
            }
            r.On("GET", Ms + "/reg-hs/api/v1/CheckBusinessRules", Need.User, c => Ok(new { status = "Success" }));
            r.On("GET", Ms + "/reg-hs/api/v1/Profile", Need.User, c =>
            {
                var a = HomeTrack(store, c.User);
                if (a == null)
                {
                    return Results.NotFound();
                }
                // The sections as DetailsHomeTrack reads them: lookup ids become {id, englishName, arabicName}.
                var data = Data(a);
                var lookups = new Dictionary<string, string> { ["studyGrade"] = "grades", ["countryOfBirth"] = "countries", ["studentGender"] = "gender",
                    ["studentNationality"] = "countries", ["residenceEmirate"] = "emirates", ["disability"] = "disability",
                    ["disabilityCategory"] = "disabilitycategory", ["isEmployee"] = "isemployee", ["documentType"] = "documenttypes" };
                var parts = data.Select(f => f.Value).OfType<JsonObject>().Concat((data["studentDocuments"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()).ToList();
                foreach (var part in parts)
                {
                    part["applicationNo"] = a.OrderNumber;
                    part["ellatecStudentId"] ??= part["ellatecStudentNo"]?.DeepClone();
                    foreach (var field in part.Where(f => lookups.ContainsKey(f.Key) && f.Value is JsonValue).ToList())
                    {
                        var id = Store.Text(part, field.Key);
                        part[field.Key] = Seed("homeTrack")[lookups[field.Key]]?.AsArray().OfType<JsonObject>().FirstOrDefault(x => Store.Text(x, "id") == id)?.DeepClone()
                            ?? new JsonObject { ["id"] = id };
                    }
                }
                return Ok(new { details = data, status = "success" });
            });
            r.On("POST", Ms + "/reg-hs/api/v1/Submit", Need.User, c =>
            {
                var a = HomeTrack(store, c.User);
                var data = Data(a);
                var missing = new[] { "studentGeneral", "studentAddress", "studentHealth", "studentEmployee", "studentDocuments" }.FirstOrDefault(k => data[k] == null);
                if (missing != null)
                {
                    return Fail(400, new { status = "Failed", errors = new[] { new { errorMessages = new { en = missing + " is missing.", ar = missing } } } });
                }
                return Ok(new { status = "Success", applicationId = Submit(a, null) });
            });

            // Special-needs registration (SpecialNeedRegisterationWebRequest): stored, viewed and edited by request number.
            r.On("POST", Ms + "/spc-adm/api/v1/SpecialNeedAdmission", Need.User, c => Result(store, c, "109.10.009.000", "studentName", "applicantName"));
            r.On("PUT", Ms + "/spc-adm/api/v1/SpecialNeedAdmission", Need.User, c => Change(store, c, Find(c.Body, "requestId") ?? Find(c.Body, "id")));
            r.On("GET", Ms + "/spc-adm/api/v1/SpecialNeedAdmission/{id}", Need.User, c => View(store, c, "specialNeedAdmissionDetails"));

            // Student academic record (TWIMC sequence).
            r.On("POST", Ms + "/twimc-seq/api/v1/TWIMCSequence", Need.User, c => Receive(store, c, "109.12.008.000", "studentName", "whomToSubmit"));
            r.On("GET", Ms + "/twimc-seq/api/v1/TWIMCSequence/{id}", Need.User, c => View(store, c, "twimcSequence"));

            // HE-institution licence and its renewal: the application with its attachments.
            r.On("POST", Ms + "/lice-inst/api/v1/Licensure", Need.User, c => Receive(store, c, "109.22.002.000", "educationalInstitutionName", "applicantName"));
            r.On("POST", Ms + "/ren-lice-he/api/v1/RenewalLicense", Need.User, c => Receive(store, c, "109.22.002.003", "educationalInstitutionName", "applicantName", "attachments"));
        }

        static ServiceApplication Add(Store store, Account owner, string product)
        {
            var a = new ServiceApplication
            {
                Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = store.FindService(product) is JsonObject s ? Store.Text(s, "Id") : product,
                ProductNumber = product, Owner = owner, CreationDate = DateTime.Now, Status = Store.Draft
            };
            store.Applications.Add(a);
            return a;
        }

        // Submits the application (body kept as its data when given) and returns its request number.
        static string Submit(ServiceApplication a, JsonObject body)
        {
            if (body != null)
            {
                a.DraftJson = body.ToJsonString();
            }
            a.Status = Submitted;
            a.SubmitDate ??= DateTime.Now;
            a.BackendRequestId ??= "REQ-" + a.OrderNumber.Substring(4);
            return a.BackendRequestId;
        }

        static string Missing(Call c, string[] required)
        {
            return required.FirstOrDefault(f => c.Body[f] is JsonArray list ? list.Count == 0 : string.IsNullOrWhiteSpace(Find(c.Body, f)));
        }

        // ReceiveJsonModel answers: {applicationId, status 200} or 400 with the first required field missing; the draft named by crmApplicationId is the one submitted.
        static IResult Receive(Store store, Call c, string product, params string[] required)
        {
            var missing = Missing(c, required);
            return missing != null ? Fail(400, new { status = 400, ErrorMessage = missing + " is required.", reason = missing + " is required." })
                : Ok(new { applicationId = Submit(store.Applications.FirstOrDefault(x => x.Owner == c.User && x.Id == Find(c.Body, "crmApplicationId")) ?? Add(store, c.User, product), c.Body),
                    timeStamp = DateTime.Now, status = 200, status_id = 1 });
        }

        // ApiResult answers: {status "Success", applicationId} or status "Failed" with errors[].errorMessages.
        static IResult Result(Store store, Call c, string product, params string[] required)
        {
            var missing = Missing(c, required);
            return missing != null ? Fail(400, new { status = "Failed", errors = new[] { new { errorMessages = new { en = missing + " is required.", ar = missing + " مطلوب." } } } })
                : Ok(new { status = "Success", applicationId = Submit(Add(store, c.User, product), c.Body) });
        }

        static ServiceApplication Mine(Store store, Call c, string id)
        {
            return store.Applications.FirstOrDefault(a => (a.Owner == c.User || a.Owner == null) && id != null && (a.BackendRequestId == id || a.Id == id || a.OrderNumber == id));
        }

        static IResult Change(Store store, Call c, string id)
        {
            var a = Mine(store, c, id);
            if (a == null)
            {
                return Fail(404, new { status = "Failed", errors = new[] { new { errorMessages = new { en = "Unknown request.", ar = "طلب غير معروف." } } } });
            }
            a.DraftJson = c.Body.ToJsonString();
            return Ok(new { status = "Success", applicationId = a.BackendRequestId });
        }

        static IResult View(Store store, Call c, string field)
        {
            var a = Mine(store, c, c["id"]);
            if (a == null)
            {
                return Results.NotFound();
            }
            var data = Data(a);
            data["requestId"] = a.BackendRequestId;
            return Ok(new JsonObject { [field] = data, ["timeStamp"] = DateTime.Now, ["status"] = "success" });
        }

        static IResult List(JsonNode items)
        {
            return items == null ? Results.NotFound() : Ok(new { list = items, timeStamp = DateTime.Now, status = "success" });
        }

        static ServiceApplication HomeTrack(Store store, Account owner)
        {
            return store.Applications.LastOrDefault(a => a.Owner == owner && a.ProductNumber == "109.10.008.000");
        }

        static JsonObject Data(ServiceApplication a)
        {
            return string.IsNullOrEmpty(a?.DraftJson) ? new JsonObject() : JsonNode.Parse(a.DraftJson, Store.Loose).AsObject();
        }

        static string Find(JsonObject body, string name)
        {
            return Store.Text(body, name);
        }
    }
}
