/*
 * Client-side calls for general app content and account actions: about-us text, contact details,
 * FAQ groups and items, news, password reset and change, registration, recovery email and two
 * contact forms. Each method wraps its work in try/catch, reports any exception through
 * CommonUtils.ReportException and returns null. It sends nothing and returns null when
 * CrossConnectivity reports no connection. Most methods hand a 401 to AccountController.Run to
 * re-run themselves. Registration and recovery email have no 401 handling. Password change also
 * reacts to 403 by sending the user back to login.
 */
using JaldeZo.API.Model.API_models;
using JaldeZo.Helpers;
using JaldeZo.Model;
using JaldeZo.Model.Dtos;
using JaldeZo.Model.JsonModels;
using Newtonsoft.Json;
using Plugin.Connectivity;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using JaldeZo.Model.ResponseModel;
using JaldeZo.Enums;
using JaldeZo.Resources;
using Prism.Mvvm;
using Prism.Navigation;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using Prism.AppModel;
using Prism.Services;
using Xamarin.Forms;
using JaldeZo.Helpers.ModelConverters;

namespace JaldeZo.API.Controllers
{
    public class GeneralController
    {
        /// <summary>
        /// Shared RestClient from ApiClient.Instance, the same source the other controllers use.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;
        /// <summary>
        /// Per-async-flow flag used only by GetContactUsInfo to limit its own 401 retry to one.
        /// </summary>
        private static readonly AsyncLocal<bool> retryingContactUsInfo = new AsyncLocal<bool>();

        public static async Task<string> GetAboutUs()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The saved language is placed in the path, so the about-us text comes back in
                    // that language.
                    RestRequest request = new RestRequest($"MobileGeneral/GetAboutUs/{Settings.SavedLanguage}");
                    IRestResponse<AboutUsApiResult> response = await client.ExecuteGetAsync<AboutUsApiResult>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        // The retry goes through AccountController.Run with 1 and five seconds.
                        // Its result, possibly null, replaces this response.
                        return await AccountController.Run(() => GetAboutUs(), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }

                    // Only the nested content string is returned. A success with a missing AboutUs
                    // object throws, which the catch below turns into null.
                    return response.Data.AboutUs.content;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<List<ContactUsModel>> GetContactUsInfo()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    RestRequest request = new RestRequest($"MobileGeneral/GetContactUsInfo");
                    IRestResponse<APIResultRoot<ContactUsDto>> response = await client.ExecuteGetAsync<APIResultRoot<ContactUsDto>>(request);

                    // The first 401 sets the flag and re-runs this method. The nested call
                    // inherits the AsyncLocal value, so a second 401 skips this branch and ends as
                    // null at the IsSuccessful check. AsyncLocal changes made inside an async
                    // method do not flow back to its caller, so the flag stays within this call
                    // chain.
                    if (response.StatusCode == HttpStatusCode.Unauthorized && !retryingContactUsInfo.Value)
                    {
                        retryingContactUsInfo.Value = true;
                        return await AccountController.Run(() => GetContactUsInfo(), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }
                    // The DTO list inside the APIResultRoot wrapper is converted to view models. A
                    // null Data or list is handled by the converter or throws into the catch.
                    return ContactUsConverter.ToModel(response.Data.list);
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<FAQGroupAPIResult> GetFAQGroupsAsync()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    RestRequest request = new RestRequest($"MobileGeneral/GetFaqGroups");
                    IRestResponse<FAQGroupAPIResult> response = await client.ExecuteGetAsync<FAQGroupAPIResult>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        return await AccountController.Run(() => GetFAQGroupsAsync(), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }
                    return response.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<FAQApiResult> GETFAQAsync(int groupid, int count = 10)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The query string is built by concatenation. For example, groupid 3 with the
                    // default count gives "MobileGeneral/GetFaq?groupId=3&count=10".
                    RestRequest request = new RestRequest($"MobileGeneral/GetFaq?groupId=" + groupid + "&count=" + count);
                    IRestResponse<FAQApiResult> response = await client.ExecuteGetAsync<FAQApiResult>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        return await AccountController.Run(() => GETFAQAsync(groupid, count), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }
                    return response.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<NewApiResult> GetTopNews(int count = 10)
        {

            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var request = new RestRequest();
                    // Only "ar" selects Arabic news; any other saved language, or none, falls back
                    // to "en". For example, count 5 with language "fr" requests
                    // "MobileGeneral/GetNews?lang=en&count=5".
                    if (Settings.SavedLanguage == "ar")
                        request = new RestRequest($"MobileGeneral/GetNews?lang=ar&count=" + count);
                    else
                        request = new RestRequest($"MobileGeneral/GetNews?lang=en&count=" + count);

                    IRestResponse<NewApiResult> response = await client.ExecuteGetAsync<NewApiResult>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        return await AccountController.Run(() => GetTopNews(count), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }
                    return response.Data;
                }

                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }

        }

        public static async Task<RegistrationAPIResponce> PasswordReset(ResetPassword model)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The body is given twice: first through AddJsonBody, then as a raw
                    // application/json parameter from model.Serialize(), with an explicit
                    // Content-Type header.
                    var request = new RestRequest($"MobileGeneral/password/reset", Method.POST).AddJsonBody(model);
                    request.AddHeader("Content-Type", "application/json");
                    request.AddParameter("application/json", model.Serialize(), ParameterType.RequestBody);
                    IRestResponse<RegistrationAPIResponce> response = await client.ExecuteAsync<RegistrationAPIResponce>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        // The retry re-sends the same model object through AccountController.Run.
                        return await AccountController.Run(() => PasswordReset(model), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }

