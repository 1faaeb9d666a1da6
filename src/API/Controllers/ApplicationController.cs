/*
 * Fetches the list of applications from the /Application endpoint and turns each entry into a
 * MyApplicationUIModel with text in the saved language. GetMyApplications sends the request only
 * while the device reports a connection, filters the raw list and hands it to
 * MappingDataFromMyApplication. Apart from a 401, which is handed to AccountController.Run, these
 * all end in null: no connection, an error status, an empty list and any exception. Callers cannot
 * tell these cases apart.
 */
using JaldeZo.API.Model;
using JaldeZo.Helpers;
using JaldeZo.Model.UiModels;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.Enums;
using JaldeZo.Resources;
using Plugin.Connectivity;

namespace JaldeZo.API.Controllers
{
    public class ApplicationController
    {
        /// <summary>
        /// Shared RestClient taken from ApiClient.Instance when the class is first used; every
        /// request in this class goes through it.
        /// </summary>
        static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<List<MyApplicationUIModel>> GetMyApplications()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var request = new RestRequest("/Application");
                    var response = await client.ExecuteGetAsync<List<MyApplicationModel>>(request);

                    // On a 401 the whole method is passed as a lambda to AccountController.Run
                    // with one retry and a five-second wait, and whatever that returns is returned
                    // as is.
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                        return await AccountController.Run(() => GetMyApplications(), retryCount: 1,
                            timeToWait: TimeSpan.FromSeconds(5));

                    if (!response.IsSuccessful)
                    {
                        ApiClient.LogError(response);
                        return null;
                    }

                    if (response.Data == null || !response.Data.Any())
                        return null;

                    // Only the exact code "ar" selects the Arabic fields; any other saved
                    // language, null included, maps to the English ones.
                    var isArabicLang = Settings.SavedLanguage == "ar";

                    // && binds tighter than ||, so an item is dropped only when its ProductNumber
                    // is one of the two values and its Statuscode is 1. The same product with any
                    // other status stays in the list and reaches the mapping.
                    response.Data.RemoveAll(x => x.ProductNumber == "109.10.020.000" && x.Statuscode == 1 ||
                        x.ProductNumber == "109.10.020.001" && x.Statuscode == 1);

                    return MappingDataFromMyApplication(response, isArabicLang);
                }

                return null;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return null;
            }

        }

        private static List<MyApplicationUIModel> MappingDataFromMyApplication(
            IRestResponse<List<MyApplicationModel>> response, bool isArabicLang)
        {
            try
            {
                if (response.Data != null)
                {
                    // BackendRequestId falls back in this order: the backend id if it is
                    // non-empty, else OrderNumber when Statuscode is 1, else the ToBeGenerated
                    // resource text. HasComment needs non-empty FinalComments and one of three
                    // listed status codes. ServiceName_Search carries the name in the other
                    // language.
                    return response.Data.Select(x =>
                        new MyApplicationUIModel
                        {
                            ServiceName =  isArabicLang ? x.ServiceNameAR : x.ServiceNameEN,
                            ServiceName_Search =  isArabicLang ? x.ServiceNameEN : x.ServiceNameAR,
                            ApplicantDescription = x.ApplicantDescription,
                            BackendRequestId = !string.IsNullOrEmpty(x.BackendRequestId) ? x.BackendRequestId : x.Statuscode == 1 ? x.OrderNumber : ApplicationResource.ToBeGenerated,
                            BackendRequestStatusId = x.BackendRequestStatusId,
                            CalculatedServiceFee = x.CalculatedServiceFee,
                            Comments = x.Comments,
                            FinalComments = x.FinalComments,
                            HasComment = !string.IsNullOrEmpty(x.FinalComments) &&  (x.Statuscode == 116020000 || x.Statuscode == 116020003 || x.Statuscode == 116020008),
                            ConfirmationId = x.ConfirmationId,
                            CreationDate = x.CreationDate,
                            OrderNumber = x.OrderNumber,
                            PaymentIncompleted = x.PaymentIncompleted,
                            ApplicationId =x.Salesorderid,
                            ServiceId = x.ServiceId,
                            StatusCode =  (ServiceStatusEnum) x.Statuscode,
                            SubmitDate = x.SubmitDate,
                            TransactionAmount = x.TransactionAmount,
                            TransactionDate = x.TransactionDate,
                            TransactionDetails = x.TransactionDetails,
                            TransactionRequestDate = x.TransactionRequestDate,
                            TransactionRequestDateAsString = x.TransactionRequestDateAsString,
                            TransactionStatus = x.TransactionStatus,
                            ProductNumber = x.ProductNumber,
                            HasFinalResult = x.HasFinalResult || x.ApplicationPaid,
                            BackendRequestStatus = isArabicLang ? x.BackendRequestStatusAR : x.BackendRequestStatusEN
                        }).ToList();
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
