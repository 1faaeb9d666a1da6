/*
 * Maps a file name's extension through a fixed table to a MIME type, falling back to
 * application/octet-stream for anything not listed.
 */
using System.Collections.Generic;
using System.IO;

namespace JaldeZo.Helpers
{
    // The MIME type of an uploaded file, from its extension.
    public static class MimeTypes
    {
        static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            { ".pdf", "application/pdf" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".png", "image/png" },
            { ".gif", "image/gif" }, { ".bmp", "image/bmp" }, { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" }, { ".txt", "text/plain" }
        };

        public static string GetMimeType(string fileName)
        {
            // The extension is lower-cased before lookup, so "Scan.PDF" gives ".pdf" and
            // "application/pdf"; a null name becomes "", and like a name with no extension it gets
            // the octet-stream fallback.
            return Types.TryGetValue(Path.GetExtension(fileName ?? "").ToLowerInvariant(), out var type) ? type : "application/octet-stream";
        }
    }
}
