using System.Threading.Tasks;
using Flurl.Http;
using JaldeZo.Helpers;

namespace JaldeZo.WebRequests
{
    /// <summary>Shared GET/POST of the interface-based web requests (bearer token of the signed-in user).</summary>
    public abstract class WebRequestBase
    {
        protected static IFlurlRequest Request(string url)
        {
            var request = new FlurlRequest(url).WithHeader("Accept-Language", Settings.SavedLanguage);
            return string.IsNullOrEmpty(Settings.AccessToken) ? request : request.WithOAuthBearerToken(Settings.AccessToken);
        }

        protected static Task<T> Get<T>(string url) => Request(url).GetJsonAsync<T>();

        protected static Task<T> Post<T>(string url, object body) => Request(url).PostJsonAsync(body).ReceiveJson<T>();
    }
}
