/*
 * Declares one submission call that takes its own JSON model and returns a ReceiveJsonModel.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IAttestationsContinousStudentHEWebRequest
    {
        Task<ReceiveJsonModel> PostAttestationsContinousStudentHE(AttestationsContinousStudentHEJsonModel model);
    }
}
