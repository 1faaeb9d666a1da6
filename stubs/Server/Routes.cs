// Stand-in for the ministry's server: the endpoints the app calls, at the paths its code forms after each base URL.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public enum Need { None, Token, User }

    // One request: its JSON (or form) body, route values and query read by name in any case, and the caller.
    public class Call
    {
        public HttpRequest Request { get; set; }
        public JsonObject Body { get; set; }
        public Account User { get; set; }
        public bool HasToken { get; set; }

        public string this[string name]
        {
            get { return Store.Text(Body, name) ?? Request.RouteValues[name]?.ToString() ?? Request.Query[name].FirstOrDefault(); }
        }
    }

    public class Routes
    {
        // Path parts of the app's base URLs (src/Helpers/Constants.2.cs): NewAPIsUrl ".../api" is the RestSharp client's
        // base, MainServerurl ".../v6/" the base of CallApi's calls; EmsatLogin has none (its calls start "api/api/...").
        public const string Api = "/api";
        public const string Ms = "/v6";

        readonly WebApplication app;
        readonly Store store;

        public Routes(WebApplication app, Store store)
        {
            this.app = app;
            this.store = store;
        }

        // Maps a handler that runs under the store's lock; without the token `need` asks for it answers 401.
        public IEndpointConventionBuilder On(string method, string path, Need need, Func<Call, IResult> handler)
        {
            return app.MapMethods(path, new[] { method }, async http =>
            {
                var call = new Call { Request = http.Request, Body = await ReadBody(http.Request) };
                if (call.Body == null)
                {
                    await Fail(400, new { ErrorMessage = "The request body is not a JSON object." }).ExecuteAsync(http);
                    return;
                }
                var token = http.Request.Headers.Authorization.ToString();
                token = token.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? token.Substring(7).Trim().Trim('"') : "";
                IResult result;
                lock (store)
                {
                    call.HasToken = store.Tokens.TryGetValue(token, out var user);
                    call.User = user;
                    result = need == Need.User && user == null || need == Need.Token && !call.HasToken ? Results.Unauthorized() : handler(call);
                }
                await result.ExecuteAsync(http);
            });
        }

        static async Task<JsonObject> ReadBody(HttpRequest request)
        {
            var body = new JsonObject(Store.Loose);
            if (request.HasFormContentType)
            {
                foreach (var field in await request.ReadFormAsync())
                {
                    body[field.Key] = field.Value.ToString();
                }
                return body;
            }
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            try
            {
                var parsed = string.IsNullOrWhiteSpace(text) ? body : JsonNode.Parse(text, Store.Loose) as JsonObject;
                Store.Walk(parsed);
                return parsed;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Map()
        {
            MapAccounts();
            MapProfiles();
            MapGeneral();
            MapServices();
            MapApplications();
            RoutesAttest.Map(this, store);
            RoutesEducation.Map(this, store);
            RoutesScholarship.Map(this, store);
            RoutesServices.Map(this, store);
            RoutesEquivalency.Map(this, store);
            RoutesAccount.Map(this, store);

            // Lookups: any GET path listed in seed.json "lookups" answers with its data.
            On("GET", "/{**path}", Need.None, c =>
            {
                var data = store.Seed["lookups"]?[c.Request.Path.Value.TrimEnd('/')];
                return data == null ? Results.NotFound() : Ok(data);
            });
        }

        void MapAccounts()
        {
            // CallApi.getSystemAccessToken (client_credentials) and getUserccessToken (password): a form post.
            On("POST", Ms + "/sso/connect/token", Need.None, c =>
            {
                if (!store.Section("clients").Any(x => Store.Text(x.AsObject(), "client_id") == c["client_id"] && Store.Text(x.AsObject(), "client_secret") == c["client_secret"]))
                {
                    return Fail(400, new { error = "invalid_client" });
                }
                Account owner = null;
                if (c["grant_type"] == "password" && (owner = store.CheckPassword(c["username"], c["password"])) == null)
                {
                    return Fail(400, new { error = "invalid_grant", error_description = "Invalid user name or password." });
                }
                if (c["grant_type"] != "password" && c["grant_type"] != "client_credentials")
                {
                    return Fail(400, new { error = "unsupported_grant_type" });
                }
                return Ok(new { access_token = store.IssueToken(owner), token_type = "Bearer", expires_in = 3600, scope = c["scope"] });
            });

            // AccountController.Login: {rndcId, email, password} -> the bearer token as a JSON string.
            On("POST", Api + "/Account/login", Need.None, c =>
            {
                var account = store.CheckPassword(string.IsNullOrWhiteSpace(c["email"]) ? c["rndcId"] : c["email"], c["password"]);
                return account == null ? Fail(400, new { ErrorMessage = "Invalid e-mail or password." }) : Ok(store.IssueToken(account));
            });

            // AccountController.RefreshToken: /Token?email=&key= -> a fresh token for a known account.
            On("GET", Api + "/Token", Need.None, c =>
            {
                var account = store.FindAccount(c["email"]);
                return c["key"] != Store.Text(store.Seed, "tokenKey") ? Results.Unauthorized() : account == null ? Results.NotFound() : Ok(store.IssueToken(account));
            });

            // GeneralController.UserRegistration: IsValidToken=false sends (here: returns) an OTP, true creates the account.
            On("POST", Api + "/MobileGeneral/register", Need.None, c =>
            {
                var email = c["Email"]?.Trim();
                if (!Store.IsEmail(email))
                {
                    return Registration(400, "The e-mail address is not valid.");
                }
                if (store.FindAccount(email) != null)
                {
                    return Registration(400, "An account with this e-mail already exists.");
                }
                if (c["IsValidToken"] != "true")
                {
                    return Ok(new { Status = 200, message = "", Token = store.IssueOtp(email), Reason = "" });
                }
                var bad = PasswordProblem(c["Password"], c["ConfirmPassword"]);
                if (bad != null)
                {
                    return Registration(400, bad);
                }
                var account = store.AddAccount(email, c["Password"]);
                if (!string.IsNullOrEmpty(c["Mobile"]))
                {
                    account.Profile["MobileNumber"] = c["Mobile"];
                }
                store.Otps.Remove(email);
                return Ok(new { Status = 200, message = "", Reason = "" });
            });

            // GeneralController.RecoveryEmail: {Email, IsAdd} -> EmailResponse with the code e-mailed (here: returned).
            On("POST", Api + "/MobileGeneral/recovery/email", Need.None, c =>
            {
                var account = store.FindAccount(c["Email"]);
                return account == null ? Fail(404, new { status = 404, message = "No account uses this e-mail address." })
                    : Ok(new { status = 200, message = "", Token = store.IssueOtp(account.Email) });
            });

            // GeneralController.PasswordReset: {Email, NewPassword, ConfirmNewPassword, Token}, allowed with the last recovery code sent to that e-mail.
            On("POST", Api + "/MobileGeneral/password/reset", Need.None, c =>
            {
                var account = store.FindAccount(c["Email"]);
                var bad = account == null || !store.Otps.ContainsKey(account.Email) ? "No password recovery was requested for this e-mail."
                    : store.Otps[account.Email] != c["Token"] ? "The verification code is wrong."
                    : PasswordProblem(c["NewPassword"], c["ConfirmNewPassword"]);
                if (bad != null)
                {
                    return Registration(400, bad);
                }
                account.Password = c["NewPassword"];
                store.Otps.Remove(account.Email);
                return Ok(new { Status = 200, message = "", Reason = "" });
            });

            // GeneralController.UpdatePassword: {NewPasswordKey (current), NewPasswordValue, Email, ConfirmNewPassword} -> ApiResult.
            On("POST", Api + "/MobileGeneral/password", Need.User, c =>
            {
                var bad = c.User.Password == null || c.User.Password != c["NewPasswordKey"] ? "The current password is wrong."
                    : PasswordProblem(c["NewPasswordValue"], c["ConfirmNewPassword"]);
                if (bad != null)
                {
                    return Fail(400, new { status = 400, errors = new[] { bad } });
                }
                c.User.Password = c["NewPasswordValue"];
                return Ok(new { status = 200 });
            });

            // UAEPassController.CheckUAEPassID: a token for the account linked to the UAE Pass id, else 404.
            On("GET", Api + "/UAEPass/uaepassexist/{uuid}", Need.None, c =>
            {
                var account = LinkedTo(c["uuid"]);
                return account == null ? Fail(404, new { Status = 404, ErrorMessage = "No account is linked to this UAE Pass." })
                    : Ok(new { Status = 200, AccessToken = store.IssueToken(account), UserInfo = new { Username = Store.Text(account.Profile, "UserName") ?? account.Email } });
            });

            // UAEPassController.LinkUserWithUAEPass: {Email, Username, Password, UAEPassId} -> {AccessToken}.
            On("POST", Api + "/UAEPass/linkuserwithuaepass", Need.None, c =>
            {
                var account = store.CheckPassword(c["Email"], c["Password"]) ?? store.CheckPassword(c["Username"], c["Password"]);
                if (account == null || string.IsNullOrEmpty(c["UAEPassId"]))
                {
                    return Fail(400, new { ErrorMessage = "Invalid e-mail or password." });
                }
                if ((LinkedTo(c["UAEPassId"]) ?? account) != account)
                {
                    return Fail(400, new { ErrorMessage = "This UAE Pass is linked to another account." });
                }
                account.Profile["UAEPASSUUID"] = c["UAEPassId"];
                return Ok(new { AccessToken = store.IssueToken(account) });
            });

            // UAEPassController.CreateUAEPassUser: CreateStatusId "0" created, "6" e-mail taken, "7" UAE Pass already linked.
            On("POST", Api + "/UAEPass/createuaeuser", Need.None, c =>
            {
                var email = c["Email"]?.Trim();
                if (!Store.IsEmail(email) || string.IsNullOrEmpty(c["UAEPassId"]))
                {
                    return Fail(500, new { ErrorMessage = "The e-mail address and the UAE Pass id are required." });
                }
                if (store.FindAccount(email) != null || LinkedTo(c["UAEPassId"]) != null)
                {
                    return Ok(new { CreateStatusId = store.FindAccount(email) != null ? "6" : "7" });
                }
                var account = store.AddAccount(email, null);
                account.Profile["UAEPASSUUID"] = c["UAEPassId"];
                account.Profile["UAEPassuserType"] = c["UAEPassUserType"];
                account.Profile["Channel"] = "UAEPASS";
                return Ok(new { CreateStatusId = "0", UserToken = store.IssueToken(account) });
            });

            // UserEmsatController.Login (base Constants.EmsatLogin): the EMSAT candidate with these credentials.
            On("GET", "/api/api/sso/login/{email}/{password}", Need.None, c =>
            {
                var found = store.Section("emsat").OfType<JsonObject>().FirstOrDefault(x =>
                    Store.Same(Store.Text(x["EmsatApplication"]?.AsObject(), "Email"), c["email"]) && Store.Text(x, "Password") == c["password"]);
                return Ok(new
                {
                    Success = found != null, EmsatApplication = found?["EmsatApplication"], CorrelationId = Guid.NewGuid().ToString(),
                    MessageId = Guid.NewGuid(), TimeStamp = DateTime.Now
                });
            });

            // UserEmsatController.CraeteStudentProfile: the student profile is kept.
            On("POST", Api + "/WebsiteProfile/create-student-profile", Need.None, c =>
            {
                var email = c["Email"] ?? Store.Text(c.Body["EmsatApplication"] as JsonObject, "Email");
                if (!Store.IsEmail(email))
                {
                    return Fail(400, new { ErrorMessage = "The e-mail address is not valid." });
                }
                store.Messages.Add(new Message("student-profile", store.FindAccount(email), c.Body, DateTime.Now));
                return Ok(new { status = 200 });
            });
        }

        void MapProfiles()
        {
            On("GET", Api + "/Users/profile", Need.User, c => Ok(store.ProfileOf(c.User)));
            On("GET", Api + "/Users/profile-updated", Need.User, c => Ok(store.ProfileOf(c.User)));

            // UsersController.UpdateUserProfile: the fields sent replace the stored ones (nulls and identity fields are left out).
            On("PUT", Api + "/Users/profile", Need.User, c =>
            {
                var mobile = c["MobileNumber"];
                var eid = c["EmiratesIdNumber"]?.Replace("-", "");
                var bad = !string.IsNullOrEmpty(mobile) && !Regex.IsMatch(mobile, @"^05\d{8}$") ? "The mobile number must be 05 followed by 8 digits."
                    : !string.IsNullOrEmpty(eid) && !Regex.IsMatch(eid, @"^784\d{12}$") ? "The Emirates ID number must be 15 digits starting with 784."
                    : !string.IsNullOrEmpty(eid) && store.Accounts.Any(a => a != c.User && Store.Text(a.Profile, "EmiratesIdNumber")?.Replace("-", "") == eid) ? "This Emirates ID number belongs to another account."
                    : null;
                if (bad != null)
                {
                    return Fail(400, new { ErrorMessage = bad });
                }
                var keep = new[] { "Email", "UserName", "WebPortalId", "Uuid", "ItemID", "IsEmptyProfile", "UAEPASSUUID" };
                foreach (var field in c.Body.ToList().Where(f => f.Value != null && !keep.Contains(f.Key, StringComparer.OrdinalIgnoreCase)))
                {
                    c.User.Profile[field.Key] = field.Value.DeepClone();
                }
                return Ok(store.ProfileOf(c.User));
            });

            // UAEPassController.CreateOrUpdateProfileUAEPass: copies the UAE Pass data (ProfileUAEPassModel) into the caller's profile.
            On("POST", Api + "/UAEPass/update-profile-uaepass", Need.User, c =>
            {
                var fields = new Dictionary<string, string>
                {
                    ["UAEPASSUUID"] = "UaePassid", ["UAEPassuserType"] = "UaePassUserType", ["FirstNameEN"] = "UaePassFirstNameEn",
                    ["SecondNameEN"] = "SecondName", ["LastNameEN"] = "UaePassLastNameEn", ["FullName"] = "UaePassFullNameEn",
                    ["EmiratesIdNumber"] = "EiDnumber", ["AddressFlatDetails"] = "Address",
                    ["HomePhoneNumber"] = "Phone", ["NationalityAr"] = "UaePassNationalityAr", ["Gender"] = "GenderId"
                };
                foreach (var f in fields.Where(f => !string.IsNullOrEmpty(c.Body.ContainsKey(f.Value) ? c[f.Value] : null)))
                {
                    c.User.Profile[f.Key] = c.Body[f.Value].DeepClone();
                }
                if (!string.IsNullOrEmpty(c["Mobile"]))
                {
                    c.User.Profile["MobileNumber"] = c["MobileAreaCode"] + c["Mobile"];
                }
                c.User.Profile["Channel"] = "UAEPASS";
                return Ok(c.Body);
            });
        }

        void MapGeneral()
        {
            On("GET", Api + "/MobileGeneral/GetAboutUs/{lang}", Need.None, c => Ok(new { AboutUs = new { content = Store.Text(store.Seed["aboutUs"].AsObject(), c["lang"] == "ar" ? "ar" : "en") } }));
            On("GET", Api + "/MobileGeneral/GetContactUsInfo", Need.None, c => Ok(new { list = store.Section("contacts"), timeStamp = DateTime.Now, status = "success" }));
            On("GET", Api + "/MobileGeneral/GetFaqGroups", Need.None, c => Ok(new { list = store.Section("faqGroups") }));

            // GeneralController.GETFAQAsync: the questions of a group (groupId 0: all), at most `count` (0: all).
            On("GET", Api + "/MobileGeneral/GetFaq", Need.None, c =>
            {
                var list = store.Section("faqs").OfType<JsonObject>().Where(q => (c["groupId"] ?? "0") == "0" || Store.Text(q, "groupId") == c["groupId"]);
                return Ok(new { list = Take(list, c["count"]) });
            });

            // GeneralController.GetTopNews: the newest `count` items in the language asked for (NewApiResult).
            On("GET", Api + "/MobileGeneral/GetNews", Need.None, c =>
            {
                var suffix = c["lang"] == "ar" ? "Ar" : "En";
                var list = store.Section("news").OfType<JsonObject>().OrderByDescending(n => Store.Text(n, "publishDate")).Select(n => new
                {
                    id = (int)n["id"], title = Store.Text(n, "title" + suffix), details = Store.Text(n, "details" + suffix),
                    publishDate = DateTime.Parse(Store.Text(n, "publishDate")), mobileRollupImage = Store.Text(n, "mobileRollupImage"),
                    serverRelativeUrl = Store.Text(n, "serverRelativeUrl")
                });
                return Ok(new { list = Take(list, c["count"]) });
            });

            // GeneralController.ContactToMinistryAsync / ContantToMinsterAsync: ContactUsEmailModel -> {status:200}.
            foreach (var kind in new[] { "Ministry", "Minister" })
            {
                On("POST", Api + "/MobileGeneral/ContactTo" + kind, Need.None, c =>
                {
                    if (!Store.IsEmail(c["email"]) || string.IsNullOrWhiteSpace(c["message"]))
                    {
                        return Fail(400, new { status = 400, message = "An e-mail address and a message are required." });
                    }
                    store.Messages.Add(new Message(kind, c.User, c.Body, DateTime.Now));
                    return Ok(new { status = 200, message = "" });
                });
            }

            // CallApi.GetTermsAndConditions / GetTermsConditions / GetPrivacyPolicy (base MainServerurl + "general/api/v1/").
            On("GET", Ms + "/general/api/v1/TermsConditions/{lang}", Need.None, c =>
            {
                var content = Store.Text(store.Seed["terms"].AsObject(), c["lang"]);
                return content == null ? Results.NotFound()
                    : Ok(new { termsConditions = new { content }, termsConditionsDetails = new { content }, timeStamp = DateTime.Now, status = "success" });
            });
            On("GET", Ms + "/general/api/v1/PrivacyPolicy/{lang}", Need.None, c =>
            {
                var content = Store.Text(store.Seed["privacy"].AsObject(), c["lang"]);
                return content == null ? Results.NotFound() : Ok(new { PrivatePolicy = new { content }, timeStamp = DateTime.Now, status = "success" });
            });

            // CallApi.GetServiceRating / UpdateServiceRating: the ratings of a service (ServiceCardRating {ServiceId, Rating}), their average back.
            On("GET", Ms + "/general/api/v1/ServiceRating/{serviceId}", Need.None, c => Ok(RatingOf(int.TryParse(c["serviceId"], out int id) ? id : 0)));
            On("POST", Ms + "/general/api/v1/ServiceRating", Need.None, c =>
            {
                var service = store.FindService(c["ServiceId"]);
                if (service == null || !double.TryParse(c["Rating"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double stars) || stars < 1 || stars > 5)
                {
                    return Fail(400, new { status = "Failed", message = "A known service and a rating from 1 to 5 are required." });
                }
                store.Ratings.Add(new Rating((int)service["ServiceCardId"], stars, DateTime.Now));
                return Ok(RatingOf((int)service["ServiceCardId"]));
            });
        }

        void MapServices()
        {
            // ServiceCatalogController.GetServices: the catalogue (NewServiceModel), without the card texts.
            On("GET", Api + "/Services", Need.None, c => Ok(store.Section("services").Select(s =>
            {
                var copy = s.DeepClone().AsObject();
                copy.Remove("Card");
                copy.Remove("DocumentServiceConfigurations");
                return copy;
            }).ToList()));

            // ServiceCatalogController.GetServiceDetails / GetAttachmentsConfig: ServiceDetailsModel of a service.
            On("GET", Api + "/Services/{id}/Details", Need.None, c =>
            {
                var s = store.FindService(c["id"]);
                if (s == null)
                {
                    return Results.NotFound();
                }
                var details = new JsonObject
                {
                    ["ServiceId"] = Store.Text(s, "Id"), ["ProductId"] = Store.Text(s, "ProductNumber"),
                    ["SubserviceNameEnglish"] = Store.Text(s, "ServiceNameEn"), ["SubserviceNameArabic"] = Store.Text(s, "ServiceNameAr"),
                    ["ServiceDescriptionEnglish"] = Store.Text(s, "CustomerDescriptionEnglish"), ["ServiceDescriptionArabic"] = Store.Text(s, "CustomerDescriptionArabic"),
                    ["DocumentServiceConfigurations"] = s["DocumentServiceConfigurations"]?.DeepClone() ?? new JsonArray()
                };
                foreach (var name in new[] { "ProductNumber", "ServiceNameEn", "ServiceNameAr", "ProductDescription", "DurationDays", "Price", "IsPriceCalculated",
                    "IsActive", "SkipPayment", "ServiceSubCode", "HmServiceSubCode", "ServiceSubCodes", "DoNotShowInPortal", "ServiceCardUrlen", "ServiceCardUrlar" })
                {
                    details[name] = s[name]?.DeepClone();
                }
                return Ok(details);
            });

            // CallApi.GetServiceCatalog (system token): the service card (seed "cardDefaults" + the service's "Card"), by card id.
            On("GET", Ms + "/khadamati/api/v1/Khadamati/service-details/{cardId}", Need.Token, c =>
            {
                var s = store.FindService(c["cardId"]);
                if (s == null || Store.Text(s, "ServiceCardId") != c["cardId"])
                {
                    return Results.NotFound();
                }
                var card = store.Seed["cardDefaults"].DeepClone().AsObject();
                foreach (var part in s["Card"]?.AsObject() ?? new JsonObject())
                {
                    foreach (var field in part.Value.AsObject())
                    {
                        card[part.Key][field.Key] = field.Value?.DeepClone();
                    }
                }
                var d = card["details"].AsObject();
                d["id"] = Store.Text(s, "Id");
                d["subServiceID"] = (int)s["ServiceCardId"];
                d["fullSequenceCode"] = Store.Text(s, "ProductNumber");
                d["serviceURL"] = Store.Text(s, "ServiceCardUrlen");
                foreach (var (to, from) in new[] { ("subServiceName", "ServiceName"), ("department", "Department") })
                {
                    d[to + "English"] = Store.Text(s, from + "En");
                    d[to + "Arabic"] = Store.Text(s, from + "Ar");
                }
                d["customerDescriptionEnglish"] = Store.Text(s, "CustomerDescriptionEnglish");
                d["customerDescriptionArabic"] = Store.Text(s, "CustomerDescriptionArabic");
                return Ok(new { subServiceDetails = card, timeStamp = DateTime.Now, status = "success" });
            });

            // CallApi.GetAllSearchServiceCatalog (system token): the mobile services for the service inquiry page's search
            // (SearchServiceCatalogDto: card id, names, the department as keywords, the group).
            On("GET", Ms + "/khadamati/api/v1/Khadamati/services", Need.Token, c => Ok(new
            {
                items = store.Section("services").OfType<JsonObject>().Where(s => Store.Text(s, "MobileApplicable") == "true").Select(s => new
                {
                    value = (int)s["ServiceCardId"], englishText = Store.Text(s, "ServiceNameEn"), arabicText = Store.Text(s, "ServiceNameAr"),
                    serviceKeywordsEnglish = Store.Text(s, "DepartmentEn"), serviceKeywordsArabic = Store.Text(s, "DepartmentAr"),
                    serviceGroupEnglish = Store.Text(s, "ServiceGroupEn"), serviceGroupArabic = Store.Text(s, "ServiceGroupAr")
                }).ToList(),
                timeStamp = DateTime.Now, status = "success"
            }));

            // CallApi.GetNumberOfUser: how many people applied for the services behind that counter (seed "numberOfUsers"); it goes
            // before a service's own GET .../{name}/{id}, which matches the same path.
            On("GET", Ms + "/{service}/api/v1/{name}/numberOfUsers", Need.Token, c =>
            {
                var products = store.Seed["numberOfUsers"]?[c["name"]]?.AsArray().Select(p => (string)p).ToList();
                return products == null ? Results.NotFound() : Ok(new
                {
                    numberOfUsers = store.Applications.Where(a => products.Contains(a.ProductNumber)).Select(a => a.Owner).Distinct().Count(),
                    timeStamp = DateTime.Now, status = "success"
                });
            }).WithOrder(-1);

            // FavoriteController: the caller's favourite services; Url holds the service's product number.
            On("GET", Api + "/UserFavoritePage/GetFavoriteServices", Need.User, c => Ok(store.Favorites.Where(f => f.Owner == c.User)
                .Select(f => new { f.Id, f.Url, f.Name, f.Type, IndividualId = Store.Text(c.User.Profile, "WebPortalId") }).ToList()));

            // FavoriteController.AddFavorite: FavoriteCreateModel {Url, Name, Type} -> the favourite's id as a JSON string.
            On("POST", Api + "/UserFavoritePage", Need.User, c =>
            {
                var service = store.FindService(c["Url"]);
                if (service == null || Store.Text(service, "ProductNumber") != c["Url"])
                {
                    return Fail(400, new { ErrorMessage = "No service has this product number." });
                }
                var favorite = store.Favorites.FirstOrDefault(f => f.Owner == c.User && f.Url == c["Url"]);
                if (favorite == null)
                {
                    favorite = new Favorite("fav-" + store.Next(), c.User, c["Url"],
                        string.IsNullOrEmpty(c["Name"]) ? Store.Text(service, "ServiceNameEn") : c["Name"], int.TryParse(c["Type"], out int type) ? type : 1);
                    store.Favorites.Add(favorite);
                }
                return Ok(favorite.Id);
            });

            // FavoriteController.RemoveFavorite: by favourite id (or product number).
            On("DELETE", Api + "/UserFavoritePage/{id}", Need.User, c =>
            {
                int removed = store.Favorites.RemoveAll(f => f.Owner == c.User && (f.Id == c["id"] || f.Url == c["id"]));
                return removed == 0 ? Results.NotFound() : Ok(new { status = 200 });
            });
        }

        void MapApplications()
        {
            // ApplicationController.GetMyApplications: the caller's applications (MyApplicationModel), newest first.
            On("GET", Api + "/Application", Need.User, c => Ok(store.Applications.Where(a => a.Owner == c.User).OrderByDescending(a => a.CreationDate).Select(a =>
            {
                var s = store.FindService(a.ServiceId);
                var status = store.Section("statuses").OfType<JsonObject>().FirstOrDefault(x => Store.Text(x, "Id") == a.Status.ToString());
                return new
                {
                    Salesorderid = a.Id, a.ServiceId, a.ProductNumber, a.OrderNumber, Statuscode = a.Status, a.BackendRequestId,
                    ServiceNameEN = Store.Text(s, "ServiceNameEn"), ServiceNameAR = Store.Text(s, "ServiceNameAr"),
                    BackendRequestStatusEN = Store.Text(status, "En"), BackendRequestStatusAR = Store.Text(status, "Ar"),
                    a.CreationDate, a.SubmitDate, a.ApplicationPaid, CalculatedServiceFee = (long?)s?["Price"]
                };
            }).ToList()));

            // ServiceCatalogController.GetDraft: ServiceDraftResponse of one of the caller's applications (by id, order or request number).
            On("GET", Api + "/Application/{id}", Need.User, c =>
            {
                var a = store.FindApplication(c.User, c["id"]);
                return a == null ? Results.NotFound() : Ok(Draft(a));
            });

            // ServiceCatalogController.SaveDraft: {serviceId (id or product number), status, draftJSON, source} -> a new numbered application.
            On("POST", Api + "/Application", Need.User, c =>
            {
                var s = store.FindService(c["serviceId"]);
                if (s == null)
                {
                    return Fail(400, new { ErrorMessage = "Unknown service." });
                }
                var a = new ServiceApplication
                {
                    Id = Guid.NewGuid().ToString(), OrderNumber = "ORD-" + store.Next().ToString("D6"), ServiceId = Store.Text(s, "Id"),
                    ProductNumber = Store.Text(s, "ProductNumber"), Owner = c.User, CreationDate = DateTime.Now
                };
                store.Applications.Add(a);
                return Ok(Draft(Update(a, c)));
            });

            // ServiceCatalogController.UpdateDraft: {crmId, serviceId, status, orderNumber, draftJSON, source}.
            On("PUT", Api + "/Application", Need.User, c =>
            {
                var a = store.Applications.FirstOrDefault(x => x.Id == c["crmId"] && x.Owner == c.User);
                return a == null ? Fail(404, new { ErrorMessage = "Unknown application." }) : Ok(Draft(Update(a, c)));
            });
        }

        // A status other than draft (1) submits the application: it gets its submit date and request number once.
        static ServiceApplication Update(ServiceApplication a, Call c)
        {
            var draft = c.Body["draftJSON"];
            if (draft != null)
            {
                a.DraftJson = draft is JsonValue v && v.TryGetValue(out string text) ? text : draft.ToJsonString();
            }
            var status = int.TryParse(c["status"], out int st) ? st : Store.Draft;
            // Saved to pay later (116020005), it is pending payment (116020006), the status the app's pages read back.
            status = status == 116020005 ? 116020006 : status;
            // A draft save after the booking (the EMSAT view models save the draft again) keeps it pending payment.
            a.Status = status == Store.Draft && a.Status == 116020006 ? a.Status : status;
            a.Source = int.TryParse(c["source"], out int source) ? source : 2;
            if (a.Status != Store.Draft && a.SubmitDate == null)
            {
                a.SubmitDate = DateTime.Now;
                a.BackendRequestId = "REQ-" + a.OrderNumber.Substring(4);
            }
            return a;
        }

        static object Draft(ServiceApplication a)
        {
            return new { a.Id, a.OrderNumber, DraftJson = a.DraftJson ?? "", Service = a.ServiceId, a.Status, a.SubmitDate, a.BackendRequestId, a.ApplicationPaid };
        }

        // ServiceRatingApiModel: the average of the service's ratings (0 when none).
        object RatingOf(int serviceId)
        {
            var stars = store.Ratings.Where(r => r.ServiceId == serviceId).Select(r => r.Stars).ToList();
            return new { serviceCardRating = new { Id = serviceId, ServiceId = serviceId, Rating = stars.Any() ? stars.Average() : 0 }, timeStamp = DateTime.Now, status = "Success" };
        }

        Account LinkedTo(string uuid)
        {
            return store.Accounts.FirstOrDefault(a => Store.Same(Store.Text(a.Profile, "UAEPASSUUID"), uuid));
        }

        static string PasswordProblem(string password, string confirmation)
        {
            return !Store.IsStrongPassword(password) ? "The password needs 8 or more characters with upper and lower case letters, a digit and a symbol."
                : password != confirmation ? "The passwords do not match." : null;
        }

        static IResult Registration(int status, string message)
        {
            return Fail(status, new { Status = status, message, Reason = message });
        }

        static IEnumerable<T> Take<T>(IEnumerable<T> list, string count)
        {
            return int.TryParse(count, out int n) && n > 0 ? list.Take(n) : list;
        }
    }
}
