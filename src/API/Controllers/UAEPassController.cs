/*
 * Calls the UAE Pass endpoints on the shared API client to link an account, check whether an id
 * exists, create a user and update a profile. After a user is created, UpdateToken installs the
 * returned token as the client's bearer authenticator and saves it in Settings, so later requests
 * carry it. Errors are handled differently by each call: some return null, some return a result
 * carrying a status code, and some throw. No method here retries on 401.
 */
#region

using JaldeZo.API.Model;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using JaldeZo.UAEPass;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Net;
using System.Threading.Tasks;

#endregion

namespace JaldeZo.API.Controllers
{
    public class UAEPassController
    {
        /// <summary>
        /// The same ApiClient.Instance source as ServiceCatalogController, so an authenticator set
        /// in UpdateToken applies to requests made through that client.
        /// </summary>
        static RestClient client = ApiClient.Instance.Client;

        /// <summary>
        /// Posts the link model and returns the server reply. Every failure, including 401 and 500,
        /// returns null, so callers cannot tell the cause apart from an offline device.
        /// </summary>
        public static async Task<LinkerUAEPassResponse> LinkUserWithUAEPass(LinkUserWithUAEPass model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("UAEPass/linkuserwithuaepass")
                        .AddJsonBody(model);

                var response = await client.ExecutePostAsync<LinkerUAEPassResponse>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return null;
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    // Parses the 500 body as a JSON object and reads its ErrorMessage field. The
                    // text is not used, and the method still returns null.
                    var val = JObject.Parse(response.Content)["ErrorMessage"];
                    var Message = val.ToString();
                    return null;
                }
                else if (!response.IsSuccessful)
                {
                    return null;
                }

                return response.Data;
            }

            return null;
        }
        /// <summary>
        /// Asks whether a UAE Pass id is already registered. The id is appended to the path as is.
        /// </summary>
        public static async Task<UAEPassCheckExist> CheckUAEPassID(string UUID)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("UAEPass/uaepassexist/" + UUID);

                var response = await client.ExecuteGetAsync<UAEPassCheckExist>(request);

                // 401, 500 and 404 come back as objects whose Status holds the numeric code and
                // whose ErrorMessage holds the enum name, for example Status 404 with "NotFound".
                // Any other failure throws.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return new UAEPassCheckExist() { ErrorMessage = HttpStatusCode.Unauthorized.ToString(), Status = 401 };
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    return new UAEPassCheckExist() { ErrorMessage = HttpStatusCode.InternalServerError.ToString(), Status = 500 };
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return new UAEPassCheckExist() { ErrorMessage = HttpStatusCode.NotFound.ToString(), Status = 404 };
                }
                else if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                return response.Data;
            }

            return null;
        }

        /// <summary>
        /// Creates a user from the model, then signs the client in with the token the server
        /// returns.
        /// </summary>
        public static async Task<CreateUAEPassResponceModel> CreateUAEPassUser(CreateUAEPassRequestModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var request = new RestRequest("UAEPass/createuaeuser")
                    .AddJsonBody(model);

                var response = await client.ExecutePostAsync<CreateUAEPassResponceModel>(request);

                // A 401 throws UnauthorizedAccessException, and a 500 throws an Exception carrying
                // the ErrorMessage field of the JSON body, so callers can show the server's text.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedAccessException();
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    var val = JObject.Parse(response.Content)["ErrorMessage"];
                    var Message = val.ToString();
                    throw new Exception(Message);
                }
                else if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }

                // Runs only on success, so the bearer token changes only after the user has been
                // created.
                await UpdateToken(response.Data.UserToken);

                return response.Data;
            }

            return null;
        }

        /// <summary>
        /// Completes synchronously and returns a finished task. When offline, it returns false and
        /// leaves both the authenticator and the saved token unchanged.
        /// </summary>
        public static Task<bool> UpdateToken(string token)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Replacing the authenticator makes every later request on this shared client
                    // send "Bearer <token>". Saving to Settings keeps the token available beyond
                    // this client object.
                    client.Authenticator = new OAuth2AuthorizationRequestHeaderAuthenticator(token, "Bearer");
                    Settings.AccessToken = token;
                    return Task.FromResult(true);
                }
                catch (Exception ex)
                {
                    CommonUtils.ReportException(ex);
                    return Task.FromResult(false);
                }
            }

            return Task.FromResult(false);
        }
        /// <summary>
        /// Posts the profile model. On success it refreshes the user profile through
        /// UsersController before returning the server's copy; any failure returns null.
        /// </summary>
        public static async Task<ProfileUAEPassModel> CreateOrUpdateProfileUAEPass(ProfileUAEPassModel model)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                System.Console.WriteLine(" Update SharePoint ");
                var request = new RestRequest("UAEPass/update-profile-uaepass")
                    .AddJsonBody(model);

                var response = await client.ExecutePostAsync<ProfileUAEPassModel>(request);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return null;
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    return null;

                }
                else if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return null;
                }
                // Awaited before returning, so the profile refresh has finished when the caller
                // gets the result.
                await UsersController.GetAsyncUserProfile();
                return response.Data;
            }

            return null;
        }
    }
}
