/*
 * Language options for equivalency, numbered 1 to 3 with Other last.
 */
namespace JaldeZo.Enums
{
    public enum EquivalencyLanguageEnum
    {
        English = 1,
        Arabic = 2,
        Other = 3
    }
}
