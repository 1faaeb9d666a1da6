// Stand-in for RestSharp.Serializers.NewtonsoftJson (RestSharp 106): the client (de)serializes JSON with Newtonsoft.
using System.IO;
using Newtonsoft.Json;
using RestSharp.Serialization;

namespace RestSharp.Serializers.NewtonsoftJson
{
    public class JsonNetSerializer : IRestSerializer
    {
        readonly JsonSerializer serializer;

        public JsonNetSerializer(JsonSerializerSettings settings = null)
        {
            // With no settings this stub uses plain Newtonsoft defaults, so property names stay as
            // declared. RestSharp's JsonNetSerializer defaults to camel-case names.
            serializer = JsonSerializer.Create(settings ?? new JsonSerializerSettings());
        }

        public string[] SupportedContentTypes { get; } =
        {
            "application/json", "text/json", "text/x-json", "text/javascript", "*+json"
        };

        public string ContentType { get; set; } = "application/json";

        public DataFormat DataFormat => DataFormat.Json;

        public string Serialize(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public string Serialize(Parameter parameter) => Serialize(parameter.Value);

        public T Deserialize<T>(IRestResponse response)
        {
            if (string.IsNullOrEmpty(response.Content))
            {
                return default;
            }
            using (var reader = new JsonTextReader(new StringReader(response.Content)))
            {
                return serializer.Deserialize<T>(reader);
            }
        }
    }

    public static class RestClientExtensions
    {
        public static IRestClient UseNewtonsoftJson(this IRestClient client, JsonSerializerSettings settings = null)
        {
            var serializer = new JsonNetSerializer(settings);
            return client.UseSerializer(() => serializer);
        }
    }
}
