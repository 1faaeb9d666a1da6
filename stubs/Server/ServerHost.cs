// Stand-in for the ministry's server: starts the minimal API on 127.0.0.1 with the store loaded from seed.json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JaldeZo.Server
{
    public static class ServerHost
    {
        // The store of the server started last (tests read it); each app also has its own as a service.
        public static Store Store { get; private set; }

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        // url: "http://127.0.0.1:0/" (a free port), "http://127.0.0.1:5080/" or ":5080"; always bound to 127.0.0.1.
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(Loopback(url));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            new Routes(app, store).Map();
            app.StartAsync().GetAwaiter().GetResult();
            Store = store;
            return app;
        }

        static string Loopback(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                url = "http://127.0.0.1:5080/";
            }
            if (url.StartsWith(":"))
            {
                url = "http://127.0.0.1" + url;
            }
            return "http://127.0.0.1:" + new Uri(url).Port + "/";
        }

        public static IResult Ok(object value)
        {
            return Results.Json(value, Json);
        }

        public static IResult Fail(int status, object value)
        {
            return Results.Json(value, Json, statusCode: status);
        }
    }
}
