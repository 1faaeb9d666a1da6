/*
 * Declares the UAE PASS steps: exchange an authorization code for an access token, read user info
 * with that token, then end the session.
 */
using System.Threading.Tasks;
using JaldeZo.UAEPass;

namespace JaldeZo.DependencyServices
{
    public interface IUAEPassUtils
    {
        Task<UAEPassAccessTokenModel> GetUAEPassAccessToken(string code, string redirect_uri);

        Task<UAEPassUserInfo> GetUAEPassUserInfo(string accessToken);

        Task EndUAEPassSession(string idToken, string accessToken, string clientID, bool IsShowingAlert);
    }
}
