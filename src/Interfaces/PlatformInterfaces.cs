/*
 * Declares the contracts for device-specific services: speech, file saving, short alerts, status
 * bar colour, a SQLite connection and a page-appearing hook. Shared code calls them without
 * knowing the platform implementation.
 */
using System.Threading.Tasks;
using JaldeZo.Enums;
using SQLite;
using Xamarin.Forms;

namespace JaldeZo.Interfaces
{
    public interface ITextToSpeech
    {
        void Speak(string text);

        void Stop();

        bool IsSpeaking();
    }

    public interface IViewPDF
    {
        string SaveViewFile(byte[] bytes, ServiceFileType type, string fileName, string fileExtension);
    }

    public interface IMessage
    {
        void ShortAlert(string message);
    }

    public interface IStatusBarChangeColor
    {
        void StatusbarColor(Color color);
    }

    public interface IDataManager
    {
        SQLiteConnection GetConnection();
    }

    public interface IPageLifeCycle
    {
        Task OnPageAppering();
    }
}
