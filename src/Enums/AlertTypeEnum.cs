/*
 * Alert kinds: attention, error and success, or None.
 */
namespace JaldeZo.Enums
{
    public enum AlertTypeEnum
    {
        Attention,
        Error,
        Success,
        None
    }
}
