/*
 * Lists two resource keys, ic_faceId and ic_fingerprint, as enum values.
 */
namespace JaldeZo.Enums
{
    public enum ResourceKey
    {
        ic_faceId,
        ic_fingerprint
    }
}
