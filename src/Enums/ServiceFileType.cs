/*
 * Service file kinds: image (0) or file (1).
 */
namespace JaldeZo.Enums
{
    public enum ServiceFileType
    {
        image,
        file
    }
}
