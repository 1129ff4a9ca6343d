// Stand-in for Xamarin.Forms (no screen): run-time XAML loading entry points.
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml;

public static class Extensions
{
    // Per assembly: x:Class -> manifest resource name of its .xaml.
    static readonly ConcurrentDictionary<Assembly, Dictionary<string, string>> _classes = new();

    public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
    {
        var asm = callingType.Assembly;
        var map = _classes.GetOrAdd(asm, a => a.GetManifestResourceNames().Where(n => n.EndsWith(".xaml"))
            .Select(n => (Name: n, Class: Xml(a, n).Attribute(XamlLoader.X + "Class")?.Value)).Where(x => x.Class != null).DistinctBy(x => x.Class).ToDictionary(x => x.Class, x => x.Name));
        XamlLoader.Load(view, map.TryGetValue(callingType.FullName, out var name) ? Xml(asm, name) : throw new XamlParseException("No XAML for x:Class " + callingType.FullName), null);
        return view;
    }

    public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
    {
        XamlLoader.Load(view, XDocument.Parse(xaml).Root, null);
        return view;
    }

    internal static XElement Xml(Assembly asm, string name) => XDocument.Load(asm.GetManifestResourceStream(name)).Root;
}
