// Stand-in for Plugin.SecureStorage: values kept in the app's JSON store (section "secure").
using Plugins.Storage;

namespace Plugin.SecureStorage.Abstractions
{
    public interface ISecureStorage
    {
        string GetValue(string key, string defaultValue = null);
        bool SetValue(string key, string value);
        bool DeleteKey(string key);
        bool HasKey(string key);
    }
}

namespace Plugin.SecureStorage
{
    using Plugin.SecureStorage.Abstractions;

    public static class CrossSecureStorage
    {
        public static ISecureStorage Current { get; } = new StoreSecureStorage();

        class StoreSecureStorage : ISecureStorage
        {
            const string Section = "secure";

            public string GetValue(string key, string defaultValue = null) => AppStore.Get(Section, key, defaultValue);

            public bool SetValue(string key, string value)
            {
                AppStore.Set(Section, key, value);
                return true;
            }

            public bool DeleteKey(string key) => AppStore.Remove(Section, key);

            public bool HasKey(string key) => AppStore.Contains(Section, key);
        }
    }
}
