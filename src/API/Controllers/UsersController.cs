/*
 * Reads and updates the signed-in user's profile through the shared ApiClient client and keeps
 * Settings.UserProfile in step with the server copy. GetUserProfile is where the profile gets
 * stored. UpdateUserProfile calls it after a successful PUT instead of keeping the data it sent. A
 * 401 is handled differently in each method: the read hands a retry to AccountController.Run,
 * while the update alerts the user and returns to the login page. Every method checks connectivity
 * first and reports caught exceptions through CommonUtils.ReportException.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.API.Model;
using JaldeZo.Enums;
using JaldeZo.Helpers;
using JaldeZo.Resources;
using Plugin.Connectivity;
using Prism;
using RestSharp;
using Prism.Common;
using Prism.Ioc;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;

namespace JaldeZo.API.Controllers
{
    public class UsersController
    {
        private static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<UserProfile> GetUserProfile()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var request = new RestRequest("/Users/profile");
                    var response = await client.ExecuteGetAsync<UserProfile>(request);
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // On 401 the same GET is wrapped in a delegate for AccountController.Run.
                        // The retry yields the profile only on a 200, otherwise null.
                        var nu = await AccountController.Run(async () =>
                        {
                            var retry = await client.ExecuteGetAsync<UserProfile>(new RestRequest("/Users/profile"));
                            return retry.IsSuccessful && retry.StatusCode == HttpStatusCode.OK ? retry.Data : null;
                        });
                        // Only a non-null retry result replaces the cached profile, so a failed
                        // retry leaves Settings.UserProfile as it was.
                        if (nu != null)
                        {
                            Settings.UserProfile = nu;
                        }
                        return nu;
                    }

                    if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                    {
                        Settings.UserProfile = response.Data;
                        Console.WriteLine("Get Profile");
                        return response.Data;
                    }

                    return null;
                }

                return null;
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);

                return null;
            }
        }

        public static async Task<UserProfile> UpdateUserProfile(UserProfile model)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    
                    Console.WriteLine("Data Update");
                    var request = new RestRequest("/Users/profile", Method.PUT).AddJsonBody(model);
                    request.AddHeader("Content-Type", "application/json");
                    request.AddParameter("application/json", model.Serialize(), ParameterType.RequestBody);
                    
                    var response = await client.ExecuteAsync(request);
                    
                    
                    // Status codes are tested before IsSuccessful, so 401, 500 and 400 each get
                    // their own alert and a null result.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Unauthorized, ApplicationResource.OK, null);
                        // For 401, modal pages are popped and
                        // App.GoToLoginpageAndDeleteLocalStorage is called before returning null.
                        App.PopToRootModal();
                        ((App)PrismApplicationBase.Current).GoToLoginpageAndDeleteLocalStorage();
                       
                        return null;
                    }
                    if (response.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.servererror, ApplicationResource.OK, null);
                        return null;
                    }

                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // A 400 body is read as FailureResponse, and its ErrorMessage is shown to
                        // the user unchanged.
                        var data = response.Content.Deserialize<FailureResponse>();
                        await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.ErrorTitle, data.ErrorMessage, ApplicationResource.OK, null);

                        return null;
                    }

                    if (response.IsSuccessful)
                    {
                        //requesting all info from server because, mobile number and EmirateIdNumber changes
                        return await GetUserProfile();
                    }

                    // Any other failing status is only logged and yields null.
                    Console.WriteLine("Error update profile: status Code:" + response.StatusCode +" ==> "+response.ErrorMessage);
                    return null;
                }

                return null;
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);

                return null;
            }

           
        }

        /// <summary>
        /// Sends a GET to /Users/profile-updated and only logs the outcome. The returned profile is
        /// neither stored nor returned, and when offline the method does nothing.
        /// </summary>
        public static async Task GetAsyncUserProfile()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var request = new RestRequest("/Users/profile-updated");
                    var response = await client.ExecuteGetAsync<UserProfile>(request);

                    if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                    {
                        Console.WriteLine("Request Async Data");
                        return;
                    }
                    
                    Console.WriteLine("Not Async Data : " + response.Data?.ToString());

                    return;
                }
            }
            catch (Exception e)
            {
                CommonUtils.ReportException(e);
            }

           
        }
    }
}
