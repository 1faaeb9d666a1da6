/*
 * Which media sources to offer: all of them, only one, or a pair.
 */
namespace JaldeZo.Enums
{
    public enum PickMediaOptionsEnum
    {
        All,
        ScanDocumentOnly,
        GalleryOnly,
        FilesOnly,
        ScanAndGallery,
        FilesAndGallery,
        ScanAndFiles
    }
}
