/*
 * Checks a certificate's authenticity by posting a business ID and verification code to
 * Constants.VerifyingCertificateAuthenticity through the shared ApiClient client.
 */
using JaldeZo.Helpers;
using JaldeZo.Model.VerifyCertificateAuthenticity;
using Plugin.Connectivity;
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace JaldeZo.API.Controllers
{
    public class VerifyCertificateAuthenticityController
    {
        private static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<VerifyCertificateAuthenticityResponseModel> Verify(string businessId, string verificationCode)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The anonymous object serializes with the property names businessId and
                // verificationCode.
                var body = new { businessId, verificationCode };
                var request = new RestRequest(Constants.VerifyingCertificateAuthenticity).AddJsonBody(body);



                var response = await client.ExecutePostAsync<VerifyCertificateAuthenticityResponseModel>(request);




                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                   // On 401 the whole Verify call is handed to AccountController.Run, and a null
                   // from it becomes an empty model.
                   return
                            await AccountController.Run(() => Verify(businessId, verificationCode))
                            ?? new VerifyCertificateAuthenticityResponseModel();
                }

                // Callers can tell offline (null) from a failed request (an empty model after
                // ApiClient.LogError). Exceptions are not caught here.
                if (!response.IsSuccessful)
                {
                    ApiClient.LogError(response);
                    return new VerifyCertificateAuthenticityResponseModel();
                }
                return response.Data;
            }

            return null;
        }
    }
}
