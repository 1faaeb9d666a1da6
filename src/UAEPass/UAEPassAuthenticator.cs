/*
 * Runs the UAE Pass sign-in against the server's idshub endpoints: Initialize builds the authorize
 * address, the web view follows it back to RedirectUrl with a code, GetAccessToken trades that
 * code for tokens, and UAEPassUserInfoData fetches the profile with the access token. Initialize
 * must run before UAEPassAuthenticationUrl is read, since it is null until then. Instance()
 * creates one shared authenticator on first use. A thrown exception or a non-success status ends
 * in null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using Newtonsoft.Json;

namespace JaldeZo.UAEPass
{
    public enum UAEPassEnvironment
    {
        Staging,
        Production
    }

    public interface IUAEPassAuthentication
    {
        void ClearAllCookies();

        bool IsAppInstalled();
    }

    public class UAEPassAccessTokenModel
    {
        [JsonProperty("access_token")]
        public string Access_token { get; set; }

        [JsonProperty("id_token")]
        public string Id_token { get; set; }
    }

    /// <summary>
    /// The UAE Pass OpenID client: the authorize address the web view loads (it comes back to RedirectUrl with a code),
    /// the code-for-token exchange and the user's info, which it keeps in Settings.
    /// </summary>
    public class UAEPassAuthenticator
    {
        /// <summary>
        /// The token form reuses this same constant as redirect_uri, so it matches the one sent in
        /// the authorize address.
        /// </summary>
        public const string RedirectUrl = "moeuaeapp://uaepass";
        const string ClientId = "moe_mobile";
        static UAEPassAuthenticator instance;

        public static UAEPassEnvironment AppEnvironment { get; set; } = UAEPassEnvironment.Staging;

        public static string UAEPassAuthenticationUrl { get; private set; }

        /// <summary>
        /// Recomputed on each read from Constants.NewMainServerUrl, so the token and userinfo calls
        /// share the authorize address's base.
        /// </summary>
        static string IdpUrl => Constants.NewMainServerUrl + "idshub/";

        public static UAEPassAuthenticator Instance() => instance ?? (instance = new UAEPassAuthenticator());

        public void Initialize()
        {
            UAEPassAuthenticationUrl = IdpUrl + "authorize?response_type=code&client_id=" + ClientId
                + "&scope=urn:uae:digitalid:profile:general&state=" + CommonUtils.RandomString(16, "abcdefghijklmnopqrstuvwxyz0123456789")
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUrl);
        }

        public async Task<UAEPassAccessTokenModel> GetAccessToken(string code)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // FormUrlEncodedContent encodes the values itself, so RedirectUrl is passed
                    // raw here, unlike in the authorize address.
                    var form = new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "grant_type", "authorization_code" }, { "code", code }, { "redirect_uri", RedirectUrl }, { "client_id", ClientId }
                    });
                    var response = await client.PostAsync(IdpUrl + "token", form);
                    // A non-success status gives null without reading the body; a success body
                    // goes through the project's Deserialize extension.
                    return response.IsSuccessStatusCode ? (await response.Content.ReadAsStringAsync()).Deserialize<UAEPassAccessTokenModel>() : null;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public async Task<UAEPassUserInfo> UAEPassUserInfoData(string accessToken)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                    var response = await client.GetAsync(IdpUrl + "userinfo");
                    if (!response.IsSuccessStatusCode)
                        return null;
                    var info = (await response.Content.ReadAsStringAsync()).Deserialize<UAEPassUserInfo>();
                    // Settings are written only after a success status; info?.Uuid leaves
                    // UUID_UAE_Pass null when the body deserializes to null.
                    Settings.UAEPassUserInfo = info;
                    Settings.UUID_UAE_Pass = info?.Uuid;
                    return info;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }
    }
}
