/*
 * Attachment requirement levels, with explicit values that integers must match to convert.
 */
namespace JaldeZo.Enums
{
    public enum AttachmentRequirementEnum
    {
        Required = 116020000,
        Recommended = 116020001,
        Optional = 116020002,
    }
}
