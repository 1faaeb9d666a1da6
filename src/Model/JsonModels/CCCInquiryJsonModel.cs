/*
 * Bindable inquiry form holding references to an application and an order, contact details, the
 * inquiry type, the service, the channel and free-text details. Each property stores into its own
 * private field through the inherited SetProperty helper.
 */
using JaldeZo.Helpers;

namespace JaldeZo.Model.JsonModels
{
    public class CCCInquiryJsonModel: NotifyPropertyChange
    {
        private string _crmApplicationId;

        public string CRMApplicationId
        {
            get { return _crmApplicationId; }
            set { SetProperty(ref _crmApplicationId, value); }
        }
        private string _orderNumber;

        public string OrderNumber
        {
            get { return _orderNumber; }
            set { SetProperty(ref _orderNumber, value); }
        }
        private string _mobileNumber;

        public string mobileNumber
        {
            get { return _mobileNumber; }
            set { SetProperty(ref _mobileNumber, value); }
        }
        private string _email;

        public string Email
        {
            get { return _email; }
            set { SetProperty(ref _email, value); }
        }
        /// <summary>
        /// The ids here are strings, not numbers, so they pass as given, and both "" and null
        /// remain possible.
        /// </summary>
        private string _inquiryTypeId;

        public string inquiryTypeId
        {
            get { return _inquiryTypeId; }
            set { SetProperty(ref _inquiryTypeId, value); }
        }
        /// <summary>
        /// CCCComplainJsonModel and CCCSugestionJsonModel spell servicetId the same way, so this
        /// name matches across the three models.
        /// </summary>
        private string _servicetId;

        public string servicetId
        {
            get { return _servicetId; }
            set { SetProperty(ref _servicetId, value); }
        }
        private string _channelId;

        public string channelId
        {
            get { return _channelId; }
            set { SetProperty(ref _channelId, value); }
        }
        private string _details;

        public string details
        {
            get { return _details; }
            set { SetProperty(ref _details, value); }
        }
    }
}
