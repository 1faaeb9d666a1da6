// Stand-in for Plugin.LatestVersion: the store has no newer version than the installed one.
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Plugin.LatestVersionPlugin.Abstractions
{
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }
        string CountryCode { get; set; }
        Task<bool> IsUsingLatestVersion();
        Task<string> GetLatestVersionNumber();
        Task OpenAppInStore();
    }
}

namespace Plugin.LatestVersion
{
    using Plugin.LatestVersionPlugin.Abstractions;

    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new StoreVersion();

        class StoreVersion : ILatestVersion
        {
            public string InstalledVersionNumber
            {
                get
                {
                    var configured = Environment.GetEnvironmentVariable("JALDEZO_APP_VERSION");
                    if (!string.IsNullOrEmpty(configured))
                    {
                        return configured;
                    }
                    var version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0);
                    return version.Major + "." + version.Minor;
                }
            }

            public string CountryCode { get; set; }

            public async Task<bool> IsUsingLatestVersion() => await GetLatestVersionNumber() == InstalledVersionNumber;

            /// <summary>
            /// Returns the installed version instead of querying the store, so IsUsingLatestVersion
            /// is always true in this stub.
            /// </summary>
            public Task<string> GetLatestVersionNumber() => Task.FromResult(InstalledVersionNumber);

            public Task OpenAppInStore()
            {
                Console.WriteLine("[device] open the store page of " + Assembly.GetEntryAssembly()?.GetName().Name);
                return Task.CompletedTask;
            }
        }
    }
}
