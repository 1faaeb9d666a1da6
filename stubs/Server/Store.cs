// Stand-in for the ministry's server: its in-memory state (accounts, tokens, applications, favourites) over seed.json.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace JaldeZo.Server
{
    public class Account
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public JsonObject Profile { get; set; }
    }

    public class ServiceApplication
    {
        public string Id { get; set; }
        public string OrderNumber { get; set; }
        public string ServiceId { get; set; }
        public string ProductNumber { get; set; }
        public Account Owner { get; set; }
        public string DraftJson { get; set; }
        public int Status { get; set; }
        public int Source { get; set; }
        public string BackendRequestId { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? SubmitDate { get; set; }
        public bool ApplicationPaid { get; set; }
    }

    public record Favorite(string Id, Account Owner, string Url, string Name, int Type);

    // A service card's star rating (1 to 5); the card shows the average of its service's ratings.
    public record Rating(int ServiceId, double Stars, DateTime Date);

    // A message sent to the ministry (contact forms) or a profile kept for another system (EMSAT student profile).
    public record Message(string Kind, Account Sender, JsonObject Body, DateTime Date);

    // Every read or change of the lists happens under lock (store).
    public class Store
    {
        public static readonly JsonNodeOptions Loose = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        public const int Draft = 1;

        public JsonObject Seed { get; private set; }
        public List<Account> Accounts { get; } = new List<Account>();
        public Dictionary<string, Account> Tokens { get; } = new Dictionary<string, Account>(); // null value: a client (system) token
        public Dictionary<string, string> Otps { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); // e-mail -> last code sent
        public List<ServiceApplication> Applications { get; } = new List<ServiceApplication>();
        public List<Favorite> Favorites { get; } = new List<Favorite>();
        public List<Rating> Ratings { get; } = new List<Rating>();
        public List<Message> Messages { get; } = new List<Message>();
        public List<JsonObject> Documents { get; } = new List<JsonObject>(); // uploaded attachments: Id, ApplicationId, FileName, Content (base64)...
        int _next;

        public static Store Load(string path)
        {
            var store = new Store { Seed = JsonNode.Parse(File.ReadAllText(path), Loose).AsObject() };
            Walk(store.Seed);
            foreach (var user in store.Seed["users"].AsArray())
            {
                var profile = (JsonObject)user["Profile"].DeepClone();
                store.Accounts.Add(new Account { Email = (string)profile["Email"], Password = (string)user["Password"], Profile = profile });
                store._next = Math.Max(store._next, (int)profile["ItemID"]);
            }
            return store;
        }

        // Builds every node now: the seed is then only read by requests on several threads, a bad body fails here.
        public static void Walk(JsonNode node)
        {
            var children = node is JsonObject o ? o.Select(f => f.Value) : node as JsonArray ?? Enumerable.Empty<JsonNode>();
            foreach (var child in children)
            {
                Walk(child);
            }
        }

        public int Next()
        {
            return ++_next;
        }

        public JsonArray Section(string name)
        {
            return Seed[name]?.AsArray() ?? new JsonArray();
        }

        public string IssueToken(Account owner)
        {
            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Tokens[token] = owner;
            return token;
        }

        public string IssueOtp(string email)
        {
            Otps[email] = RandomNumberGenerator.GetInt32(1000, 10000).ToString();
            Console.WriteLine("(server e-mails " + email + ") code " + Otps[email]);
            return Otps[email];
        }

        public Account FindAccount(string login)
        {
            if (string.IsNullOrWhiteSpace(login))
            {
                return null;
            }
            return Accounts.FirstOrDefault(a => Same(a.Email, login) || Same((string)a.Profile["UserName"], login));
        }

        public Account CheckPassword(string login, string password)
        {
            var account = FindAccount(login);
            return account != null && account.Password != null && account.Password == password ? account : null;
        }

        public Account AddAccount(string email, string password)
        {
            int n = Next();
            var profile = new JsonObject(Loose)
            {
                ["WebPortalId"] = "wp-" + n.ToString("D4"), ["Uuid"] = Guid.NewGuid().ToString(), ["ItemID"] = n,
                ["Email"] = email, ["UserName"] = email, ["Gender"] = 0, ["UaeResident"] = false, ["IsResidence"] = false,
                ["IsEIDVerified"] = false, ["IsEmailVerified"] = "true", ["IsMobileVerified"] = "false", ["Channel"] = ""
            };
            var account = new Account { Email = email, Password = password, Profile = profile };
            Accounts.Add(account);
            return account;
        }

        // The profile as the app reads it, with IsEmptyProfile worked out from the fields the profile page requires.
        public JsonObject ProfileOf(Account account)
        {
            var p = (JsonObject)account.Profile.DeepClone();
            bool empty = new[] { "FirstNameEN", "LastNameEN", "MobileNumber", "Emirate", "ResidentialStatus" }.Any(k => string.IsNullOrEmpty(Text(p, k)))
                || Text(p, "Gender") == "0";
            p["IsEmptyProfile"] = empty;
            return p;
        }

        public JsonObject FindService(string key)
        {
            return Section("services").OfType<JsonObject>().FirstOrDefault(s =>
                Same(Text(s, "Id"), key) || Same(Text(s, "ProductNumber"), key) || Text(s, "ServiceCardId") == key);
        }

        // One of the user's applications by any number the app holds: its id, order number or request number.
        public ServiceApplication FindApplication(Account user, string number)
        {
            return number == null ? null : Applications.FirstOrDefault(a => a.Owner == user && (a.Id == number || a.OrderNumber == number || a.BackendRequestId == number));
        }

        public static string Text(JsonObject o, string name)
        {
            var node = o?[name];
            if (node is JsonValue v)
            {
                return v.TryGetValue(out string s) ? s : v.ToJsonString();
            }
            return node?.ToJsonString();
        }

        public static bool Same(string a, string b)
        {
            return a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsEmail(string s)
        {
            return s != null && Regex.IsMatch(s, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        // The app's rule (CommonUtils.IsValidPassword): 8+ characters with upper, lower, digit and symbol.
        public static bool IsStrongPassword(string s)
        {
            return s != null && s.Length >= 8 && s.Any(char.IsUpper) && s.Any(char.IsLower) && s.Any(char.IsDigit)
                && s.Any(c => !char.IsLetterOrDigit(c));
        }
    }
}
