/*
 * Status and data, both strings, the same shape as PaymentDetailUrlResponse.
 */
namespace JaldeZo.Model.Payment
{
    public class PaymentStatus
    {
        public string status { get; set; }
        public string data { get; set; }
    }
}
