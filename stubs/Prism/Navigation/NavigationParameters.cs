// Stand-in for Prism: the parameters a page is opened with, also read from a query string ("a=1&b=x").
using System.Globalization;

namespace Prism.Navigation;

public interface INavigationParameters
{
    T GetValue<T>(string key);
}

public class NavigationParameters : Dictionary<string, object>, INavigationParameters
{
    public NavigationParameters()
    {
    }

    public NavigationParameters(string query)
    {
        foreach (var pair in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = pair.Split('=', 2);
            this[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : null;
        }
    }

    // Missing or null: default; else converted to T (or the type T makes nullable).
    public T GetValue<T>(string key) => !TryGetValue(key, out var v) || v == null ? default
        : v is T t ? t : (T)Convert.ChangeType(v, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
}
