// Stand-in for Prism: navigation parameters, also read from a query string ("a=1&b=x").
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
        public NavigationParameters()
        {
        }

        public NavigationParameters(string query)
        {
            foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                this[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : null;
            }
        }

        IEnumerable<string> INavigationParameters.Keys => Keys;
        object INavigationParameters.this[string key] => TryGetValue(key, out var v) ? v : null;

        public T GetValue<T>(string key) => TryGetValue<T>(key, out var value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (!TryGetValue(key, out var v))
                return false;
            var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (v is T same)
                value = same;
            else if (v != null)
                value = (T)(t.IsEnum ? Enum.Parse(t, v.ToString()) : Convert.ChangeType(v, t, CultureInfo.InvariantCulture));
            return true;
        }
    }
}
