/*
 * One row of the user's active service requests: number, name, date and status as strings, plus
 * the service and backend ids. It holds a list of numbered actions whose texts are lists of
 * RequestActionText, and one string per possible action, such as payment, edit, cancel or
 * reconsider.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.JsonModels
{
    public class MyActiveServicesModel
    {
        public string Request_Number { get; set; }
        public string Request_Name { get; set; }
        public string Request_Date { get; set; }
        public string Request_Status { get; set; }
        public string ServiceId { get; set; }
        public string BackendRequestId { get; set; }
        /// <summary>
        /// Starts as an empty list, so a newly constructed row can be iterated without a null
        /// check.
        /// </summary>
        public List<RequestActionModel> Request_Action { get; set; } = new List<RequestActionModel>();
        public string PaymentAction { get; set; }
        public string ViewServiceAction { get; set; }
        public string EditServiceAction { get; set; }
        public string CancelServiceAction { get; set; }
        public string PrintServiceAction { get; set; }
        public string UploadServiceAction { get; set; }
        public string DownloadServiceAction { get; set; }
        public string AddCertificateAction { get; set; }
        public string ReconsiderAction { get; set; }
        public string RetakeAction { get; set; }
    }

    public class RequestActionModel
    {
        public int actionId { get; set; }
        public List<RequestActionText> action { get; set; } = new List<RequestActionText>();
    }

    public class RequestActionText
    {
        public string Text { get; set; }
    }
}
