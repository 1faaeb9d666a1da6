/*
 * A status string and a data string, the same shape as PaymentStatus.
 */
namespace JaldeZo.Model.Payment
{
    public class PaymentDetailUrlResponse
    {
        public string status { get; set; }
        public string data { get; set; }
    }
}
