/*
 * Request states: New is -1 and Draft is 1, and the rest take explicit values that a cast integer
 * must match.
 */
namespace JaldeZo.Enums
{
    public enum ServiceStatusEnum
    {
        New = -1,
        Draft = 1,
        Submitted = 116020001,
        InProgress = 116020007,
        Returned = 116020000,
        PendingPayment = 116020006,
        Paid = 180_790_001,
        Approved = 116020003,
        Rejected = 116020008,
        Canceled = 116020004,
        InitialVerification = 180790002,
    }
}
