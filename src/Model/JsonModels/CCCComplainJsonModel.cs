/*
 * Complaint payload holding the CRMApplicationId and OrderNumber references, contact details, the
 * regarding, service and channel ids, and free-text details. Every member is a string with no
 * default.
 */
namespace JaldeZo.Model.JsonModels
{
    public class CCCComplainJsonModel
    {
        public string CRMApplicationId { get; set; }
        public string OrderNumber { get; set; }
        public string email { get; set; }
        public string mobileNumber { get; set; }
        public string CaseRegardingId { get; set; }
        public string servicetId { get; set; }
        public string channelId { get; set; }
        public string details { get; set; }
    }
}
