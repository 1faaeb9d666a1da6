/*
 * Signs the user in and keeps the bearer token on the shared REST client current. Login posts
 * credentials, installs the returned token as the client's Authorization header and stores it in
 * Settings. RefreshToken fetches a fresh token by email. Run picks a renewal path from what
 * Settings holds, renews the token, then runs the caller's request. All three use one static
 * RestClient, so a token installed here applies to every later call through that client.
 */
using JaldeZo.Helpers;
using JaldeZo.UAEPass;
using Plugin.Connectivity;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers.NewtonsoftJson;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaldeZo.API.Controllers
{
    public class AccountController
    {
        /// <summary>
        /// Read once from ApiClient.Instance when the class is first used; Login replaces its
        /// Authenticator for every caller sharing it.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        /// <summary>
        /// Sent as the "key" parameter of each /Token request.
        /// </summary>
        private const string TokenValue = "YOUR_TOKEN_KEY";

        /// <summary>
        /// Returns the token string, or null when offline or when the response is not a successful
        /// 200.
        /// </summary>
        public static async Task<string> Login(string email, string password, bool isAsyncData = false)
        {

            if (CrossConnectivity.Current.IsConnected)
            {
                IRestRequest request = new RestRequest("/Account/login").AddJsonBody(new
                {
                    rndcId = ValidationUtils.isEmail(email) ? string.Empty : email,
                    email = ValidationUtils.isEmail(email) ? email : string.Empty,
                    password = password
                });

                IRestResponse<string> response = await client.ExecutePostAsync<string>(request);
                if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                {
                    // Installed before the profile fetch below, so that call already carries the
                    // new bearer header.
                    client.Authenticator = new OAuth2AuthorizationRequestHeaderAuthenticator(response.Data, "Bearer");
                    Settings.AccessToken = response.Data;
                    if (isAsyncData)
                    {
                        await UsersController.GetAsyncUserProfile();
                    }
                    return response.Data;
                }
            }
            return null;
        }

        /// <summary>
        /// On a 200 the new token goes to UAEPassController.UpdateToken; offline or any other
        /// response gives false.
        /// </summary>
        public static async Task<bool> RefreshToken(string email)
        {

            if (CrossConnectivity.Current.IsConnected)
            {
                IRestRequest request = new RestRequest("/Token")
                    .AddParameter("email", email)
                    .AddParameter("key", TokenValue);
                IRestResponse<string> response = await client.ExecuteGetAsync<string>(request);
                if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                {
                    await UAEPassController.UpdateToken(response.Data);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Email login wins over UAE Pass; with neither set, function is not called. A failed
        /// renewal or any exception gives default(T) (null, false or 0), which callers cannot tell
        /// from a real default result.
        /// </summary>
        public static async Task<T> Run<T>(Func<Task<T>> function, int retryCount = 1, TimeSpan? timeToWait = null)
        {
            try
            {
                if ((Settings.email != null && Settings.email != ""))
                {
                    if (!await RefreshToken(Settings.email)) { return default(T); }
                    else return await function();
                }
                else if (Settings.ISLogedInByUAEPass && !String.IsNullOrEmpty(Settings.UUID_UAE_Pass))
                {
                    UAEPassCheckExist response = await UAEPassController.CheckUAEPassID(Settings.UUID_UAE_Pass);
                    if (response != null && !String.IsNullOrEmpty(response.AccessToken))
                    {
                        await UAEPassController.UpdateToken(response.AccessToken);
                        return await function();
                    }
                    else
                    {
                        return default(T);
                    }
                }
                else
                {
                    return default(T);
                }
            }
            catch
            {
                return default(T);
            }
        }
    }
}
