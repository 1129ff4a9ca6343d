// Stand-in for Xamarin.Forms (no screen): run-time XAML loading entry points.
using System.Collections.Concurrent;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml;

public static class Extensions
{
    // Per assembly: x:Class -> root element of its embedded .xaml.
    static readonly ConcurrentDictionary<Assembly, Dictionary<string, XElement>> _classes = new();

    public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) => view.Load(_classes.GetOrAdd(callingType.Assembly, a => a.GetManifestResourceNames()
        .Where(n => n.EndsWith(".xaml")).Select(n => Xml(a, n)).GroupBy(x => (string)x.Attribute(XamlLoader.X + "Class") ?? "").ToDictionary(g => g.Key, g => g.First()))
        .GetValueOrDefault(callingType.FullName) ?? throw new XamlParseException("No XAML for x:Class " + callingType.FullName));

    public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml) => view.Load(XDocument.Parse(xaml).Root);

    internal static XElement Xml(Assembly asm, string name) => XDocument.Load(asm.GetManifestResourceStream(name)).Root;

    static TXaml Load<TXaml>(this TXaml view, XElement xml) => (TXaml)XamlLoader.Load(view, xml, null);
}
