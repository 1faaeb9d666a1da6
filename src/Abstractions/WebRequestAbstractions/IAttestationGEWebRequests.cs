using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    /// <summary>
    /// The profile and the request are posted separately. GetAttestationGE looks a request up by
    /// string id.
    /// </summary>
    public interface IAttestationGEWebRequests
    {
        /* Attestation General Education Post Profile*/
        Task<ReceiveJsonModel> PostAttestationGEProfile(PESProfileJsonModel smodel);

        /* Attestation General Education */
        Task<ReceiveJsonModel> PostAttestationGE(AttestationGERequestModel smodel);


        /* Attestation General Education Detail */
        Task<AttestationGEDetailsJsonModel> GetAttestationGE(string id);
    }
}
