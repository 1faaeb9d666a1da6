/*
 * Declares the same GetVersion and GetBuild pair as JaldeZo.Abstractions.IAppVersion.
 */
namespace JaldeZo.Abstractions.WebRequestAbstractions
{
    public interface IAppVersion
    {
        string GetVersion();
        int GetBuild();
    }
}
