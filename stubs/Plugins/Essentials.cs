// Stand-in for Xamarin.Essentials: connectivity, preferences, launcher/browser/dialer/e-mail/share (logged), main thread,
// display, file system and the file picker.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugins.Storage;
using Xamarin.Forms.Internals;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message = null) : base(message) { }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Fixed here; Xamarin.Essentials reads the device's current network access instead.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        // The stand-in's connection never changes, so the event is never raised.
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add { }
            remove { }
        }
    }

    public static class Preferences
    {
        const string Section = "preferences";

        public static string Get(string key, string defaultValue) => AppStore.Get(Section, key, defaultValue);

        public static bool Get(string key, bool defaultValue) => AppStore.Get(Section, key, defaultValue);

        public static void Set(string key, string value) => AppStore.Set(Section, key, value);

        public static void Set(string key, bool value) => AppStore.Set(Section, key, value);
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => AppStore.DataDirectory;

        /// <summary>
        /// Creates and returns a cache folder inside AppDataDirectory on every read;
        /// Xamarin.Essentials returns the platform's own cache directory.
        /// </summary>
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppStore.DataDirectory, "cache")).FullName;
    }

    public static class MainThread
    {
        public static bool IsMainThread => UiDispatcher.IsMainThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                UiDispatcher.Post(action);
            }
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> work)
        {
            if (IsMainThread)
            {
                return work();
            }
            var done = new TaskCompletionSource<bool>();
            UiDispatcher.Post(async () =>
            {
                try
                {
                    await work();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public System.Drawing.Color? PreferredToolbarColor { get; set; }
        public System.Drawing.Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri) => OpenAsync(new Uri(uri), new BrowserLaunchOptions());

        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode mode) => OpenAsync(new Uri(uri), new BrowserLaunchOptions { LaunchMode = mode });

        public static Task<bool> OpenAsync(string uri, BrowserLaunchOptions options) => OpenAsync(new Uri(uri), options);

        public static Task<bool> OpenAsync(Uri uri) => OpenAsync(uri, new BrowserLaunchOptions());

        /// <summary>
        /// Only writes a log line and reports success, so nothing opens, while Xamarin.Essentials
        /// opens the page in a browser.
        /// </summary>
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            DeviceLog.Write("browser (" + options.LaunchMode + "): " + uri.AbsoluteUri);
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri) => TryOpenAsync(uri);

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        /// <summary>
        /// Reports true without checking for an app that can handle the URI, and opens nothing;
        /// Xamarin.Essentials returns whether it could open it.
        /// </summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            DeviceLog.Write("launch: " + uri.AbsoluteUri);
            return Task.FromResult(true);
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }
            // Only logged here; Xamarin.Essentials opens the phone's dialer with the number.
            DeviceLog.Write("dial: " + number);
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            // Logs the recipients and subject only; Xamarin.Essentials opens the device's mail
            // composer with the message.
            DeviceLog.Write("e-mail to " + string.Join(", ", message?.To ?? new List<string>()) + ": " + message?.Subject);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            // Logs the text only; Xamarin.Essentials shows the platform share sheet.
            DeviceLog.Write("share \"" + request.Title + "\": " + request.Text);
            return Task.CompletedTask;
        }
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        // A common phone screen: 1080 x 1920 pixels at density 3 (360 x 640 units).
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait);
    }

    public class FilePickerFileType
    {
        public static readonly FilePickerFileType Images = new FilePickerFileType(".png", ".jpg", ".jpeg", ".gif", ".bmp");
        public static readonly FilePickerFileType Pdf = new FilePickerFileType(".pdf");

        readonly string[] extensions;

        FilePickerFileType(params string[] extensions)
        {
            this.extensions = extensions;
        }

        public IEnumerable<string> Value => extensions;
    }

    public class PickOptions
    {
        public static PickOptions Default => new PickOptions();

        public static PickOptions Images => new PickOptions { FileTypes = FilePickerFileType.Images };

        public string PickerTitle { get; set; }
        public FilePickerFileType FileTypes { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; set; }

        public string ContentType
        {
            get
            {
                switch (Path.GetExtension(FullPath).ToLowerInvariant())
                {
                    case ".pdf": return "application/pdf";
                    case ".png": return "image/png";
                    case ".jpg":
                    case ".jpeg": return "image/jpeg";
                    case ".gif": return "image/gif";
                    case ".bmp": return "image/bmp";
                    default: return "application/octet-stream";
                }
            }
        }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        // Asks for a path through a "file" dialog; null when the user cancels (an empty answer) or names no existing file.
        public static async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = await FilePrompt.PickAsync(options?.PickerTitle);
            // The type is checked only after a path is chosen, while Xamarin.Essentials passes the
            // types to the system picker to filter its list.
            if (path != null && options?.FileTypes != null && !options.FileTypes.Value.Contains(Path.GetExtension(path).ToLowerInvariant()))
            {
                DeviceLog.Write("not one of " + string.Join(" ", options.FileTypes.Value) + ": " + path);
                return null;
            }
            return path == null ? null : new FileResult(path);
        }
    }
}
