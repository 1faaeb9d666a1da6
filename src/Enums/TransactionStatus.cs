/*
 * Transaction outcomes: Success is 0, and other results use explicit codes, so a cast integer maps
 * to its member.
 */
namespace JaldeZo.Enums
{
    public enum TransactionStatus
    {
        Success = 0,
        Timeout = 2046,
        Cancel = 2198,
        UnavailableTransaction = 2012,
        TransactionFailed = 3000,
        AbnormalError = 9001,
        Unknown = 116_020_000,
        AuthorizationPending = 7 // used locally only
    }
}
