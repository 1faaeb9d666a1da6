/*
 * Gets an image from the library or the camera as ImageProperties, with optional resizing.
 */
using JaldeZo.Model;
using System.Threading.Tasks;

namespace JaldeZo.Abstractions
{
    public interface IPicturePicker
    {
        Task<ImageProperties> GetImageBase64FromLibraryAsync(bool resize);
        Task<ImageProperties> GetImageBase64FromCameraAsync(bool resize);
    }
}
