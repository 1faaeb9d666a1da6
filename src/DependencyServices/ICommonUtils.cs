/*
 * Declares the device services that shared Xamarin.Forms code calls through one interface. These
 * cover a loading indicator shown and dismissed as a pair, device and OS checks, text measurement,
 * network, location and dark-mode state, and status bar styling. They also cover document
 * download, save and open, map app launch, calendar entries and image resizing.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using JaldeZo.Model;


namespace JaldeZo.DependencyServices
{
    public interface ICommonUtils
    {

        /// <summary>
        /// Both arguments are optional, so a bare ShowLoading() call is valid.
        /// </summary>
        void ShowLoading(string message = "", string loaderColor = "");

        void DismissLoading();

        bool IsIphoneOS11();

        bool IsIphoneX();
        long SystemClockERealtime();

        double MeasureTextSize(string text, double fontSize, string fontName = null);

        Task<LocalAuthOption> AuthAvailability();

        bool NetworkAvailable();
        void StatusbarColor(Color color);

        Task<string> DownloadDocumentFile(string folderName, string url);

        /// <summary>
        /// SaveDocument has two overloads, one taking the file as a base64 string and one as raw
        /// bytes. Both return a string.
        /// </summary>
        string SaveDocument(string folderName, string name, string
        base64File);

        string SaveDocument(string folderName, string name, byte[] fileArray);

        void OpenDocument(string filePath);

        string GetDocumentDirectoryPath();

        /// <summary>
        /// Takes a callback and returns a bool straight away, so any later result arrives through
        /// the callback.
        /// </summary>
        bool OpenBluetooth(System.Action requestCallback);

        void CloseApplication();

        void SetKeyboardManager(bool enable);

        void EnableLocation();

        bool IsLocationEnabled();

        bool IsDarkModeEnabled();

        void SetStatusBarGradient(string startColor, string endColor);

        Task<bool> AddToCalendar(string id, string title, System.DateTime date);

        bool IsInstallWazeApp();
        bool IsInstallGoogleMapApp();

        void OpenGoogleMapApp(double lat, double lng);
        void OpenWazeApp(double lat, double lng);
        void OpenAppleMapApp(double lat, double lng);

        byte[] ResizeImage(byte[] imageData, float width, float height);
    }
}
