// Stand-in for the Xam.Plugins.Settings package (not served here): application settings kept as
// key/value pairs in a JSON file, so they persist between runs of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>The file the values live in; the host (or a test) may point it elsewhere.</summary>
        public static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "VelbeTo", "settings.json");

        public static ISettings Current { get; } = new FileSettings();

        /// <summary>
        /// Every call ignores fileName and reads or writes the single file at FilePath, unlike the
        /// Settings plugin, which keeps the value in a separate named preferences store when
        /// fileName is given.
        /// </summary>
        class FileSettings : ISettings
        {
            readonly object sync = new object();

            Dictionary<string, JsonElement> Load()
            {
                if (!File.Exists(FilePath))
                    return new Dictionary<string, JsonElement>();
                return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    ?? new Dictionary<string, JsonElement>();
            }

            void Save(Dictionary<string, JsonElement> values)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }

            public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
            {
                lock (sync)
                {
                    return Load().TryGetValue(key, out var value) ? value.Deserialize<T>() : defaultValue;
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
            {
                lock (sync)
                {
                    var values = Load();
                    values[key] = JsonSerializer.SerializeToElement(value);
                    Save(values);
                    return true;
                }
            }
        }
    }
}
