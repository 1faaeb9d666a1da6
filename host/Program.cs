using System;
using System.IO;
using JaldeZo.Server;
using Xamarin.Forms.ConsoleRenderer;

namespace JaldeZo.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = Environment.GetEnvironmentVariable("JALDEZO_SERVER");
            if (string.IsNullOrEmpty(server))
                server = "http://127.0.0.1:5080/";
            // Only an IOException is swallowed; any other failure from ServerHost.Start ends Main.
            try
            {
                // the stand-in server comes with the app unless one already listens there
                ServerHost.Start(server);
            }
            catch (IOException)
            {
            }
            var data = Environment.GetEnvironmentVariable("JALDEZO_DATA");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Path.GetTempPath(), "jaldezo");
            PlatformHead.Start(server, data);
            new Renderer().Run(Console.In);
        }
    }
}
