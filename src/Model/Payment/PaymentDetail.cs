/*
 * Payment request details: the application and order references, credentials, language and
 * channel, fee options, return urls, allowed payment methods, a timeout, the purchased services
 * and the dates.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.Payment
{
    public class PaymentDetail
    {
        public string applicationId { get; set; }
        public string description { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        public string orderNumber { get; set; }
        public string language { get; set; }
        public string channel { get; set; }
        public bool governmentServices { get; set; }
        public bool addTransactionFeesOnTop { get; set; }
        public string merchantSiteUrl { get; set; }
        /// <summary>
        /// Typed as object, like expirationDate, so any value fits. Callers must check its runtime
        /// type before using it.
        /// </summary>
        public object merchantBankTransferReturnUrl { get; set; }
        public List<string> paymentMethodList { get; set; }
        public string sessionTimeoutSecs { get; set; }
        public PurchaseDetails purchaseDetails { get; set; }
        public string transactionDate { get; set; }
        public object expirationDate { get; set; }
    }
}
