// Stand-in for Microsoft.AppCenter (+ Crashes, Analytics): start does nothing, errors are printed.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine("[crash] " + exception);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Discards the event; the real Analytics sends it to App Center.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}
