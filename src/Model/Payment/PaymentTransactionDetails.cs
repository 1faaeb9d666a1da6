/*
 * Record of a payment transaction holding an optional TransactionStatus, the creation time,
 * confirmation and application references, amounts, and merchant and request details. Many members
 * are typed as object, so they hold any value with no type check. Dates other than CreatedOn are
 * kept as strings.
 */
using System;

using JaldeZo.Enums;

namespace JaldeZo.Model.Payment
{
    public class PaymentTransactionDetails
    {
        /// <summary>
        /// Nullable, so a record with no status reads null rather than the enum's default value.
        /// </summary>
        public TransactionStatus? TransactionStatus { get; set; }
        public DateTime CreatedOn { get; set; }
        public string ConfirmationId { get; set; }
        /// <summary>
        /// Amount, TransactionFees and TransactionAmount are stored separately, and nothing here
        /// derives one from the others.
        /// </summary>
        public double Amount { get; set; }
        public double TransactionFees { get; set; }
        public double TransactionAmount { get; set; }
        public string TransactionResponseDate { get; set; }
        public object StatusMessage { get; set; }
        public object CheckoutId { get; set; }
        public object CheckoutUrl { get; set; }
        /// <summary>
        /// Currency1 is an object, while Currency further down is a string, and the two are
        /// distinct members.
        /// </summary>
        public object Currency1 { get; set; }
        public object ResponseCode { get; set; }
        public object ErrorMessage { get; set; }
        public object OrderNumber { get; set; }
        public object ServicesSubCode { get; set; }
        public object CertificateNo { get; set; }
        public object ServiceType { get; set; }
        public string Id { get; set; }
        public string ApplicationId { get; set; }
        public object Action { get; set; }
        public string ApplicationNumber { get; set; }
        public string ApplicationOrderNumber { get; set; }
        public string BackendRequestId { get; set; }
        public object BankID { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// The _1 suffix repeats on the price and quantity members, and only this one numbered set
        /// exists here.
        /// </summary>
        public object EServiceMainCodeSubCode_1 { get; set; }
        public object EServicePrice_1 { get; set; }
        public object EServiceQuantity_1 { get; set; }
        public object ExtraFields_f14 { get; set; }
        public object ExtraFields_f16 { get; set; }
        public object ExtraFields_f18 { get; set; }
        public object ExtraFields_intendedEDirhamService { get; set; }
        public object Lang { get; set; }
        public string MerchantID { get; set; }
        public object MerchantModuleSessionID { get; set; }
        public string Pun { get; set; }
        public string PaymentDescription { get; set; }
        public object SecureHash { get; set; }
        public string TransactionRequestDate { get; set; }
        public string AnnotationId { get; set; }
    }
}
