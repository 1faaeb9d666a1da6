/*
 * File kinds: an Emirates ID (1) or anything else (2).
 */
namespace JaldeZo.Enums
{
    public enum FileTypeEnum
    {
        EmiratesId = 1,
        Other = 2

    }
}
