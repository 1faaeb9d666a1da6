/*
 * Declares inquiry and suggestion posts, plus the same profile check and update calls, with the
 * same models, as ICCCComplainWebRequests. Every write returns a ReceiveJsonModel.
 */
using JaldeZo.Model.JsonModels;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface ICCCInquiryWebRequests
    {

        /* Inquiry Check Profile */
        Task<CCCCheckProfileResponseModel> CheckProfile(CCCCheckProfileRequestModel model);

        /* Inquiry Update Profile */
        Task<ReceiveJsonModel> UpdateProfile(CCCUpdateProfileRequestModel model);


        /* Inquiry */
        Task<ReceiveJsonModel> PostInquiry(CCCInquiryJsonModel model);


        /* Suggestion */
        Task<ReceiveJsonModel> SuggestionPostInquiry(CCCSugestionJsonModel model);

    }
}
