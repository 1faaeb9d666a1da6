// Stand-in for the ministry's server: scholarship applications and EMSAT exams, registrations, certificates and
// institution permits (seed "scholarship" and "emsatExams"; bookings, registrations and permits kept as store messages).
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public static class RoutesScholarship
    {
        const string Api = Routes.Api, Emsat = Routes.Ms + "/emsat/api/v1/";
        const string ScholarshipProduct = "109.10.039.000", NewExamProduct = "109.10.020.000", RetakeProduct = "109.10.020.001";
        const int Submitted = 116020001, InProgress = 116020007, PendingPayment = 116020006, Cancelled = 116020004;

        public static void Map(Routes r, Store store)
        {
            JsonNode S(string name) => store.Seed["scholarship"]?[name];
            JsonNode E(string name) => store.Seed["emsatExams"]?[name];

            // Scholarship (ScholarshipController): lookups, universities by country, document types, business rules, submit.
            r.On("GET", Api + "/ScholarShipStudent/lookups/{lang}", Need.None, c =>
            {
                var result = new JsonObject();
                foreach (var list in S("lookups").AsObject())
                {
                    result[list.Key] = new JsonArray(Lookups(list.Value).ToArray());
                }
                return Ok(result);
            });
            r.On("GET", Api + "/ScholarShipStudent/lookup/Universities/countryId/{id}/lang/{lang}", Need.None, c => Ok(new
            {
                List = Rows(S("universities")).Where(u => Text(u, 1) == c["id"]).Select(u => new { id = Text(u, 0), Name = Text(u, c["lang"] == "ar" ? 3 : 2) }),
                Status = 200, Status_id = 1
            }));
            r.On("GET", Api + "/ScholarShipStudent/lookup/DocumentTypes/{degreeId}/{statusId}/en", Need.None, c => Ok(new
            {
                Status = 200,
                List = Rows(S("documents")).Select(d => new { Id = Text(d, 0), EnglishName = Text(d, 1), ArabicName = Text(d, 2), Mandatory = Text(d, 3) })
            }));
            r.On("GET", Api + "/ScholarShipStudent/CheckBusinessRules/ItemId/{id}", Need.None, c =>
                Ok(Rule(store, store.Accounts.FirstOrDefault(a => Store.Text(a.Profile, "ItemID") == c["id"]))));
            r.On("GET", Api + "/ScholarShipStudent/CheckBusinessRules/EmaritesId/{id}", Need.None, c =>
                Ok(Rule(store, store.Accounts.FirstOrDefault(a => Digits(Store.Text(a.Profile, "EmiratesIdNumber")) == Digits(c["id"])), c.User)));
            r.On("POST", Api + "/ScholarShipStudent/submit", Need.User, c =>
            {
                var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && x.Id == Find(c.Body, "CrmApplicationId"));
                var missing = new[] { "StudentGeneralSSORequest", "StudentPreferenceRequest", "StudentGeneralRequest", "StudentAddressRequest" }
                    .FirstOrDefault(k => c.Body[k] == null);
                var rule = Rule(store, c.User);
                if (a == null || missing != null || rule.Valid != true)
                {
                    var reason = a == null ? "Unknown application." : missing != null ? missing + " is required." : rule.MessageEnglish;
                    return Fail(400, new { status = 400, ErrorMessage = reason, reason });
                }
                return Ok(new { applicationId = Submit(a, c.Body, Submitted), timeStamp = DateTime.Now, status = 200, status_id = 1 });
            });
            r.On("POST", Api + "/ScholarShipStudent/reSubmitDocuments", Need.User, c =>
            {
                var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && (x.Id == c["applicationId"] || x.BackendRequestId == c["backendRequestId"]));
                if (a == null || a.Status == Store.Draft)
                {
                    return Ok(new { Status = 404, Reason = "No submitted application." });
                }
                a.Status = InProgress;
                return Ok(new { Status = 200, ApplicationId = a.BackendRequestId });
            });

            // EMSAT (EmSATController): registration check, the subject -> date -> zone -> centre -> shift cascade, booking, payment check.
            const string Who = "emiratesId/{eid}/lang/{lang}/email/{email}";
            r.On("GET", Api + "/EMSAT/CheckEMSATBusinessRules/" + Who, Need.None, c => Registered(store, c["eid"])
                ? Ok(new { IsSuccess = true, Status = 200 })
                : Ok(new { IsSuccess = false, Status = 400, ErrorType = 11, Message = "The EMSAT registration is not completed." }));
            r.On("GET", Api + "/EMSAT/lookup/GetSubjectsLookup/" + Who, Need.None, c => Ok(Lookups(E("subjects"))));
            r.On("GET", Api + "/EMSAT/lookup/GetSubjectsForRetakeLookup/" + Who, Need.None, c =>
                Ok(Lookups(E("subjects")).Where(s => Exams(store, c["eid"]).Any(x => Store.Text(x, "SubjectId") == Store.Text((JsonObject)s, "id")))));
            r.On("GET", Api + "/EMSAT/lookup/GetZonesLookup/" + Who, Need.None, c => Ok(Lookups(E("zones"))));
            r.On("GET", Api + "/EMSAT/lookup/GetDatesLookup/" + Who + "/subjectId/{s}", Need.None, c => Ok(Lookups(E("dates"), 1, c["s"])));
            r.On("GET", Api + "/EMSAT/lookup/GetDatesForRetakeLookup/" + Who + "/subjectId/{s}", Need.None, c => Ok(Lookups(E("dates"), 1, c["s"])));
            r.On("GET", Api + "/EMSAT/lookup/GetCentersLookup/" + Who + "/subjectId/{s}/dateId/{d}/zoneId/{z}", Need.None, c => Ok(Lookups(E("centers"), 1, c["z"])));
            r.On("GET", Api + "/EMSAT/lookup/GetShiftsLookup/" + Who + "/subjectId/{s}/dateId/{d}/centerId/{ce}", Need.None, c => Ok(Lookups(E("shifts"))));
            foreach (var retake in new[] { false, true })
            {
                r.On("POST", Api + (retake ? "/EMSAT/SubmitEMSATRetakeExam" : "/EMSAT/SubmitEMSATExam"), Need.User, c =>
                {
                    var eid = c["EmiratesId"];
                    var missing = new[] { "SubjectId", "DateId", "Zone", "CenterId", "ShiftId" }.FirstOrDefault(k => (c[k] ?? "0") == "0");
                    string problem = !Registered(store, eid) ? "The EMSAT registration is not completed."
                        : missing != null ? missing + " is required."
                        : c["AcceptedTermsAndConditions"] != "true" ? "The terms and conditions must be accepted."
                        : retake != Exams(store, eid).Any(x => Store.Text(x, "SubjectId") == c["SubjectId"] && Store.Text(x, "Cancelled") != "true")
                            ? (retake ? "There is no exam of this subject to retake." : "This subject is already booked.") : null;
                    if (problem != null)
                    {
                        return Ok(new { IsSuccess = false, Status = 400, Message = problem });
                    }
                    var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && x.Id == c["CRMApplicationId"] && x.Status != PendingPayment) ?? Add(store, c.User, retake ? RetakeProduct : NewExamProduct);
                    var exam = (JsonObject)c.Body.DeepClone();
                    exam["ExamId"] = "EX-" + store.Next().ToString("D6");
                    exam["Retake"] = retake;
                    store.Messages.Add(new Message("emsat-exam", c.User, exam, DateTime.Now));
                    Submit(a, c.Body, PendingPayment);
                    return Ok(new
                    {
                        ScheduleId = store.Messages.Count, IsSuccess = true, Status = 200, ExamId = Store.Text(exam, "ExamId"), IsPaymentRequired = true,
                        TransationId = "TR-" + a.OrderNumber.Substring(4), ServiceCode = a.ProductNumber, Message = "Booked; pending payment."
                    });
                });
            }
            r.On("GET", Api + "/EMSAT/UpdatePaymentStatus/transation/{t}/CRMApplicationId/{crm}", Need.User, c =>
            {
                var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && x.Id == c["crm"]);
                return Ok(a?.ApplicationPaid == true ? new { IsSuccess = true, Status = 200, TransationId = c["t"], Message = "Paid." }
                    : new { IsSuccess = false, Status = 400, TransationId = c["t"], Message = "The payment is not completed." });
            });

            // EMSAT registration profile (EmsatExamRegisterFormViewModel): lookups and CreateEmsatApplication.
            r.On("GET", Api + "/EMSAT/lookup/GetCategoryLookup/{lang}", Need.None, c => Ok(Lookups(E("categories"))));
            r.On("GET", Api + "/EMSAT/lookup/GetAgencyInstitutesLookup/emirateId/{e}/lang/{lang}/grad/{g}/genderId/{gender}", Need.None, c => Ok(Lookups(E("institutes"), 1, c["e"])));
            r.On("GET", Api + "/EMSAT/lookup/GetCurriculums/{lang}", Need.None, c => Ok(Lookups(E("curriculums"))));
            r.On("GET", Api + "/EMSAT/lookup/GetTrackLookup/{lang}", Need.None, c => Ok(Lookups(E("tracks"))));
            r.On("POST", Api + "/EMSAT/CreateEmsatApplication", Need.User, c =>
            {
                var missing = new[] { "EmiratesId", "AgencyInstituteId", "Photo", "BirthDate" }.FirstOrDefault(k => string.IsNullOrWhiteSpace(c[k]) || c[k] == "0");
                if (missing != null)
                {
                    return Ok(new { IsSuccess = false, Status = 400, Message = missing + " is required." });
                }
                store.Messages.Add(new Message("emsat-profile", c.User, c.Body, DateTime.Now));
                return Ok(new { IsSuccess = true, Status = 200, Grade = int.TryParse(c["Grade"], out int g) ? g : 0, Message = "Registered." });
            });

            // Certificate for a non-current grade-12 student (EMSATPesPrinting): lookups, submit after payment, resubmit.
            r.On("GET", Api + "/EMSATPesPrinting/lookups/{lang}", Need.None, c =>
                Ok(new { educationalZones = Lookups(E("pes")["educationalZones"]), grades = Lookups(E("pes")["grades"]), academicYears = Lookups(E("pes")["academicYears"]), basicInfo = new object[0] }));
            foreach (var method in new[] { "POST", "PUT" })
            {
                r.On(method, Api + (method == "POST" ? "/EMSATPesPrinting/submit" : "/EMSATPesPrinting/update"), Need.User, c =>
                {
                    var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && x.Id == c["crmApplicationId"]);
                    var missing = new[] { "schoolName", "gradeId", "academicYearId", "educationalZoneId" }.FirstOrDefault(k => string.IsNullOrWhiteSpace(c[k]) || c[k] == "0");
                    if (a == null || missing != null || method == "POST" && !a.ApplicationPaid)
                    {
                        var reason = a == null ? "Unknown application." : missing != null ? missing + " is required." : "The fee is not paid.";
                        return Fail(400, new { status = 400, ErrorMessage = reason, reason });
                    }
                    return Ok(new { applicationId = Submit(a, c.Body, method == "POST" ? Submitted : InProgress), timeStamp = DateTime.Now, status = 200, status_id = 1 });
                });
            }

            // The older EMSAT services (ScheduleExamWebRequest, LookupsWebRequests) under MainServerurl emsat/api/v1/.
            r.On("GET", Emsat + "Lookups/subjects", Need.None, c => Items(Lookups(E("subjects"))));
            r.On("GET", Emsat + "Lookups/dates/{s}", Need.None, c => Items(Lookups(E("dates"), 1, c["s"])));
            r.On("GET", Emsat + "Lookups/zones", Need.None, c => Items(Lookups(E("zones"))));
            r.On("GET", Emsat + "Lookups/centers/{s}/{z}/{d}", Need.None, c => Items(Lookups(E("centers"), 1, c["z"])));
            r.On("GET", Emsat + "Lookups/shifts/{s}/{d}/{ce}", Need.None, c => Items(Lookups(E("shifts"))));
            r.On("GET", Emsat + "Lookups/institutions", Need.None, c => Items(Lookups(E("institutions"))));
            r.On("POST", Emsat + "ScheduleExam", Need.User, c => Schedule(store, c, NewExamProduct));
            r.On("POST", Emsat + "ScheduleExam/retake", Need.User, c => Schedule(store, c, RetakeProduct));
            r.On("PUT", Emsat + "ScheduleExam", Need.User, c =>
            {
                var a = store.Applications.FirstOrDefault(x => x.Owner == c.User && (x.BackendRequestId == c["scheduleId"] || x.Id == c["scheduleId"]));
                return a == null || a.Status == Cancelled ? Result("Failed", null, "The exam can't be changed.") : Schedule(store, c, a.ProductNumber, a);
            });
            r.On("GET", Emsat + "ScheduleExam/{id}", Need.User, c =>
            {
                var a = Scheduled(store, c);
                return a == null ? Results.NotFound() : Ok(new { scheduleExamDetail = Detail(store, a), timeStamp = DateTime.Now, status = "Success" });
            });
            r.On("GET", Emsat + "ScheduleExam/{id}/check-retake", Need.User, c =>
            {
                var a = Scheduled(store, c);
                return a != null && a.Status != Cancelled ? Ok(new { timeStamp = DateTime.Now, status = "Success" })
                    : Fail(400, new { timeStamp = DateTime.Now, status = "Failed", errorMessages = new { en = "There is no exam with this number to retake.", ar = "لا يوجد اختبار بهذا الرقم لإعادته." } });
            });
            r.On("POST", Emsat + "ScheduleExam/{id}/cancel", Need.User, c =>
            {
                var a = Scheduled(store, c);
                if (a == null || a.Status == Cancelled)
                {
                    return Result("Failed", null, "There is no scheduled exam to cancel.");
                }
                a.Status = Cancelled;
                return Result("Success", a.BackendRequestId, null);
            });
            r.On("GET", Emsat + "ScheduleExam/{id}/ticket", Need.User, c =>
            {
                var a = Scheduled(store, c);
                if (a == null)
                {
                    return Results.NotFound();
                }
                var d = System.Text.Json.JsonSerializer.SerializeToNode(Detail(store, a));
                return Ok(new { fileContent = Pdf("EMSAT exam ticket " + a.BackendRequestId, "Subject: " + d["subjectEnglishName"], "Date: " + d["dateEnglishName"],
                    "Centre: " + d["centerEnglishName"], "Shift: " + d["shiftEnglishName"]), timeStamp = DateTime.Now, status = "Success" });
            });
            r.On("GET", Emsat + "Certificate", Need.User, c =>
            {
                var scores = Scores(store, c.User);
                return scores.Count == 0 ? Fail(404, new { status = "Failed" }) : Ok(new
                {
                    fileContent = Pdf(new[] { "EMSAT certificate", Store.Text(c.User.Profile, "FullName") ?? c.User.Email, "Emirates ID: " + Store.Text(c.User.Profile, "EmiratesIdNumber") }
                        .Concat(scores.Select(s => s.Subject + ": " + s.Score)).ToArray()),
                    timeStamp = DateTime.Now, status = "Success"
                });
            });
            r.On("GET", Emsat + "Certificate/qr", Need.User, c =>
                Scores(store, c.User).Count == 0 ? Fail(404, new { status = "Failed" })
                    : Ok(new { fileContent = QrPng(Store.Text(c.User.Profile, "EmiratesIdNumber") + "/" + c.User.Email), timeStamp = DateTime.Now, status = "Success" }));
            r.On("GET", Emsat + "Institutions", Need.User, c =>
                Items(Lookups(E("institutions")).Where(i => Permitted(store, c.User).Contains(Store.Text((JsonObject)i, "id")))));
            r.On("POST", Emsat + "Institutions", Need.User, c =>
            {
                var ids = (c.Body["institutes"] as JsonArray)?.Select(i => i?.ToString()).Where(i => !string.IsNullOrWhiteSpace(i)).ToList() ?? new List<string>();
                var known = Rows(E("institutions")).Select(i => Text(i, 0)).ToList();
                if (ids.Any(i => !known.Contains(i)))
                {
                    return Result("Failed", null, "Unknown institution.");
                }
                store.Messages.Add(new Message("emsat-permit", c.User, new JsonObject { ["institutes"] = new JsonArray(ids.Select(i => (JsonNode)i).ToArray()) }, DateTime.Now));
                return Result("Success", null, null);
            });
        }

        static IEnumerable<JsonArray> Rows(JsonNode list)
        {
            return list?.AsArray().OfType<JsonArray>() ?? Enumerable.Empty<JsonArray>();
        }

        static string Text(JsonArray row, int i)
        {
            return row.Count > i && row[i] is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : null;
        }

        // Seed rows [id, (parent,) English, Arabic] as the app's lookup items; with a parent column, only the parent's.
        static List<JsonNode> Lookups(JsonNode list, int parentColumn = 0, string parent = null)
        {
            int n = parentColumn;
            return Rows(list).Where(row => n == 0 || Text(row, n) == parent).Select(row => (JsonNode)new JsonObject
            {
                ["id"] = row[0].DeepClone(), ["englishName"] = Text(row, n + 1), ["arabicName"] = Text(row, n + 2),
                ["NameEN"] = Text(row, n + 1), ["NameAR"] = Text(row, n + 2)
            }).ToList();
        }

        static IResult Items(IEnumerable<JsonNode> items)
        {
            return Ok(new { items, timeStamp = DateTime.Now, status = "Success" });
        }

        static IResult Result(string status, string applicationId, string message)
        {
            return Ok(new { status, applicationId, errors = message == null ? null : new[] { new { errorMessages = new { en = message, ar = message } } } });
        }

        static string Find(JsonObject body, string name)
        {
            return Store.Text(body, name) ?? Store.Text(body, char.ToLower(name[0]) + name.Substring(1));
        }

        static string Digits(string s)
        {
            return new string((s ?? "").Where(char.IsDigit).ToArray());
        }

        // One open scholarship application a student: any submitted one (not a draft, not rejected) refuses another.
        public record BusinessRule(bool? Valid, string BussinessStatus, string MessageEnglish, string MessageArabic);

        static BusinessRule Rule(Store store, Account student, Account caller = null)
        {
            student ??= caller;
            if (student == null)
            {
                return new BusinessRule(false, "Not Found", "The student is not known.", "الطالب غير معروف.");
            }
            bool open = store.Applications.Any(a => a.Owner == student && a.ProductNumber == ScholarshipProduct && a.Status != Store.Draft && a.Status != 116020008);
            return open ? new BusinessRule(false, "Duplicate Application", "You already have a scholarship application in progress.", "لديك طلب بعثة قيد الإجراء.")
                : new BusinessRule(true, "Valid", null, null);
        }

        static ServiceApplication Add(Store store, Account owner, string product)
        {
            var a = new ServiceApplication
            {
                Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(store.FindService(product), "Id") ?? product,
                ProductNumber = product, Owner = owner, CreationDate = DateTime.Now, Status = Store.Draft
            };
            store.Applications.Add(a);
            return a;
        }

        static string Submit(ServiceApplication a, JsonObject body, int status)
        {
            a.DraftJson = body.ToJsonString();
            a.Status = status;
            a.SubmitDate ??= DateTime.Now;
            a.BackendRequestId ??= "REQ-" + a.OrderNumber.Substring(4);
            return a.BackendRequestId;
        }

        static bool Registered(Store store, string eid)
        {
            return store.Section("emsat").Any(e => Store.Text(e.AsObject(), "Registered") != "false" && Digits(Store.Text(e["EmsatApplication"]?.AsObject(), "EmiratesId")) == Digits(eid))
                || store.Messages.Any(m => m.Kind == "emsat-profile" && Digits(Store.Text(m.Body, "EmiratesId")) == Digits(eid));
        }

        static IEnumerable<JsonObject> Exams(Store store, string eid)
        {
            return store.Messages.Where(m => m.Kind == "emsat-exam" && Digits(Store.Text(m.Body, "EmiratesId")) == Digits(eid)).Select(m => m.Body);
        }

        static HashSet<string> Permitted(Store store, Account user)
        {
            return store.Messages.LastOrDefault(m => m.Kind == "emsat-permit" && m.Sender == user)?.Body["institutes"].AsArray().Select(i => i.ToString()).ToHashSet()
                ?? new HashSet<string>();
        }

        static List<(string Subject, string Score)> Scores(Store store, Account user)
        {
            var subjects = Rows(store.Seed["emsatExams"]["subjects"]).ToList();
            return Rows(store.Seed["emsatExams"]["scores"]?[Digits(Store.Text(user.Profile, "EmiratesIdNumber"))])
                .Select(s => (Text(subjects.First(x => Text(x, 0) == Text(s, 0)), 1), Text(s, 1))).ToList();
        }

        // The older schedule: every id must name a seed row of its cascade; the booking is the application's data.
        static IResult Schedule(Store store, Call c, string product, ServiceApplication existing = null)
        {
            var seed = store.Seed["emsatExams"];
            bool Known(string list, string id) => Rows(seed[list]).Any(r => Text(r, 0) == id);
            var problem = !Known("subjects", c["subjectId"]) ? "subjectId" : !Known("dates", c["dateId"]) ? "dateId"
                : !Known("centers", c["centerId"]) ? "centerId" : !Known("shifts", c["shiftId"]) ? "shiftId" : null;
            if (problem != null)
            {
                return Result("Failed", null, problem + " is not valid.");
            }
            var a = existing ?? Add(store, c.User, product);
            return Result("Success", Submit(a, c.Body, existing?.Status ?? Submitted), null);
        }

        static ServiceApplication Scheduled(Store store, Call c)
        {
            return store.Applications.FirstOrDefault(a => a.Owner == c.User && (a.ProductNumber == NewExamProduct || a.ProductNumber == RetakeProduct)
                && (a.BackendRequestId == c["id"] || a.Id == c["id"] || Digits(a.BackendRequestId) == c["id"]));
        }

        static object Detail(Store store, ServiceApplication a)
        {
            var seed = store.Seed["emsatExams"];
            var body = System.Text.Json.Nodes.JsonNode.Parse(a.DraftJson ?? "{}").AsObject();
            JsonArray Row(string list, string key) => Rows(seed[list]).FirstOrDefault(r => Text(r, 0) == (Store.Text(body, key) ?? Store.Text(body, char.ToUpper(key[0]) + key.Substring(1))));
            string Name(JsonArray row, int offset, int i) => row == null ? null : Text(row, offset + i);
            JsonArray s = Row("subjects", "subjectId"), d = Row("dates", "dateId"), ce = Row("centers", "centerId"), sh = Row("shifts", "shiftId");
            var score = Rows(seed["scores"]?[Digits(Store.Text(a.Owner.Profile, "EmiratesIdNumber"))]).FirstOrDefault(x => s != null && Text(x, 0) == Text(s, 0));
            var status = store.Section("statuses").OfType<JsonObject>().FirstOrDefault(x => Store.Text(x, "Id") == a.Status.ToString());
            return new
            {
                ScheduleId = a.BackendRequestId, subjectId = Name(s, 0, 0), subjectEnglishName = Name(s, 0, 1), subjectArabicName = Name(s, 0, 2),
                dateId = Name(d, 0, 0), dateEnglishName = Name(d, 1, 1), dateArabicName = Name(d, 1, 2), centerId = Name(ce, 0, 0), centerEnglishName = Name(ce, 1, 1),
                centerArabicName = Name(ce, 1, 2), zoneId = Name(ce, 0, 1), shiftId = Name(sh, 0, 0), shiftEnglishName = Name(sh, 0, 1), shiftArabicName = Name(sh, 0, 2),
                statusId = a.Status.ToString(), statusEnglishName = Store.Text(status, "En"), statusArabicName = Store.Text(status, "Ar"),
                score = score == null ? null : Text(score, 1),
                scoreDetails = score == null ? new object[0] : new object[] { new { score = Text(score, 1), scoreEnglishLabel = Name(s, 0, 1), scoreArabicLabel = Name(s, 0, 2) } }
            };
        }

        // A one-page PDF with the given lines, base64.
        static string Pdf(params string[] lines)
        {
            var text = "BT /F1 14 Tf 50 780 Td 18 TL " + string.Join(" ", lines.Select(l => "(" + (l ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '")) + " ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + Encoding.ASCII.GetByteCount(text) + " >>\nstream\n" + text + "\nendstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF");
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(pdf.ToString()));
        }

        static uint Crc(IEnumerable<byte> bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }

        // A 21x21 black-and-white PNG whose modules come from the hash of the text (the certificate's check code), base64.
        static string QrPng(string text)
        {
            var hash = System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(text));
            const int size = 21;
            var raw = new MemoryStream();
            for (int y = 0; y < size; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < size; x++)
                {
                    int bit = y * size + x;
                    raw.WriteByte((hash[bit / 8 % hash.Length] >> (bit % 8) & 1) == 1 ? (byte)0 : (byte)255);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                var head = Encoding.ASCII.GetBytes(type);
                png.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
                png.Write(head);
                png.Write(data);
                png.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Crc(head.Concat(data)))));
            }
            Chunk("IHDR", new byte[] { 0, 0, 0, size, 0, 0, 0, size, 8, 0, 0, 0, 0 });
            var zipped = new MemoryStream();
            using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            Chunk("IDAT", zipped.ToArray());
            Chunk("IEND", new byte[0]);
            return Convert.ToBase64String(png.ToArray());
        }
    }
}
