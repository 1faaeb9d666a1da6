// Stand-in for the ministry's server: customer care (complaints, inquiries, suggestions; seed "ccc"), the documents of
// applications, payment details, status and history, and the payment gateway's pages (which take no payment).
using System.Text;
using System.Text.Json.Nodes;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public static class RoutesServices
    {
        const string Api = Routes.Api;
        const int Submitted = 116020001, ReceiptType = 116020030;
        static Store store;

        public static void Map(Routes r, Store s)
        {
            store = s;
            MapCustomerCare(r);
            MapDocuments(r);
            MapPayment(r);
        }

        static IEnumerable<JsonArray> Rows(string name) => (store.Seed["ccc"]?[name]?.AsArray() ?? new JsonArray()).OfType<JsonArray>();
        static bool Known(string list, string id) => Rows(list).Any(x => (string)x[0] == id);
        static bool Empty(string s) => string.IsNullOrWhiteSpace(s);
        static IResult Error(int status, string message) => Fail(status, new { ErrorMessage = message, status, reason = message });

        static ServiceApplication Own(Call c, string id) => store.FindApplication(c.User, id);

        static void MapCustomerCare(Routes r)
        {
            // CCCServicesController.GetCCCLookups: the lists of seed "ccc" and the catalogue's services (by card id).
            r.On("GET", Api + "/CCC/lookups/{lang}", Need.None, c =>
            {
                var lookups = new JsonObject();
                foreach (var list in store.Seed["ccc"].AsObject())
                {
                    lookups[list.Key] = new JsonArray(Rows(list.Key).Select(x => (JsonNode)new JsonObject { ["id"] = (string)x[0], ["englishName"] = (string)x[1], ["arabicName"] = (string)x[2] }).ToArray());
                }
                lookups["Services"] = new JsonArray(store.Section("services").OfType<JsonObject>().Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = Store.Text(x, "ServiceCardId"), ["englishName"] = Store.Text(x, "ServiceNameEn"), ["arabicName"] = Store.Text(x, "ServiceNameAr")
                }).ToArray());
                return Ok(lookups);
            });

            // The caller's customer-care profile is complete once gender, nationality and emirate are known.
            r.On("POST", Api + "/CCC/checkCompleteProfile", Need.User, c =>
            {
                var p = c.User.Profile;
                bool complete = Known("Genders", Store.Text(p, "Gender")) && Known("Nationalities", Store.Text(p, "NationalityId")) && Known("Emirates", Store.Text(p, "Emirate"));
                return Ok(new { customerID = "cust-" + Store.Text(p, "ItemID"), isCompleted = complete, isCompletedProfile = complete, status = 200, timeStamp = DateTime.Now });
            });

            r.On("POST", Api + "/CCC/updateProfile", Need.User, c =>
            {
                var p = c.User.Profile;
                if (c["customerID"] != "cust-" + Store.Text(p, "ItemID"))
                {
                    return Fail(400, new { Message = "Unknown customer.", Status = "400" });
                }
                if (!Known("Genders", c["genderID"]) || !Known("Nationalities", c["nationalityID"]) || !Known("Emirates", c["emirateID"]))
                {
                    return Fail(400, new { Message = "Choose a gender, a nationality and an emirate.", Status = "400" });
                }
                p["Gender"] = int.Parse(c["genderID"]);
                p["NationalityId"] = c["nationalityID"];
                p["Emirate"] = c["emirateID"];
                return Ok(new { Message = "Success", Status = "200" });
            });

            // Complaint: case regarding (2 = a service, 3 = a service channel), details.
            r.On("POST", Api + "/CCC/AddNote", Need.User, c =>
            {
                var problem = !Known("RelatedTo", c["CaseRegardingId"]) ? "Choose what the case is regarding."
                    : (c["CaseRegardingId"] == "2" || c["CaseRegardingId"] == "3") && store.FindService(c["servicetId"]) == null ? "Choose the service."
                    : c["CaseRegardingId"] == "3" && !Known("ServiceChannels", c["channelId"]) ? "Choose the service channel."
                    : Empty(c["details"]) ? "Describe the case." : null;
                return Submit(c, "7474", problem, 500);
            });

            // Inquiry: the same fields, the inquiry type standing for the case regarding.
            r.On("POST", Api + "/CCC/AddInquiry", Need.User, c =>
            {
                var problem = !Empty(c["inquiryTypeId"]) && !Known("RelatedTo", c["inquiryTypeId"]) ? "Unknown inquiry type."
                    : Empty(c["details"]) ? "Write the inquiry." : null;
                return Submit(c, "7472", problem, 500);
            });

            // Suggestion: title, details, beneficiaries, scopes and regions (comma-separated ids; the app's own "-99" is
            // "Other" with its text), inline attachments.
            r.On("POST", Api + "/CCC/AddSuggestion", Need.User, c =>
            {
                bool All(string list, string ids, string other = null) => !Empty(ids) && ids.Split(',').All(id => Known(list, id.Trim()) || id.Trim() == "-99" && !Empty(other));
                var problem = Empty(c["title"]) || Empty(c["details"]) ? "Write the suggestion's title and details."
                    : !All("BeneficaryCategories", c["beneficaryCategory"], c["BeneficaryCategoryOther"]) ? "Choose the beneficiaries."
                    : !All("ApplicationScopes", c["applicationScope"], c["ApplicationScopeOther"]) ? "Choose the scope."
                    : !All("Regions", c["region"]) ? "Choose the regions." : null;
                var result = Submit(c, "7473", problem, 400);
                var a = Own(c, c["CRMApplicationId"]);
                if (problem == null && a != null)
                {
                    foreach (var file in (c.Body["attachments"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        AddDocument(a, Store.Text(file, "fileName"), Store.Text(file, "fileContent"), null, 0);
                    }
                }
                return result;
            });
        }

        // Submits the caller's draft (CRMApplicationId) or a new application of that card: numbered, dated, submitted.
        static IResult Submit(Call c, string cardId, string problem, int failStatus)
        {
            if (problem != null)
            {
                return Error(failStatus, problem);
            }
            var a = Own(c, c["CRMApplicationId"]);
            if (a == null)
            {
                if (!Empty(c["CRMApplicationId"]))
                {
                    return Error(failStatus, "Unknown application.");
                }
                var s = store.FindService(cardId);
                a = new ServiceApplication
                {
                    Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(s, "Id"),
                    ProductNumber = Store.Text(s, "ProductNumber"), Owner = c.User, CreationDate = DateTime.Now, Source = 2
                };
                store.Applications.Add(a);
            }
            if (a.SubmitDate != null)
            {
                return Error(failStatus, "The application was already submitted.");
            }
            a.Status = Submitted;
            a.SubmitDate = DateTime.Now;
            a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
            store.Messages.Add(new Message("ccc-" + cardId, c.User, c.Body, DateTime.Now));
            return Ok(new { applicationId = a.BackendRequestId, status = 200, timeStamp = DateTime.Now });
        }

        static JsonObject AddDocument(ServiceApplication a, string fileName, string content, string configId, long type)
        {
            var n = store.Next();
            var doc = new JsonObject
            {
                ["Id"] = "doc-" + n, ["AnnotationId"] = "ann-" + n, ["ApplicationId"] = a.Id, ["AttachmentConfigurationId"] = configId,
                ["Type"] = type, ["FileName"] = fileName, ["Content"] = content, ["Returned"] = false, ["Status"] = 0, ["Date"] = DateTime.Now
            };
            store.Documents.Add(doc);
            return doc;
        }

        static void MapDocuments(Routes r)
        {
            // DocumentController.UploadDecument / UpdateDecument: multipart (applicationId, documentType, attachmentConfigurationId, [Id], file).
            foreach (var method in new[] { "POST", "PUT" })
            {
                r.On(method, Api + "/Documents", Need.User, c =>
                {
                    var a = Own(c, c["applicationId"]);
                    var file = c.Request.HasFormContentType ? c.Request.Form.Files.GetFile("file") : null;
                    if (a == null || file == null || file.Length == 0)
                    {
                        return Error(400, a == null ? "Unknown application." : "No file was sent.");
                    }
                    using var memory = new MemoryStream();
                    file.CopyTo(memory);
                    var content = Convert.ToBase64String(memory.ToArray());
                    var doc = method == "PUT" ? store.Documents.FirstOrDefault(d => Store.Text(d, "Id") == c["Id"] && Store.Text(d, "ApplicationId") == a.Id) : null;
                    if (method == "PUT" && doc == null)
                    {
                        return Error(404, "Unknown document.");
                    }
                    if (doc == null)
                    {
                        doc = AddDocument(a, file.FileName, content, c["attachmentConfigurationId"], long.TryParse(c["documentType"], out long t) ? t : 0);
                    }
                    else
                    {
                        doc["FileName"] = file.FileName;
                        doc["Content"] = content;
                        doc["Date"] = DateTime.Now;
                    }
                    doc["Returned"] = c["returned"] == "true" || c["returned"] == "True";
                    return Ok(new { Result = new { Id = Store.Text(doc, "Id") }, CompletedWithSuccess = true, StatusCode = 200 });
                });
            }

            r.On("DELETE", Api + "/Documents/{id}", Need.User, c =>
            {
                var removed = store.Documents.RemoveAll(d => Store.Text(d, "Id") == c["id"] && Own(c, Store.Text(d, "ApplicationId")) != null);
                return removed == 0 ? Results.NotFound() : Ok(new { status = 200 });
            });

            // The documents of one of the caller's applications (AttachmentDraftModel), with the receipt once it is paid.
            r.On("GET", Api + "/Documents/Application/{id}", Need.User, c =>
            {
                var a = Own(c, c["id"]);
                if (a == null)
                {
                    return Results.NotFound();
                }
                var list = store.Documents.Where(d => Store.Text(d, "ApplicationId") == a.Id).Select(d => (object)new
                {
                    Id = Store.Text(d, "Id"), AttachmentConfigurationId = Store.Text(d, "AttachmentConfigurationId"), DocumentNameEn = Store.Text(d, "FileName"),
                    Annotation = new[] { new { Id = Store.Text(d, "AnnotationId") } }, Returned = (bool)d["Returned"], Status = (int)d["Status"],
                    Direction = false, Type = (long)d["Type"], TypeName = Store.Text(d, "FileName")
                }).ToList();
                if (a.ApplicationPaid)
                {
                    list.Add(new { Id = "rcpt-" + a.Id, DocumentNameEn = "receipt.pdf", Annotation = new[] { new { Id = "rcpt-" + a.Id } }, Direction = false, Type = ReceiptType, TypeName = "receipt.pdf" });
                }
                return Ok(new { Result = list });
            });

            r.On("GET", Api + "/Documents/annotations/{id}", Need.User, c =>
            {
                var paid = store.Applications.FirstOrDefault(a => "rcpt-" + a.Id == c["id"] && a.Owner == c.User && a.ApplicationPaid);
                if (paid != null)
                {
                    return Ok(new { Id = c["id"], FileName = "receipt-" + paid.BackendRequestId + ".pdf", Content = Convert.ToBase64String(Receipt(paid)) });
                }
                var d = store.Documents.FirstOrDefault(x => Store.Text(x, "AnnotationId") == c["id"] && Own(c, Store.Text(x, "ApplicationId")) != null);
                return d == null ? Results.NotFound() : Ok(new { Id = c["id"], FileName = Store.Text(d, "FileName"), Content = Store.Text(d, "Content") });
            });
        }

        static double Price(ServiceApplication a) => (double?)store.FindService(a.ServiceId)?["Price"] ?? 0;

        // A one-page PDF stating the payment.
        static byte[] Receipt(ServiceApplication a)
        {
            var text = "Receipt " + a.BackendRequestId + " - " + Price(a) + " AED - " + a.OrderNumber;
            var stream = "BT /F1 12 Tf 50 750 Td (" + text + ") Tj ET";
            var pdf = "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
                + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 612 792]/Contents 4 0 R/Resources<</Font<</F1 5 0 R>>>>>>endobj\n"
                + "4 0 obj<</Length " + stream.Length + ">>stream\n" + stream + "\nendstream endobj\n"
                + "5 0 obj<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF";
            return Encoding.ASCII.GetBytes(pdf);
        }

        static string Gateway(Call c) => c.Request.Scheme + "://" + c.Request.Host + "/";

        static void MapPayment(Routes r)
        {
            // PaymentController.GetPaymentDetails: what the caller owes for a submitted, unpaid application with a fee.
            r.On("GET", Api + "/PaymentDetails/payment-details-request", Need.User, c =>
            {
                var a = Own(c, c["applicationId"]);
                var s = a == null ? null : store.FindService(a.ServiceId);
                if (a == null || a.SubmitDate == null || a.ApplicationPaid || Price(a) <= 0)
                {
                    return Error(400, a == null ? "Unknown application." : "Nothing is due for this application.");
                }
                return Ok(new
                {
                    applicationId = a.Id, description = Store.Text(s, c["lang"] == "ar" ? "ServiceNameAr" : "ServiceNameEn"), orderNumber = a.OrderNumber,
                    language = c["lang"], channel = "Mobile", governmentServices = true, addTransactionFeesOnTop = false,
                    merchantSiteUrl = Gateway(c) + "service-catalog", paymentMethodList = new[] { "card" }, sessionTimeoutSecs = "900",
                    purchaseDetails = new { Service = new[] { new { serviceCode = Store.Text(s, "ServiceSubCode"), quantity = 1, transactionAmount = Price(a) } } },
                    transactionDate = DateTime.Now.ToString("s")
                });
            });

            // PaymentController.PostPaymentDetail: records the attempt and answers the gateway's address for the order.
            r.On("POST", Api + "/PaymentDetails", Need.User, c =>
            {
                var a = Own(c, c["applicationId"]);
                if (a == null || a.ApplicationPaid)
                {
                    return Error(400, a == null ? "Unknown application." : "The application is paid.");
                }
                store.Messages.Add(new Message("payment", c.User, c.Body, DateTime.Now));
                return Ok(new { status = "success", data = Gateway(c) + "gateway/pay?order=" + Uri.EscapeDataString(a.OrderNumber) });
            });

            // PaymentController.CheckPaymentStatus: "completed" only for an order marked paid (the gateway stand-in never does).
            r.On("GET", Api + "/PaymentStatusCheck/Mobile", Need.User, c =>
            {
                var a = Own(c, c["applicationId"]);
                return a == null ? Results.NotFound() : Ok(new { status = a.ApplicationPaid ? "completed" : "not paid", data = a.OrderNumber });
            });

            // PaymentController.GetPaymentHistory: the caller's attempts (unpaid: canceled) and payments (success, with a receipt).
            r.On("GET", Api + "/PaymentDetails/PaymentHistory", Need.User, c =>
            {
                var mine = store.Applications.Where(a => a.Owner == c.User).ToList();
                var attempts = store.Messages.Where(m => m.Kind == "payment" && m.Sender == c.User)
                    .Select(m => mine.FirstOrDefault(a => a.Id == Store.Text(m.Body, "applicationId")) is ServiceApplication a && !a.ApplicationPaid ? Transaction(a, 2198, m.Date) : null);
                var paid = mine.Where(a => a.ApplicationPaid).Select(a => Transaction(a, 0, a.SubmitDate ?? a.CreationDate));
                return Ok(attempts.Concat(paid).Where(t => t != null).ToList());
            });

            // The gateway's pages: the order's amount (no way to pay here), the finish page, and the return to the catalogue.
            r.On("GET", "/gateway/pay", Need.None, c =>
            {
                var a = store.Applications.FirstOrDefault(x => x.OrderNumber == c["order"]);
                var body = a == null ? "Unknown order." : "Order " + a.OrderNumber + ": " + Price(a) + " AED due. This gateway takes no payment."
                    + " <a href=\"/finish.html?order=" + a.OrderNumber + "&status=payment_deposited\">Finish</a> <a href=\"/service-catalog\">Back</a>";
                return Results.Content("<html><body>" + body + "</body></html>", "text/html");
            });
            r.On("GET", "/finish.html", Need.None, c => Results.Content("<html><body>Payment not taken. <a href=\"/service-catalog\">Back</a></body></html>", "text/html"));
            r.On("GET", "/service-catalog", Need.None, c => Results.Content("<html><body>Service catalogue</body></html>", "text/html"));
        }

        static object Transaction(ServiceApplication a, int status, DateTime date) => new
        {
            Id = "trx-" + a.OrderNumber, ApplicationId = a.Id, ApplicationOrderNumber = a.OrderNumber, BackendRequestId = a.BackendRequestId,
            TransactionStatus = status, ConfirmationId = status == 0 ? "CNF-" + a.OrderNumber.Substring(4) : null, Amount = Price(a), TransactionAmount = Price(a),
            TransactionRequestDate = date.ToString("dd-MM-yyyy"), CreatedOn = date, Currency = "AED", AnnotationId = status == 0 ? "rcpt-" + a.Id : null
        };
    }
}
