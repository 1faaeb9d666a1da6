/*
 * Stores the chosen language through Settings and sets the default UI culture for new threads.
 */
using Prism.Navigation;
using System.Globalization;
using Xamarin.Forms;


namespace JaldeZo.Helpers
{
    public class BasePage
    {
        public static void Setlanguage(string Language)
        {

            Settings.SetCulture(Language);
            // Only "ar" selects Arabic. Any other value, including null, falls back to "en".
            if (Language == "ar")
            {
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("ar");
            }
            else
            {
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en");
            }
        }
    }
}