                    return response.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<ApiResult> UpdatePassword(string email, string currentPassword, string newPassword)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Anonymous payload for the server. NewPasswordKey carries the current
                    // password, and the new password is sent both as NewPasswordValue and as
                    // ConfirmNewPassword.
                    var data = new
                    {
                        NewPasswordKey = currentPassword,
                        NewPasswordValue = newPassword,
                        Email = email,
                        ConfirmNewPassword = newPassword
                    };
                    var request = new RestRequest($"MobileGeneral/password", Method.POST).AddJsonBody(data);
                    request.AddHeader("Content-Type", "application/json");
                    // As in PasswordReset, the JSON is supplied both by AddJsonBody and as a raw
                    // body parameter from Serialize().
                    request.AddParameter("application/json", data.Serialize(), ParameterType.RequestBody);
                    IRestResponse<ApiResult> response = await client.ExecuteAsync<ApiResult>(request);
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return await AccountController.Run(() => UpdatePassword(email, currentPassword, newPassword), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        // A 403 is logged, then handled by awaiting an error alert first so the
                        // user sees it. Only after that are modal pages popped, and the app goes
                        // to the login page and clears local storage. The method still returns
                        // null.
                        if (response.StatusCode == HttpStatusCode.Forbidden)
                        {
                            await CustomAlert.DisplayAlert(AlertTypeEnum.Error, ApplicationResource.AlertInfo, ApplicationResource.Unauthorized,  ApplicationResource.OK);
                            App.PopToRootModal();
                            ((App)App.Current).GoToLoginpageAndDeleteLocalStorage();
                        }
                        return null;
                    }

                    return response.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Console output marks which call failed before the exception is reported.
                Console.WriteLine($"Update password");
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<RegistrationAPIResponce> UserRegistration(registrationModel model)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    Console.WriteLine($"Registration Model ");
                    var request = new RestRequest($"MobileGeneral/register").AddJsonBody(model);
                    IRestResponse<RegistrationAPIResponce> response = await client.ExecutePostAsync<RegistrationAPIResponce>(request);
                    // Registration does not retry 401. For 401, 400 and any other failure it still
                    // returns whatever body was deserialized, so callers read the server's message
                    // from the returned object. The StatusCode assignments only change the local
                    // response object. Null comes back only when offline or when an exception was
                    // caught.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        response.StatusCode = HttpStatusCode.Unauthorized;
                        return response.Data;
                    }

                    if(response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        response.StatusCode = HttpStatusCode.BadRequest;
                        return response.Data;
                    }

                    if (!response.IsSuccessful)
                    {
                        response.StatusCode = HttpStatusCode.InternalServerError;
                        return response.Data;
                    }

                    return response.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<EmailResponse> RecoveryEmail(string email, bool status)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // IsAdd carries the status flag, so one endpoint serves both adding and
                    // removing a recovery email.
                    var data = new
                    {
                        Email = email,
                        IsAdd = status
                    };
                    var request = new RestRequest($"MobileGeneral/recovery/email", Method.POST).AddJsonBody(data);
                    request.AddHeader("Content-Type", "application/json");
                    request.AddParameter("application/json", data.Serialize(), ParameterType.RequestBody);
                    IRestResponse<EmailResponse> response = await client.ExecuteAsync<EmailResponse>(request);

                    // Failures are logged but the deserialized body is returned on both paths.
                    // There is no 401 retry, so a 401 also reaches the caller as its body.
                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return response.Data;
                    }

                    return response.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        public static async Task<CantactUsResponseModel> ContactToMinistryAsync(ContactUsEmailModel contactUsModel)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The doubled semicolon is an empty statement and has no effect.
                    var request = new RestRequest($"MobileGeneral/ContactToMinistry").AddJsonBody(contactUsModel); ;
                    IRestResponse<CantactUsResponseModel> response = await client.ExecutePostAsync<CantactUsResponseModel>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        return await AccountController.Run(() => ContactToMinistryAsync(contactUsModel), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        // The throw is caught by this method's own catch. The failure body is
                        // therefore reported through CommonUtils.ReportException and the caller
                        // receives null, not an exception.
                        throw new Exception(response.Content);
                    }

                    return response.Data;
                }
                return null;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }

        /// <summary>
        /// Same flow as ContactToMinistryAsync but posts to the ContactToMinister endpoint. A
        /// failure body is thrown into the local catch, reported, and turned into null.
        /// </summary>
        public static async Task<CantactUsResponseModel> ContantToMinsterAsync(ContactUsEmailModel contactUsModel)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var request = new RestRequest($"MobileGeneral/ContactToMinister").AddJsonBody(contactUsModel); ;
                    IRestResponse<CantactUsResponseModel> response = await client.ExecutePostAsync<CantactUsResponseModel>(request);

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {

                        return await AccountController.Run(() => ContantToMinsterAsync(contactUsModel), 1, TimeSpan.FromSeconds(5));
                    }

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        throw new Exception(response.Content);

                    }

                    return response.Data;
                }
                return null;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }
        }
    }
}
