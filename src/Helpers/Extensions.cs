/*
 * Extension helpers for error reporting, lenient string-to-int parsing and Newtonsoft JSON; both
 * reporting methods forward the exception to CommonUtils.ReportException.
 */
using System;
using Newtonsoft.Json;

namespace JaldeZo.Helpers
{
    public static class Extensions
    {
        public static void ReportException(this Exception ex)
        {
            CommonUtils.ReportException(ex);
        }

        public static void LogException(this Exception ex)
        {
            CommonUtils.ReportException(ex);
        }

        public static int? ToNullableInt(this string text)
        {
            // "12" gives 12, while "x", "" or null give null.
            return int.TryParse(text, out int value) ? value : (int?)null;
        }

        public static int ToInt(this string text)
        {
            // Unparsable text gives 0, the same result as "0".
            return int.TryParse(text, out int value) ? value : 0;
        }

        public static T Deserialize<T>(this string json)
        {
            // Null or empty JSON yields default(T) without calling Newtonsoft.
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        public static string Serialize(this object obj, bool ignoreNullValues = false)
        {
            // With ignoreNullValues, null properties are left out of the output instead of being
            // written as null.
            return JsonConvert.SerializeObject(obj, new JsonSerializerSettings
            {
                NullValueHandling = ignoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include
            });
        }
    }
}
