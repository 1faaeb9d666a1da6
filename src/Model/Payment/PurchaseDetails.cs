/*
 * Wraps the list of Service lines bought in a payment.
 */
using System.Collections.Generic;

namespace JaldeZo.Model.Payment
{
    public class PurchaseDetails
    {
        public List<Service> Service { get; set; }
    }
}
