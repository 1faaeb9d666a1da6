// Stand-in for the UAE Pass identity provider (a plain OpenID server): the authorize page the app's web view loads, which
// sends the browser back to the app's redirect address with a code naming a seed "uaepass" identity (or with error=),
// the code-for-token exchange and the user's info.
using System.Net;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using static JaldeZo.Server.ServerHost;

namespace JaldeZo.Server
{
    public static class RoutesAccount
    {
        public static void Map(Routes r, Store store)
        {
            var tokens = new Dictionary<string, JsonObject>();
            JsonObject Identity(string code) => store.Section("uaepass").OfType<JsonObject>().FirstOrDefault(u => Store.Text(u, "code") == code);

            r.On("GET", "/idshub/authorize", Need.None, c =>
            {
                var back = (c["redirect_uri"] ?? "moeuaeapp://uaepass") + "?state=" + WebUtility.UrlEncode(c["state"] ?? "") + "&";
                var links = store.Section("uaepass").OfType<JsonObject>().Select(u => string.Format("<a href=\"{0}code={1}\">{2}</a><br>",
                    back, Store.Text(u, "code"), WebUtility.HtmlEncode(Store.Text(u["info"].AsObject(), "FullNameEN"))));
                return Results.Content("<html><body><h3>UAE PASS</h3>" + string.Concat(links) + "<a href=\"" + back + "error=access_denied\">Cancel</a></body></html>", "text/html");
            });

            r.On("POST", "/idshub/token", Need.None, c =>
            {
                if (c["grant_type"] != "authorization_code" || Identity(c["code"]) == null)
                {
                    return Fail(400, new { error = "invalid_grant" });
                }
                var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                tokens[token] = Identity(c["code"]);
                return Ok(new { access_token = token, token_type = "Bearer", expires_in = 3600, id_token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)) });
            });

            r.On("GET", "/idshub/userinfo", Need.None, c =>
            {
                var header = c.Request.Headers.Authorization.ToString();
                return tokens.TryGetValue(header.StartsWith("Bearer ") ? header.Substring(7) : "", out var user) ? Ok(user["info"]) : Results.Unauthorized();
            });
        }
    }
}
