/*
 * Sends school-level certificate equivalency requests to the certificate-equivalency server. One
 * call posts an application and the other fetches one application's details by id. Both go through
 * the Get and Post of WebRequestBase, so each carries Accept-Language and, when a token is found,
 * the Authorization header. The path is joined to the base URL with no separator added.
 */
using System.Threading.Tasks;
using JaldeZo.Abstractions.WebRequestAbstractions;
using JaldeZo.Helpers;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.WebRequests
{
    /// <summary>The school-level (general education) certificate equivalency (cert-equiv).</summary>
    public class EquivalenceGeneralEducationWebRequest : WebRequestBase, IEquivalenceGeneralEducationWebRequest
    {
        public static EquivalenceGeneralEducationWebRequest Instance { get; } = new EquivalenceGeneralEducationWebRequest();

        public Task<ReceiveJsonModel> PostCertificateEquivalence(CertificateEquivalenceJsonModel model) => Post<ReceiveJsonModel>(Constants.CertificateEquivalencyServerUrl + "GeneralEducation", model);

        public Task<CertificateEquvialnceDetailJsonModel> GetServiceViewData(string id) => Get<CertificateEquvialnceDetailJsonModel>(Constants.CertificateEquivalencyServerUrl + "GeneralEducation/" + id);
    }
}
