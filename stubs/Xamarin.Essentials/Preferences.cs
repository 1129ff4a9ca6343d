// Stand-in for Xamarin.Essentials (the device): preferences, kept in preferences.json in the app data folder.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);
        public static double Get(string key, double defaultValue) => Read(key, defaultValue);
        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value);
        public static void Set(string key, int value) => Write(key, value);
        public static void Set(string key, double value) => Write(key, value);
        public static void Remove(string key) => Write(key, null);
        public static void Clear() => Save(new Dictionary<string, string>());

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        private static void Save(Dictionary<string, string> values) => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));

        private static T Read<T>(string key, T defaultValue) => Load().TryGetValue(key, out var v)
            ? (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

        private static void Write(string key, object value)
        {
            var values = Load();
            values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (value == null)
                values.Remove(key);
            Save(values);
        }
    }
}
