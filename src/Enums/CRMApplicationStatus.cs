/*
 * Names four application status codes by their fixed numeric values.
 */
namespace JaldeZo.Enums
{
    public enum CRMApplicationStatus
    {
        Draft = 1,
        Inprogress = 116020007,
        Paymentinprogress = 116020006,
        SaveAndPayLater = 116020005,
    }
}
