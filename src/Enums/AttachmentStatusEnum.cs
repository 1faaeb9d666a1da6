/*
 * Attachment states on a long base; the explicit values do not follow declaration order.
 */
namespace JaldeZo.Enums
{
    public enum AttachmentStatusEnum : long
    {
        _New = 0,
        Approved = 1,
        Rejected = 116020001,
        UnderReview = 116020000,
        Accepted = 2
    }
}
