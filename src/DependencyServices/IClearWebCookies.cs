/*
 * Declares one platform-specific call that clears stored data and returns a bool.
 */
namespace JaldeZo.DependencyServices
{
    public interface IClearWebCookies
    {
        bool ClearData();
    }
}
