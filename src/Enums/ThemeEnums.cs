/*
 * Colour and contrast choices for the theme, each with explicit values.
 */
namespace JaldeZo.Enums
{
    public enum colors
    {
        gold = 0,
        blue = 1,
        green = 2
    }

    public enum contrast
    {
        high = 1,
        low = 2
    }
}
