// Stand-in for Plugin.Settings (Xam.Plugins.Settings): settings kept in the app's JSON store.
using Plugins.Storage;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string and bool overloads exist here, while the plugin's ISettings also takes numbers,
    /// dates and Guids.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
        bool Contains(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new StoreSettings();

        class StoreSettings : ISettings
        {
            static string Section(string fileName) => "settings" + (string.IsNullOrEmpty(fileName) ? "" : ":" + fileName);

            public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => AppStore.Get(Section(fileName), key, defaultValue);

            public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => AppStore.Get(Section(fileName), key, defaultValue);

            public bool AddOrUpdateValue(string key, string value, string fileName = null)
            {
                AppStore.Set(Section(fileName), key, value);
                return true;
            }

            public bool AddOrUpdateValue(string key, bool value, string fileName = null)
            {
                AppStore.Set(Section(fileName), key, value);
                return true;
            }

            public void Remove(string key, string fileName = null) => AppStore.Remove(Section(fileName), key);

            public void Clear(string fileName = null) => AppStore.Clear(Section(fileName));

            public bool Contains(string key, string fileName = null) => AppStore.Contains(Section(fileName), key);
        }
    }
}
