using System;
using JaldeZo.Helpers;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace JaldeZo.API
{
    /// <summary>
    /// The REST client of the ministry's API (Constants.NewAPIsUrl); the controllers set its Authenticator to the
    /// user's bearer token once they have one.
    /// </summary>
    public class ApiClient
    {
        static readonly Lazy<ApiClient> instance = new Lazy<ApiClient>(() => new ApiClient());

        public static ApiClient Instance => instance.Value;

        public RestClient Client { get; }

        ApiClient()
        {
            Client = new RestClient(Constants.NewAPIsUrl);
            Client.Timeout = Constants.timeout * 1000;
            Client.UseNewtonsoftJson();
        }

        public static void LogError(IRestResponse response)
        {
            CommonUtils.ReportException(new Exception(string.Format("{0} {1}: {2} {3}",
                response.Request?.Method, response.ResponseUri ?? (object)response.Request?.Resource,
                (int)response.StatusCode, response.ErrorMessage ?? response.Content), response.ErrorException));
        }
    }
}
