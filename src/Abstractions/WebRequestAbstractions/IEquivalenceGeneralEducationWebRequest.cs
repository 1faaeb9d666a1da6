/*
 * Declares a certificate equivalence submission and a read of one request's details by a string
 * ID.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IEquivalenceGeneralEducationWebRequest
    {

        /* Certificate Equivalence */
        Task<ReceiveJsonModel> PostCertificateEquivalence(CertificateEquivalenceJsonModel model);


        /* Certificate Equvialnce With Detail */
        Task<CertificateEquvialnceDetailJsonModel> GetServiceViewData(string id);



    }
}
