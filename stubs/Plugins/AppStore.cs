// Stand-in for the phone itself, shared by the plugins: the app's data folder, one JSON file keeping preferences, settings and
// secure storage, the log of what the device would open, and the file picker (a "file" dialog answered with a path).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Plugins.Storage
{
    public static class AppStore
    {
        static readonly object gate = new object();
        static JObject data;
        static string loadedFrom;

        public static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("JALDEZO_DATA");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "jaldezo");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string FilePath => Path.Combine(DataDirectory, "storage.json");

        static JObject Section(string section)
        {
            if (data == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                data = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
            }
            if (!(data[section] is JObject s))
            {
                s = new JObject();
                data[section] = s;
            }
            return s;
        }

        static void Save()
        {
            var temp = FilePath + ".tmp";
            File.WriteAllText(temp, data.ToString(Formatting.Indented));
            File.Move(temp, FilePath, true);
        }

        public static T Get<T>(string section, string key, T defaultValue)
        {
            lock (gate)
            {
                var token = Section(section)[key];
                if (token == null || token.Type == JTokenType.Null && defaultValue != null)
                {
                    return defaultValue;
                }
                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception)
                {
                    return defaultValue;
                }
            }
        }

        public static void Set<T>(string section, string key, T value)
        {
            lock (gate)
            {
                Section(section)[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Save();
            }
        }

        public static bool Contains(string section, string key)
        {
            lock (gate)
            {
                return Section(section).ContainsKey(key);
            }
        }

        public static bool Remove(string section, string key)
        {
            lock (gate)
            {
                var removed = Section(section).Remove(key);
                Save();
                return removed;
            }
        }

        public static void Clear(string section)
        {
            lock (gate)
            {
                Section(section).RemoveAll();
                Save();
            }
        }
    }

    public static class DeviceLog
    {
        static readonly List<string> entries = new List<string>();

        public static IReadOnlyList<string> Entries
        {
            get
            {
                lock (entries)
                {
                    return entries.ToArray();
                }
            }
        }

        public static void Write(string text)
        {
            lock (entries)
            {
                entries.Add(text);
            }
            Console.WriteLine("[device] " + text);
        }
    }

    public static class FilePrompt
    {
        // Asks the user (the renderer's "file" command) for a file; null when canceled or the file does not exist.
        public static async Task<string> PickAsync(string title)
        {
            var answer = await Dialogs.Show(new DialogRequest { Kind = "file", Title = title ?? "Pick a file", Buttons = new List<string>() });
            if (string.IsNullOrWhiteSpace(answer))
            {
                return null;
            }
            var path = Path.GetFullPath(answer.Trim());
            if (!File.Exists(path))
            {
                DeviceLog.Write("no such file: " + path);
                return null;
            }
            return path;
        }
    }
}
