/*
 * Holds one service application record for display, combining service identity, payment and
 * transaction data, backend request state and comments. Only Status is computed; everything else
 * is a plain auto-property.
 */
using JaldeZo.Enums;
using JaldeZo.Resources;
using System;
using System.Globalization;
using System.Text;

namespace JaldeZo.Model.UiModels
{
    public class MyApplicationUIModel : BaseModel
    {
        public string ServiceName { get; set; }

        public string ServiceName_Search { get; set; }

        public string ProductNumber { get; set; }

        public string ApplicationId { get; set; }

        public string ServiceId { get; set; }

        public ServiceStatusEnum StatusCode { get; set; }

        /// <summary>
        /// On every read, looks up the resource whose key is StatusCode's enum member name, in the
        /// culture named by Settings.SavedLanguage. Example: a StatusCode member named X reads
        /// resource key "X". A missing key gives null from GetString. No PropertyChanged is raised
        /// when StatusCode or the language changes.
        /// </summary>
        public string Status
        {
            get => ApplicationResource.ResourceManager.GetString(StatusCode.ToString(), new CultureInfo(Helpers.Settings.SavedLanguage));
        }


        public string OrderNumber { get; set; }

        public bool PaymentIncompleted { get; set; }

        public DateTime? TransactionDate { get; set; }

        public string ConfirmationId { get; set; }

        public string TransactionAmount { get; set; }

        public string TransactionDetails { get; set; }

        public string TransactionStatus { get; set; }

        public DateTime? TransactionRequestDate { get; set; }

        public string TransactionRequestDateAsString { get; set; }

        public string ApplicantDescription { get; set; }

        public double? CalculatedServiceFee { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime? SubmitDate { get; set; }

        public string BackendRequestId { get; set; }

        public int BackendRequestStatusId { get; set; }

        public string BackendRequestStatus { get; set; }

        public bool HasFinalResult { get; set; }

        public string Comments { get; set; }

        public string FinalComments { get; set; }

        public bool HasComment { get; set; }
    }
}
