/*
 * Calls the reconsideration endpoints for certificate-equivalency decisions. It loads
 * objection-type lookups, checks whether an application number is available, submits a request and
 * lists a user's requests. Every route is built by appending a path directly to
 * Constants.Reconsiderequivalency, with no separator added. Each method skips the call when
 * offline and re-runs itself through AccountController.Run on HTTP 401. It throws
 * ConnectionErrorException on a timeout, and otherwise returns the deserialized data or a null or
 * false fallback, without logging.
 */
using System.Net;
using System.Threading.Tasks;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;
using JaldeZo.Model.ReconsiderDecisionCertificateEquivalency;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;

namespace JaldeZo.API.Controllers
{
    public class ReconsiderDecisionCertificateEquivalencyController
    {
        /// <summary>
        /// Read once from ApiClient.Instance when this class is first initialized, and shared by
        /// all four methods.
        /// </summary>
        private static readonly RestClient client = ApiClient.Instance.Client;

        public static async Task<ReconsiderDecisionCertificateEquivalencyLookup> GetLookups()
        {
            if (CrossConnectivity.Current.IsConnected == false) return null;
      
            var request = new RestRequest(
                Constants.Reconsiderequivalency + "Lookup/equivalencyObjectionType/" + Settings.SavedLanguage);
            var response = await client.ExecuteGetAsync<ReconsiderDecisionCertificateEquivalencyLookup>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ReconsiderDecisionCertificateEquivalencyLookup retryResult = null;
                await AccountController.Run(async () => retryResult = await GetLookups(), 1, System.TimeSpan.FromSeconds(5));
                return retryResult;
            }
            // Checked after the 401 branch. A timeout is raised as ConnectionErrorException so the
            // caller can tell a network problem from a rejected request, which returns null just
            // below.
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                return null;
            }
            return response.Data;
        }

        public static async Task<bool> CheckAvailability(int applicationNumber)
        {
            // False is returned in several cases besides a real negative answer: no connection, a
            // failed response, or a 401 retry that leaves retryResult false. Callers see all of
            // them as "not available".
            if (CrossConnectivity.Current.IsConnected == false) return false;
            // string.Format puts the number into the path; for example, 42 appends
            // checkavailability/42 to the prefix.
            var request = new RestRequest(Constants.Reconsiderequivalency + string.Format("checkavailability/{0}", applicationNumber));
            var response = await client.ExecuteGetAsync<bool>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                bool retryResult = false;
                await AccountController.Run(async () => retryResult = await CheckAvailability(applicationNumber), 1, System.TimeSpan.FromSeconds(5));
                return retryResult;
            }
            if (response.ResponseStatus == ResponseStatus.TimedOut)
            {
                throw new ConnectionErrorException();
            }
            if (response.IsSuccessful == false)
            {
                return false;
            }
            return response.Data;
        }

        public static async Task<ReceiveJsonModel> SubmitData(ReconsiderDecisionCertificateEquivalencySubmitModel model)
        {
            if (CrossConnectivity.Current.IsConnected == false) return null;
            // The submit model is serialized as the JSON body of the POST.
            var request = new RestRequest(Constants.Reconsiderequivalency + "submit")
                          .AddJsonBody(model);
            var response = await client.ExecutePostAsync<ReceiveJsonModel>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ReceiveJsonModel retryResult = null;
                await AccountController.Run(async () => retryResult = await SubmitData(model), 1, System.TimeSpan.FromSeconds(5));
                return retryResult;
            }

     
       
            // Timeout is tested before the 500 case and the general failure case, so a timed-out
            // submit surfaces as an exception rather than null.
            if (response.ResponseStatus == ResponseStatus.TimedOut)
                {
                    throw new ConnectionErrorException();
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    // Reads the ErrorMessage field from the JSON body of a 500 response. The
                    // method still returns null, like any other failure. A body that is not valid
                    // JSON would make JObject.Parse throw instead.
                    JObject.Parse(response.Content)["ErrorMessage"].ToString();
                    return null;
                }

                if (response.IsSuccessful == false)
                {
                    return null;
                }

           
            return response.Data;
        }
    
	    public static async Task<ReconsiderEquivalencyResponse> GetEquivalencyList(string username)
        {
            if (CrossConnectivity.Current.IsConnected == false) return null;

            // Language and user name go into the query as given; for example, "en" and "user1"
            // append get?lang=en&userName=user1 to the prefix.
            var request = new RestRequest(Constants.Reconsiderequivalency + $"get?lang={Settings.SavedLanguage}&userName={username}");
            var response = await client.ExecuteGetAsync<ReconsiderEquivalencyResponse>(request);
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                ReconsiderEquivalencyResponse retryResult = null;
                // The retry re-enters this method with the same user name, and its result,
                // possibly null, is returned as is.
                await AccountController.Run(async () => retryResult = await GetEquivalencyList(username), 1, System.TimeSpan.FromSeconds(5));
                return retryResult;
            }

            if (response.ResponseStatus == ResponseStatus.TimedOut)
                {
                    throw new ConnectionErrorException();
                }

                if (response.IsSuccessful == false)
                {
                    return null;
                }


            return response.Data;
        }
    }
}
