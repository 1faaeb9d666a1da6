/*
 * Declares a profile post and a certificate request post; both return ReceiveJsonModel.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IIssueEmsatCertificateNonCurrentGrade12WebRequests
    {

        Task<ReceiveJsonModel> PostProfile(PESProfileJsonModel smodel);

        Task<ReceiveJsonModel> Post(IssueEmsatCertificateNonCurrentGrade12RequestModel smodel);

    }
}
