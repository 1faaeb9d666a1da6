// Stand-in for the ministry's server (see README): an in-memory minimal API on 127.0.0.1.
using JaldeZo.Server;

var url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("JALDEZO_SERVER");
var app = ServerHost.Start(string.IsNullOrWhiteSpace(url) ? "http://127.0.0.1:5080/" : url);
Console.WriteLine("JaldeZo server listening on " + string.Join(", ", app.Urls));
app.WaitForShutdown();
