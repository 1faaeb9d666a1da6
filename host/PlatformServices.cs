/*
 * Gives the app console versions of its platform services, which answer from the App assembly's
 * version, from fixed values or static flags, by writing a line to the console, or by reading and
 * writing files under PlatformHead.DataFolder. ProgressLoader and StatusBar keep their state in
 * static properties, so the separate instances that DependencyService and DeviceUtils create all
 * share it. Anything that touches files expects PlatformHead.Start to have set DataFolder first.
 */
using System;
using System.IO;
using JaldeZo.Enums;
using JaldeZo.Interfaces;
using SQLite;
using Xamarin.Forms;

namespace JaldeZo.Host
{
    // The platform services that the app gets through DependencyService, as the phone's head would give them.

    public class AppVersion : Abstractions.IAppVersion
    {
        public string GetVersion() => typeof(App).Assembly.GetName().Version.ToString(2);

        public int GetBuild() => typeof(App).Assembly.GetName().Version.Build;
    }

    public class ProgressLoader : IProgressInterface
    {
        /// <summary>
        /// Static, so that the loader DeviceUtils creates on each ShowLoading or DismissLoading
        /// call and the one DependencyService hands out report the same state.
        /// </summary>
        public static bool IsShowing { get; private set; }

        public void Show(string title = "Loading") => IsShowing = true;

        public void Hide() => IsShowing = false;
    }

    public class StatusBar : IStatusBarChangeColor
    {
        /// <summary>
        /// Static like IsShowing, so whichever instance set the colour, every reader sees it.
        /// </summary>
        public static Color Color { get; private set; }

        public void StatusbarColor(Color color) => Color = color;
    }

    public class TextToSpeech : ITextToSpeech
    {
        bool speaking;

        public void Speak(string text)
        {
            // Console output is synchronous, so the flag is already back to false by the time
            // Speak returns.
            speaking = true;
            Console.WriteLine("(speaks) " + text);
            speaking = false;
        }

        public void Stop() => speaking = false;

        public bool IsSpeaking() => speaking;
    }

    public class Message : IMessage
    {
        public void ShortAlert(string message) => Console.WriteLine("(toast) " + message);
    }

    public class ViewPDF : IViewPDF
    {
        public string SaveViewFile(byte[] bytes, ServiceFileType type, string fileName, string fileExtension)
        {
            // Each character that is invalid in file names becomes "-" and the extension is
            // appended as given: fileName "a/b" with ".pdf" gives "a-b.pdf" in the data folder,
            // and an existing file of that name is overwritten.
            var path = Path.Combine(PlatformHead.DataFolder, string.Join("-", fileName.Split(Path.GetInvalidFileNameChars())) + fileExtension);
            File.WriteAllBytes(path, bytes);
            Console.WriteLine("(opens) " + path);
            return path;
        }
    }

    public class DataManagerConnection : IDataManager
    {
        /// <summary>
        /// Opens a new connection to JaldeZo.db3 in the data folder on each call; the caller owns
        /// it and disposes of it.
        /// </summary>
        public SQLiteConnection GetConnection() => new SQLiteConnection(Path.Combine(PlatformHead.DataFolder, "JaldeZo.db3"));
    }
}

namespace JaldeZo.Host
{
    // The device's biometrics (a fingerprint sensor) and the few other device helpers the app calls.
    public class DeviceUtils : DependencyServices.ICommonUtils
    {
        /// <summary>
        /// Fixed answers describe this host: fingerprint auth available, no notch, network and
        /// location on, light mode and no map apps installed.
        /// </summary>
        public System.Threading.Tasks.Task<Model.LocalAuthOption> AuthAvailability() => System.Threading.Tasks.Task.FromResult(Model.LocalAuthOption.Fingerprint);
        public bool IsIphoneX() => false;
        public bool IsIphoneOS11() => false;
        /// <summary>
        /// A new ProgressLoader per call still works because its IsShowing flag is static.
        /// </summary>
        public void ShowLoading(string message = "", string loaderColor = "") => new ProgressLoader().Show(message);
        public void DismissLoading() => new ProgressLoader().Hide();
        /// <summary>
        /// Milliseconds since the system started, held as a 64-bit count so it does not wrap.
        /// </summary>
        public long SystemClockERealtime() => Environment.TickCount64;
        /// <summary>
        /// A rough width estimate of half the font size per character: "abcd" at size 10 gives 4 ×
        /// 10 × 0.5 = 20, and null text gives 0.
        /// </summary>
        public double MeasureTextSize(string text, double fontSize, string fontName = null) => (text ?? "").Length * fontSize * 0.5;
        public bool NetworkAvailable() => true;
        public void StatusbarColor(Color color) => new StatusBar().StatusbarColor(color);
        public System.Threading.Tasks.Task<string> DownloadDocumentFile(string folderName, string url) => System.Threading.Tasks.Task.FromResult<string>(null);
        /// <summary>
        /// Decodes the base64 text and saves the bytes through the other overload; text that isn't
        /// valid base64 throws FormatException before anything is written.
        /// </summary>
        public string SaveDocument(string folderName, string name, string base64File) => SaveDocument(folderName, name, Convert.FromBase64String(base64File));
        public string SaveDocument(string folderName, string name, byte[] fileArray)
        {
            // A null folderName puts the file straight in the data folder; CreateDirectory makes
            // any missing folders on the way, and an existing file is overwritten.
            var path = Path.Combine(GetDocumentDirectoryPath(), folderName ?? "", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, fileArray);
            return path;
        }
        public void OpenDocument(string filePath) => Console.WriteLine("(opens) " + filePath);
        public string GetDocumentDirectoryPath() => PlatformHead.DataFolder;
        public bool OpenBluetooth(Action requestCallback) => false;
        public void CloseApplication() => Console.WriteLine("(closes the app)");
        public void SetKeyboardManager(bool enable) { }
        public void EnableLocation() { }
        public bool IsLocationEnabled() => true;
        public bool IsDarkModeEnabled() => false;
        public void SetStatusBarGradient(string startColor, string endColor) { }
        public System.Threading.Tasks.Task<bool> AddToCalendar(string id, string title, DateTime date) => System.Threading.Tasks.Task.FromResult(false);
        public bool IsInstallWazeApp() => false;
        public bool IsInstallGoogleMapApp() => false;
        public void OpenGoogleMapApp(double lat, double lng) => Console.WriteLine("(opens maps) " + lat + "," + lng);
        public void OpenWazeApp(double lat, double lng) => Console.WriteLine("(opens maps) " + lat + "," + lng);
        public void OpenAppleMapApp(double lat, double lng) => Console.WriteLine("(opens maps) " + lat + "," + lng);
        /// <summary>
        /// Returns the input bytes unchanged, whatever width and height are passed.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height) => imageData;
    }

    // UAE Pass: no UAE Pass app on this device, so the sign-in runs in the web view; its cookies live in the web view.
    public class UAEPassAuthentication : UAEPass.IUAEPassAuthentication
    {
        /// <summary>
        /// Clearing goes through ClearWebCookies, whose ClearData reports success by returning
        /// true.
        /// </summary>
        public void ClearAllCookies() => new ClearWebCookies().ClearData();
        public bool IsAppInstalled() => false;
    }

    public class ClearWebCookies : DependencyServices.IClearWebCookies
    {
        public bool ClearData() => true;
    }
}
