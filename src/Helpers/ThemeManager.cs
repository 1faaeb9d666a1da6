/*
 * Sets the app's shared colours by writing Color values into Application.Current.Resources under
 * fixed keys. ApplyCommonColor writes the keys that do not depend on the theme. Each theme method
 * goes through SetTheme, which writes the theme keys and also stores the main colour's hex string
 * in FormsConstants.ThemeColor. ProgressColor always follows the main theme colour.
 */
using Xamarin.Forms;

namespace JaldeZo.Helpers
{
    /// <summary>
    /// Writes the colour keys of the application resources for the chosen theme.
    /// </summary>
    public static class ThemeManager
    {
        public static void ApplyCommonColor()
        {
            SetColor("whiteColor", "#FFFFFF");
            SetColor("redColor", "#D32F2F");
            SetColor("commonTextColor", "#4A4A4A");
            SetColor("AlternateBackground", "#F5F5F5");
            SetColor("themeTextColor", "#333333");
            SetColor("themeInvertTextColor", "#FFFFFF");
            SetColor("themeDarkGrayToBlackColor", "#5A5A5A");
            SetColor("themeLightGrayToBlackColor", "#989898");
        }

        public static void DefaultTheme()
        {
            SetTheme("#B08D57", "#8C6D3F", "#B08D57");
        }

        public static void BlueTheme()
        {
            SetTheme("#1F5B8C", "#163F63", "#1F5B8C");
        }

        public static void GreenTheme()
        {
            SetTheme("#2E7D5B", "#1E5A40", "#2E7D5B");
        }

        public static void BlackTheme()
        {
            SetTheme("#000000", "#000000", "#000000");
            // Also blacks out the text and grey keys that ApplyCommonColor writes, so calling
            // ApplyCommonColor afterwards would bring the greys back.
            SetColor("themeTextColor", "#000000");
            SetColor("themeDarkGrayToBlackColor", "#000000");
            SetColor("themeLightGrayToBlackColor", "#000000");
        }

        static void SetTheme(string themeColor, string themeDarkColor, string themeWithRedColor)
        {
            // Keeps the hex string alongside the resource so code outside the resource dictionary
            // can read the current theme.
            FormsConstants.ThemeColor = themeColor;
            SetColor("themeColor", themeColor);
            SetColor("themeDarkColor", themeDarkColor);
            SetColor("themeWithRedColor", themeWithRedColor);
            SetColor("ProgressColor", themeColor);
        }

        static void SetColor(string key, string hex)
        {
            // Replaces any value already under the key; Application.Current must exist before any
            // of these methods run.
            Application.Current.Resources[key] = Color.FromHex(hex);
        }
    }
}
