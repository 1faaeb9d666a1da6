/*
 * Declares one parameterless Get that returns a string.
 */
namespace JaldeZo.Abstractions
{
    public interface IBaseUrl
    {
        string Get();
    }
}
