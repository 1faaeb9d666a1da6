/*
 * Holds the process-wide localization service, replaceable once through Init.
 */
namespace JaldeZo.Localization
{
    public static class Localization
    {
        public static ILocalizationService Current { get; private set; } = new LocalizationService();

        /// <summary>
        /// Replaces the default LocalizationService created by the property initializer.
        /// </summary>
        public static void Init(ILocalizationService service)
        {
            Current = service;
        }
    }
}
