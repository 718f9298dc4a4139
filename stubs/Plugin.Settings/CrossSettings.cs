// Stand-in for Xam.Plugins.Settings' CrossSettings (the device's settings store), keeping the values in a
// small JSON file so that they survive a restart of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly ISettings current = new FileSettings();

        public static ISettings Current
        {
            get { return current; }
        }
    }

    /// <summary>
    /// Keeps the settings as one JSON object, key to value, in the file named by the environment variable
    /// PLUGIN_SETTINGS_FILE, or else in Plugin.Settings/settings.json under the user's local application data
    /// folder. The file is read on every get and rewritten on every save, and the variable is read each time,
    /// so a test can point it at a file of its own.
    /// </summary>
    internal sealed class FileSettings : ISettings
    {
        private const string FileVariable = "PLUGIN_SETTINGS_FILE";

        private readonly object gate = new object();

        public int GetValueOrDefault(string key, int defaultValue)
        {
            lock (gate)
            {
                int value;
                return Read(FilePath()).TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public void AddOrUpdateValue(string key, int value)
        {
            lock (gate)
            {
                string path = FilePath();
                Dictionary<string, int> values = Read(path);
                values[key] = value;
                Write(path, values);
            }
        }

        private static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable(FileVariable);
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }

            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            return Path.Combine(folder, "Plugin.Settings", "settings.json");
        }

        private static Dictionary<string, int> Read(string path)
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, int>();
            }

            string json = File.ReadAllText(path);
            return JsonSerializer.Deserialize<Dictionary<string, int>>(json) ?? new Dictionary<string, int>();
        }

        private static void Write(string path, Dictionary<string, int> values)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);

            // Written beside the file and then moved over it, so a crash mid-write leaves the old file whole.
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temporary, path, true);
        }
    }
}
