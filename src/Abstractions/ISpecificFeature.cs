/*
 * Declares one operation, CloseApp, with no arguments or result.
 */
namespace JaldeZo.Abstractions
{
    public interface ISpecificFeature
    {
        void CloseApp();
    }
}
