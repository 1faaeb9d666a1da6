/*
 * One application as listed for a user: the service name in Arabic and English, the backend
 * request with its status id and status texts, the fee, comments, confirmation and order numbers,
 * payment flags and the details of the payment transaction.
 */
using System;

namespace JaldeZo.API.Model
{
    public class MyApplicationModel
    {
        public string ServiceNameAR { get; set; }
        public string ServiceNameEN { get; set; }
        public string ApplicantDescription { get; set; }
        public string BackendRequestId { get; set; }
        public int BackendRequestStatusId { get; set; }
        public string BackendRequestStatusAR { get; set; }
        public string BackendRequestStatusEN { get; set; }
        /// <summary>
        /// Nullable, so a fee that is not given stays null instead of becoming zero.
        /// </summary>
        public double? CalculatedServiceFee { get; set; }
        public string Comments { get; set; }
        public string FinalComments { get; set; }
        public string ConfirmationId { get; set; }
        /// <summary>
        /// Not nullable, unlike the submit and transaction dates below, so a missing creation date
        /// becomes DateTime.MinValue.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public string OrderNumber { get; set; }
        public bool PaymentIncompleted { get; set; }
        public string Salesorderid { get; set; }
        public string ServiceId { get; set; }
        public int Statuscode { get; set; }
        public DateTime? SubmitDate { get; set; }
        public string TransactionAmount { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string TransactionDetails { get; set; }
        public DateTime? TransactionRequestDate { get; set; }
        /// <summary>
        /// The request date is also kept as a string next to its DateTime form.
        /// </summary>
        public string TransactionRequestDateAsString { get; set; }
        public string TransactionStatus { get; set; }
        public string ProductNumber { get; set; }
        public bool HasFinalResult { get; set; }
        public bool ApplicationPaid { get; set; }
    }
}
