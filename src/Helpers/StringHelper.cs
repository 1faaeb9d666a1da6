/*
 * String extension methods that wrap blank checks and strip tag-like text.
 */
using System;
using System.Text.RegularExpressions;

namespace JaldeZo.Helpers
{
    public static class StringHelper
    {
        public static bool IsNullOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static string RemoveHtml(this string str)
        {
            // The lazy match removes each tag on its own: "<b>Hi</b>" gives "Hi". A null str
            // throws.
            return Regex.Replace(str, "<.*?>", string.Empty);
        }

        public static bool IsNotNullOrWhiteSpace(this string str)
        {
            return !string.IsNullOrWhiteSpace(str);
        }
    }
}
