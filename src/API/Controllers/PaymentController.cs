/*
 * Wraps the backend's payment endpoints: fetching and posting payment details for an application,
 * checking its payment status, and listing payment history. Each method builds a RestSharp request
 * on the shared client, awaits it and maps the outcome. An HTTP 401 re-invokes the same method
 * through AccountController.Run. A failed response is logged and becomes null, except in the
 * history call, where it becomes an exception. A successful response yields its deserialized Data.
 * The first three methods return null without sending anything when the device reports no network
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Model.Payment;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;

namespace JaldeZo.API.Controllers
{
    public class PaymentController
    {
        /// <summary>
        /// Read once from ApiClient.Instance when this class is first initialized, and shared by
        /// every method here, so all payment requests go through that one client.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<PaymentDetail> GetPaymentDetails(string applicationId)
        {
            // Being offline returns null, the same value as a failed call, so callers cannot tell
            // the two apart.
            if (CrossConnectivity.Current.IsConnected == false) return null;
            // The id and saved language are inserted into the query as given; for example,
            // applicationId "A1" with language "en" gives
            // /PaymentDetails/payment-details-request?applicationId=A1&lang=en.
            var request = new RestRequest($"/PaymentDetails/payment-details-request?applicationId={applicationId}&lang={Settings.SavedLanguage}");
            var response = await client.ExecuteGetAsync<PaymentDetail>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                PaymentDetail retried = null;
                // On 401, the whole method is run again inside AccountController.Run with the
                // arguments 1 and five seconds. The lambda stores its result in retried, which
                // stays null unless that inner call completes.
                await AccountController.Run(async () => retried = await GetPaymentDetails(applicationId), 1, TimeSpan.FromSeconds(5));
                return retried;
            }

            if (response.IsSuccessful == false)
            {
                ApiClient.LogError(response);
                return null;
            }

            return response.Data;
        }

        public static async Task<PaymentDetailUrlResponse> PostPaymentDetail(PaymentDetail model)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected == false) return null;
                // The model is serialized as the JSON body of the POST.
                var request = new RestRequest("/PaymentDetails")
                              .AddJsonBody(model);
                var response = await client.ExecutePostAsync<PaymentDetailUrlResponse>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    PaymentDetailUrlResponse retried = null;
                    await AccountController.Run(async () => retried = await PostPaymentDetail(model), 1, TimeSpan.FromSeconds(5));
                    return retried;
                }

                if (response.IsSuccessful == false)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task<PaymentStatus> CheckPaymentStatus(string applicationId)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected == false) return null;
                var request = new RestRequest($"/PaymentStatusCheck/Mobile?applicationId={applicationId}");
                var response = await client.ExecuteGetAsync<PaymentStatus>(request);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await AccountController.Run(async () => await CheckPaymentStatus(applicationId), 1, TimeSpan.FromSeconds(5));
                }

                if (response.IsSuccessful == false)
                {
                    ApiClient.LogError(response);
                    return null;
                }

                return response.Data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task<List<PaymentTransactionDetails>> GetPaymentHistory()
        {
            try
            {
                // No connectivity check comes first here, so an offline device reaches the failure
                // branches below instead of returning null early.
                RestRequest request = new RestRequest($"/PaymentDetails/PaymentHistory");
                var response = await client.ExecuteGetAsync<List<PaymentTransactionDetails>>(request);
                if(response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    List<PaymentTransactionDetails> retried = null;
                    await AccountController.Run(async () => retried = await GetPaymentHistory(), 1, TimeSpan.FromSeconds(5));
                    return retried;
                }
                // Unlike the other methods in this class, a failure throws with the raw response
                // body as its message instead of returning null, so callers must catch it.
                if (response.IsSuccessful == false)
                {
                    ApiClient.LogError(response);
                    throw new Exception(response.Content);
                }
                return response.Data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
