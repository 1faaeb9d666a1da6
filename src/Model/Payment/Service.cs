/*
 * One purchased service, with its code, a quantity and an amount.
 */
namespace JaldeZo.Model.Payment
{
    public class Service
    {
        public string serviceCode { get; set; }
        public int quantity { get; set; }
        public double transactionAmount { get; set; }
    }
}
