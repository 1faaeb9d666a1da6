/*
 * Declares a lookup for the version string and the integer build number.
 */
namespace JaldeZo.Abstractions
{
    public interface IAppVersion
    {
        string GetVersion();
        int GetBuild();
    }
}
