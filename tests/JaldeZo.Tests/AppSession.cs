using System;
using System.IO;
using System.Linq;
using JaldeZo.Host;
using JaldeZo.Server;
using Xamarin.Forms.ConsoleRenderer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaldeZo.Tests
{
    /// <summary>
    /// The app started as the phone would start it (host's platform head) against the stand-in server, driven with
    /// the renderer's commands. One server serves the whole run: the app's base URLs are formed once.
    /// </summary>
    public sealed class AppSession
    {
        /// <summary>
        /// Started on first use and kept for the whole run. Port 0 lets the system pick a free
        /// port, so the real address is read back from Urls.
        /// </summary>
        static readonly Lazy<string> server = new Lazy<string>(() =>
        {
            var app = ServerHost.Start("http://127.0.0.1:0/");
            return app.Urls.First();
        });

        public Renderer Renderer { get; }

        public string DataFolder { get; }

        public string Screen { get; private set; }

        public static Store Store => ServerHost.Store;

        AppSession(string dataFolder)
        {
            DataFolder = dataFolder;
            // The app is started before the Renderer is made, so the first Screen read below
            // already shows the app.
            PlatformHead.Start(server.Value, dataFolder);
            Renderer = new Renderer(TextWriter.Null);
            Screen = Renderer.Screen();
        }

        /// <summary>Starts the app with a new, empty data folder (a first install).</summary>
        public static AppSession Start() => new AppSession(Path.Combine(Path.GetTempPath(), "jaldezo-test-" + Guid.NewGuid().ToString("N")));

        /// <summary>Starts the app again on the same phone (its settings and database kept).</summary>
        public AppSession Restart() => new AppSession(DataFolder);

        /// <summary>Runs the commands one after the other and returns the last screen.</summary>
        public string Do(params string[] commands)
        {
            // Only the screen after the last command is kept. Screens in between are discarded.
            foreach (var command in commands)
                Screen = Renderer.Execute(command);
            return Screen;
        }
    }
}
