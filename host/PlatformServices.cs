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
        public static bool IsShowing { get; private set; }

        public void Show(string title = "Loading") => IsShowing = true;

        public void Hide() => IsShowing = false;
    }

    public class StatusBar : IStatusBarChangeColor
    {
        public static Color Color { get; private set; }

        public void StatusbarColor(Color color) => Color = color;
    }

    public class TextToSpeech : ITextToSpeech
    {
        bool speaking;

        public void Speak(string text)
        {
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
            var path = Path.Combine(PlatformHead.DataFolder, fileName + fileExtension);
            File.WriteAllBytes(path, bytes);
            Console.WriteLine("(opens) " + path);
            return path;
        }
    }

    public class DataManagerConnection : IDataManager
    {
        public SQLiteConnection GetConnection() => new SQLiteConnection(Path.Combine(PlatformHead.DataFolder, "JaldeZo.db3"));
    }
}
