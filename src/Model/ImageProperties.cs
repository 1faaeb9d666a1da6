/*
 * Declares a model class with no members.
 */
namespace JaldeZo.Model
{
    public class ImageProperties
    {
    }
}
