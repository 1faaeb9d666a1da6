using System;
using Microsoft.AppCenter.Crashes;

namespace JaldeZo.Helpers
{
    // Reports a handled error to AppCenter's crash log.
    public static class AppCenterLogger
    {
        public static void TrackError(Exception ex)
        {
            Crashes.TrackError(ex);
        }
    }
}
