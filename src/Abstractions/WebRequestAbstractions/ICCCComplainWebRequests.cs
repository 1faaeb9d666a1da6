/*
 * Declares a profile check, a profile update and a complaint post. The profile models are the same
 * ones used by ICCCInquiryWebRequests, and both writes return ReceiveJsonModel.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface ICCCComplainWebRequests
    {

        /* Complaints Check Profile */
        Task<CCCCheckProfileResponseModel> CheckProfile(CCCCheckProfileRequestModel model);

        /* Complaints Update Profile */
        Task<ReceiveJsonModel> UpdateProfile(CCCUpdateProfileRequestModel model);


        /* Complaints */
        Task<ReceiveJsonModel> PostComplain(CCCComplainJsonModel model);

        


    }
}
