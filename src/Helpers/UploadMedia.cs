/*
 * Lets the user pick a file with the Xamarin.Essentials FilePicker, checks its extension against
 * pdf, jpg, jpeg and png, and reads it as base64. Filebase64 calls FileBytes, which copies the
 * whole picked stream into memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace JaldeZo.Helpers
{
    /// <summary>
    /// Picks a document (pdf or image) from the device and reads it as base64.
    /// </summary>
    public static class UploadMedia
    {
        static readonly string[] Extensions = { ".pdf", ".jpg", ".jpeg", ".png" };

        public static Task<FileResult> PickFile()
        {
            return FilePicker.PickAsync(PickOptions.Default);
        }

        public static bool IsValidFormat(FileResult file)
        {
            // The comparison ignores case, so "Scan.PDF" passes; a null file or a name with no
            // extension gives false.
            return file != null && Extensions.Contains(Path.GetExtension(file.FileName ?? "").ToLowerInvariant());
        }

        public static async Task<byte[]> FileBytes(FileResult file)
        {
            using (var stream = await file.OpenReadAsync())
            using (var memory = new MemoryStream())
            {
                await stream.CopyToAsync(memory);
                return memory.ToArray();
            }
        }

        public static async Task<string> Filebase64(FileResult file)
        {
            // A null file gives null rather than an exception.
            return file == null ? null : Convert.ToBase64String(await FileBytes(file));
        }
    }
}
