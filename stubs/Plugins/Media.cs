// Stand-in for Plugin.Media: the camera and the gallery are the user's files: picking or taking a photo asks for a path through
// a "file" dialog; a taken photo is copied into the app's Pictures folder under the name asked for.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugins.Storage;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool SaveToAlbum { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path, string albumPath = null)
        {
            Path = path;
            AlbumPath = albumPath;
        }

        public string Path { get; }
        public string AlbumPath { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceMedia();

        class DeviceMedia : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);

            public bool IsCameraAvailable => true;

            public bool IsTakePhotoSupported => true;

            public bool IsPickPhotoSupported => true;

            /// <summary>
            /// PhotoSize, CompressionQuality and the token are ignored, so the picked file comes
            /// back at its own path and size; the plugin resizes and compresses it according to the
            /// options.
            /// </summary>
            public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
            {
                var path = await FilePrompt.PickAsync("Pick a photo");
                return path == null ? null : new MediaFile(path);
            }

            /// <summary>
            /// PhotoSize, CompressionQuality and the token are ignored here too. SaveToAlbum only
            /// sets AlbumPath to the copy in the app folder instead of adding the photo to the
            /// device album.
            /// </summary>
            public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
            {
                var source = await FilePrompt.PickAsync("Take a photo");
                if (source == null)
                {
                    return null;
                }
                var folder = Path.Combine(AppStore.DataDirectory, "Pictures", options?.Directory ?? "");
                Directory.CreateDirectory(folder);
                var name = string.IsNullOrEmpty(options?.Name) ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name;
                var target = Path.Combine(folder, name);
                for (var n = 1; File.Exists(target); n++)
                {
                    target = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + "_" + n + Path.GetExtension(name));
                }
                File.Copy(source, target);
                return new MediaFile(target, options != null && options.SaveToAlbum ? target : null);
            }
        }
    }
}
