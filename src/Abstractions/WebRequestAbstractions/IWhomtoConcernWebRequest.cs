/*
 * Declares one asynchronous submit of a WhomtoConcernJsonModel, answered with a ReceiveJsonModel.
 */
using System.Threading.Tasks;
using JaldeZo.Model.JsonModels;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IWhomtoConcernWebRequest
    {
        Task<ReceiveJsonModel> PoatWhomeTosubmit(WhomtoConcernJsonModel model);
    }
}
