/*
 * Converts text to numbers and dates with the invariant culture, giving a fallback instead of
 * throwing: 0 for unparseable integers and doubles, null for dates.
 */
using System;
using System.Globalization;

namespace JaldeZo.Helpers
{
    public static class ParsingHelper
    {
        public static int StringToIntParse(string text)
        {
            // Empty, null or overflowing text such as "3000000000" also yields 0, so a real 0
            // cannot be told apart from a failure.
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }

        public static double StringToDoubleParse(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
        }

        public static DateTime? StringToDateTimeParse(string text)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value) ? value : (DateTime?)null;
        }
    }
}
