// Stand-in for Xamarin.Essentials (the device): preferences, kept in preferences.json in the app data folder (read on every Get).
using System.Globalization;
using System.Text.Json;

namespace Xamarin.Essentials;

public static class Preferences
{
    static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

    static Dictionary<string, string> Load() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : [];

    public static T Get<T>(string key, T defaultValue) => Load().TryGetValue(key, out var v) ? (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : defaultValue;

    // null removes the key.
    public static void Set<T>(string key, T value)
    {
        var values = Load();
        values.Remove(key);
        if (value != null)
            values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
    }
}
