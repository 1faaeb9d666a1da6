/*
 * Numbers the two languages: English is 1, Arabic is 2.
 */
namespace JaldeZo.Enums
{
    public enum LanguageCode
    {
        EN = 1,
        AR = 2
    }
}
