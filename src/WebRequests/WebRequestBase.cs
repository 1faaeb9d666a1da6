using System.Linq;
using System.Threading.Tasks;
using Flurl.Http;
using JaldeZo.API;
using JaldeZo.Helpers;
using RestSharp;

namespace JaldeZo.WebRequests
{
    /// <summary>Shared GET/POST of the interface-based web requests (bearer token of the signed-in user).</summary>
    public abstract class WebRequestBase
    {
        protected static IFlurlRequest Request(string url)
        {
            var request = new FlurlRequest(url).WithHeader("Accept-Language", Settings.SavedLanguage);
            var bearer = Bearer();
            return bearer == null ? request : request.WithHeader("Authorization", bearer);
        }

        // The signed-in user's token: the one the API client sends (set at log-in), else the stored one.
        static string Bearer()
        {
            var client = ApiClient.Instance.Client;
            var probe = new RestRequest();
            client.Authenticator?.Authenticate(client, probe);
            var header = probe.Parameters.FirstOrDefault(p => p.Name == "Authorization")?.Value as string;
            return header ?? (string.IsNullOrEmpty(Settings.AccessToken) ? null : "Bearer " + Settings.AccessToken);
        }

        protected static Task<T> Get<T>(string url) => Request(url).GetJsonAsync<T>();

        protected static Task<T> Post<T>(string url, object body) => Request(url).PostJsonAsync(body).ReceiveJson<T>();
    }
}
