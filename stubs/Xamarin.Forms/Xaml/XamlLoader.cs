// Stand-in for Xamarin.Forms (no screen): builds the object tree of a XAML document at run time.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xamarin.Forms.Internals;
using static System.Globalization.CultureInfo;

namespace Xamarin.Forms.Xaml;

sealed class XamlLoader
{
    internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
    const string Xf = "http://xamarin.com/schemas/2014/forms", Tk = "http://xamarin.com/schemas/2020/toolkit", Clr = "clr-namespace:";
    const BindingFlags Static = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
    // One markup extension argument: [Key=] and a 'quoted', {nested} or plain value.
    static readonly Regex Arg = new(@"\G\s*(?:(\w+)\s*=)?\s*('[^']*'|\{(?>[^{}]|\{(?<d>)|\}(?<-d>))*(?(d)(?!))\}|[^,]*?)\s*(?:,|$)");
    static readonly ConcurrentDictionary<string, Type> _types = new();
    readonly object _root;
    readonly XamlLoader _outer;
    readonly INameScope _names = new NameScope();

    XamlLoader(object root, XamlLoader outer) => (_root, _outer) = (root, outer);

    internal static object Load(object root, XElement e, Node up) => new XamlLoader(root, null).Scoped(root, e, up);

    // Fills o from e (o null: creates it); o gets this loader's name scope.
    object Scoped(object o, XElement e, Node up)
    {
        o = o == null ? Create(e, up) : Fill(o, e, up, null);
        (o as BindableObject)?.SetValue(NameScope.NameScopeProperty, _names);
        return o;
    }

    object Create(XElement e, Node up)
    {
        var t = TypeOf(e);
        if (t.IsSubclassOf(typeof(ElementTemplate)))
        {
            var child = e.Elements().Single();
            return Activator.CreateInstance(t, (Func<object>)(() => new XamlLoader(_root, this).Scoped(null, child, up)));
        }
        if (e.Attribute("Source") is { } src && t == typeof(ResourceDictionary))
        {
            var suffix = "." + src.Value.TrimStart('/').Replace('/', '.');
            var (asm, name) = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetManifestResourceNames().Where(r => r.EndsWith(suffix)).Select(r => (a, r))).FirstOrDefault();
            return Load(new ResourceDictionary(), asm != null ? Extensions.Xml(asm, name) : throw new XamlParseException("No resource " + src.Value), up);
        }
        if (!e.HasElements && e.Value.Trim() != "")
            return Convert(e.Value.Trim(), t, e, up);
        // Without a parameterless constructor (Style): the [Parameter] arguments come from the attributes.
        var ctor = t.IsValueType ? null : t.GetConstructors().MinBy(c => c.GetParameters().Length);
        var ps = ctor?.GetParameters() ?? [];
        var args = ps.Select(p => p.GetCustomAttribute<ParameterAttribute>().Name).ToList();
        return Fill(ctor == null ? Activator.CreateInstance(t) : ctor.Invoke(ps.Select((p, i) => Fit(Value(e.Attribute(args[i]).Value, e, up), p.ParameterType, e, up)).ToArray()), e, up, args);
    }

    object Fill(object o, XElement e, Node up, List<string> used)
    {
        var n = new Node(o, up);
        // As in XF, X.Resources comes first: the element's own attributes may use its resources.
        void Properties(bool resources)
        {
            foreach (var c in e.Elements().Where(c => c.Name.LocalName.Contains('.') && c.Name.LocalName.EndsWith(".Resources") == resources))
                Apply(o, Member(o, c.Name, c), c.Elements().ToList(), n);
        }
        Properties(true);
        foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && used?.Contains(a.Name.LocalName) != true))
        {
            var ns = a.Name.NamespaceName;
            if (a.Name == X + "Name")
            {
                _names.RegisterName(a.Value, o);
                if (o is Element el)
                    el.StyleId = a.Value;
                else
                    o.GetType().GetProperty("Name")?.SetValue(o, a.Value);
            }
            else if (ns is "" or Xf or Tk || ns.StartsWith(Clr))
                Set(o, Member(o, a.Name, e), Value(a.Value, e, n), e, n);
        }
        Properties(false);
        var cp = o is ResourceDictionary ? null : o.GetType().GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;
        Apply(o, cp == null ? null : Member(o, cp, e), e.Elements().Where(c => !c.Name.LocalName.Contains('.')).ToList(), n);
        return o;
    }

    // A child the property's type takes is set; else each child is added to the collection.
    void Apply(object o, Prop m, List<XElement> kids, Node n)
    {
        if (kids.Count == 0)
            return;
        var col = m == null ? o : null;
        if (col == null && IsCollection(m.Type) && !(kids.Count == 1 && m.Type.IsAssignableFrom(TypeOf(kids[0]))))
        {
            col = m.Pi != null ? m.Pi.GetValue(o) : ((BindableObject)o).GetValue(m.Bp);
            if (col == null)
                Set(o, m, col = Activator.CreateInstance(m.Type), null, n);
        }
        if (col == null)
            Set(o, m, Create(kids.Single(), n), kids[0], n);
        else
            foreach (var k in kids)
            {
                var v = Create(k, n);
                if (col is not ResourceDictionary rd)
                    ((dynamic)col).Add((dynamic)v);
                else if (k.Attribute(X + "Key") is { } key)
                    rd.Add(key.Value, v);
                else if (v is Style s)
                    rd.Add(s);
                else
                    rd.MergedDictionaries.Add((ResourceDictionary)v);
            }
    }

    static bool IsCollection(Type t) => t == typeof(ResourceDictionary) || t.GetInterfaces().Append(t).Any(i => i == typeof(IList) || i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));

    // "P", "Owner.P" (the object's own property) or an attached "Owner.P" (Owner.PProperty).
    static Prop Member(object o, XName name, XElement e)
    {
        var (local, t) = (name.LocalName, o.GetType());
        var dot = local.LastIndexOf('.');
        var p = local.Substring(dot + 1);
        var owner = dot < 0 ? t : Resolve(name.Namespace == XNamespace.None ? e.GetDefaultNamespace().NamespaceName : name.NamespaceName, local.Remove(dot));
        var (pi, bp, ev) = owner.IsAssignableFrom(t) ? (t.GetProperties().FirstOrDefault(x => x.Name == p), Bp(t, p), t.GetEvent(p)) : (null, Bp(owner, p), null);
        return pi != null || bp != null || ev != null ? new(pi?.PropertyType ?? bp?.ReturnType, pi, bp, ev) : throw new XamlParseException($"No property {local} on {t}");
    }

    static BindableProperty Bp(Type t, string name) => t.GetField(name + "Property", Static)?.GetValue(null) as BindableProperty;

    void Set(object o, Prop m, object v, XElement e, Node n)
    {
        if (m.Ev != null)
            m.Ev.AddEventHandler(o, Delegate.CreateDelegate(m.Ev.EventHandlerType, _root, (string)v));
        else if (v is Binding b && m.Bp != null)
            ((BindableObject)o).SetBinding(m.Bp, b);
        else if (m.Pi?.CanWrite == true)
            m.Pi.SetValue(o, Fit(v, o is Setter { Property: not null } s && m.Pi.Name == "Value" ? s.Property.ReturnType : m.Type, e, n));
        else
            ((BindableObject)o).SetValue(m.Bp, Fit(v, m.Type, e, n));
    }

    object Value(string s, XElement e, Node n) => !s.StartsWith('{') ? s : s.StartsWith("{}") ? s.Substring(2) : Markup(s, e, n);

    // {Binding ...}, {StaticResource key}, {x:Reference name}, {x:Static T.Member}, {RelativeSource Mode}.
    object Markup(string s, XElement e, Node n)
    {
        var m = Regex.Match(s, @"^\{([^\s}]+)\s*(.*)\}$", RegexOptions.Singleline);
        var args = Arg.Matches(m.Groups[2].Value).Where(a => a.Length > 0).Select(a => (Key: a.Groups[1].Success ? a.Groups[1].Value : "Path",
            Value: a.Groups[2].Value.StartsWith('\'') ? a.Groups[2].Value[1..^1] : Value(a.Groups[2].Value, e, n))).ToList();
        var first = args.FirstOrDefault().Value as string;
        // Only Binding, StaticResource, x:Reference, x:Static and RelativeSource are understood
        // here. Any other extension, such as DynamicResource or x:Type, ends in a
        // XamlParseException, while Xamarin.Forms supports them.
        return m.Groups[1].Value.Split(':').Last() switch
        {
            "Binding" => args.Aggregate(new Binding(), (b, a) =>
            {
                Set(b, Member(b, a.Key, e), a.Value, e, n);
                return b;
            }),
            "StaticResource" => ResourceDictionary.Find(Chain(n), first),
            "Reference" => Ref(first),
            "Static" => StaticOf(TypeFrom(first.Remove(first.LastIndexOf('.')), e), first.Split('.').Last()),
            "RelativeSource" => StaticOf(typeof(RelativeBindingSource), first),
            _ => null,
        } ?? throw new XamlParseException("Cannot resolve " + s);
    }

    object Ref(string name) => _names.FindByName(name) ?? _outer?.Ref(name);

    static IEnumerable<object> Chain(Node n)
    {
        for (; n != null; n = n.Up)
            yield return n.Obj;
    }

    // v as a value of type t: converted from a string, through an implicit operator, or a number changed.
    object Fit(object v, Type t, XElement e, Node n) => v is string s && !t.IsInstanceOfType(s) ? Convert(s, t, e, n)
        : BindableObject.TryConvert(ref v, t) ? v : throw new XamlParseException($"Cannot convert {v} to {t}");

    object Convert(string s, Type t, XElement e, Node n)
    {
        t = Nullable.GetUnderlyingType(t) ?? t;
        if (t == typeof(string) || t == typeof(object))
            return s;
        s = s.Trim();
        // A part that is not a number becomes 0 here, so a malformed Thickness or Rectangle string
        // loads without error, where the Xamarin.Forms type converters throw.
        var d = s.Split(',').Select(x => x.Trim() == "AutoSize" ? -1 : double.TryParse(x, NumberStyles.Float, InvariantCulture, out var v) ? v : 0).ToArray();
        var dot = s.LastIndexOf('.');
        // Only these four names get sizes here, and those sizes are fixed. In Xamarin.Forms, named
        // font sizes such as Micro or Medium also exist, and their values come from the platform.
        var size = s switch { "Small" => 14, "Subtitle" => 20, "Large" => 22, "Title" => 24, _ => 0d };
        object o = s;
        return t == typeof(double) && size > 0 ? size
            : t == typeof(Type) ? TypeFrom(s, e)
            // Setter.Property: an attached "Owner.P", or P of the Style's TargetType or of the element holding the visual states.
            : t == typeof(BindableProperty) ? Bp(dot >= 0 ? TypeFrom(s.Remove(dot), e) : Chain(n).Select(o => (o as Style)?.TargetType ?? (o as VisualElement)?.GetType()).First(x => x != null), s.Substring(dot + 1))
                ?? throw new XamlParseException("No property " + s)
            : t == typeof(Color) && s.StartsWith('#') ? Color.FromHex(s)
            : t.IsAssignableFrom(typeof(SolidColorBrush)) ? new SolidColorBrush((Color)Convert(s, typeof(Color), e, n))
            : t == typeof(Thickness) ? d.Length == 1 ? new Thickness(d[0]) : d.Length == 2 ? new Thickness(d[0], d[1]) : new Thickness(d[0], d[1], d[2], d[3])
            : t == typeof(Rectangle) ? new Rectangle(d[0], d[1], d[2], d[3])
            : t == typeof(GridLength) ? Length(s)
            : t == typeof(RowDefinitionCollection) ? Definitions(new RowDefinitionCollection(), s, x => new RowDefinition { Height = x })
            : t == typeof(ColumnDefinitionCollection) ? Definitions(new ColumnDefinitionCollection(), s, x => new ColumnDefinition { Width = x })
            : t.IsAssignableFrom(typeof(FileImageSource)) ? new FileImageSource { File = s }
            : BindableObject.TryConvert(ref o, t) ? o : StaticOf(t, s);
    }

    static List<T> Definitions<T>(List<T> list, string s, Func<GridLength, T> make)
    {
        list.AddRange(s.Split(',').Select(x => make(Length(x.Trim()))));
        return list;
    }

    static GridLength Length(string s) => s == "Auto" ? GridLength.Auto
        : s.EndsWith('*') ? new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), InvariantCulture), GridUnitType.Star) : new GridLength(double.Parse(s, InvariantCulture));

    static object StaticOf(Type t, string name) => t.GetField(name, Static)?.GetValue(null) ?? t.GetProperty(name, Static)?.GetValue(null)
        ?? throw new XamlParseException($"No {name} in {t}");

    static Type TypeFrom(string s, XElement e)
    {
        var i = s.IndexOf(':');
        return Resolve((i < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(s.Remove(i))).NamespaceName, s.Substring(i + 1));
    }

    static Type TypeOf(XElement e) => e.Name.Namespace == X ? Type.GetType("System." + e.Name.LocalName) : Resolve(e.Name.NamespaceName, e.Name.LocalName);

    static Type Resolve(string ns, string name) => _types.GetOrAdd(ns + "|" + name, _ =>
    {
        var p = ns.Replace(Clr, "").Split(";assembly=");
        IEnumerable<Assembly> asm = ns == Xf ? [typeof(Element).Assembly] : ns == Tk ? [Assembly.Load("Xamarin.CommunityToolkit")]
            : p.Length > 1 ? [Assembly.Load(p[1])] : AppDomain.CurrentDomain.GetAssemblies();
        string[] full = ns == Xf ? ["Xamarin.Forms.", "Xamarin.Forms.Shapes."] : [p[0] + "."];
        // For the toolkit namespace, the first public type with that name is taken, whatever its
        // CLR namespace. Xamarin.Forms looks only in the namespaces that XmlnsDefinition
        // attributes map to that XML namespace.
        return asm.SelectMany(a => ns == Tk ? a.GetTypes().Where(x => x.IsPublic && x.Name == name) : full.Select(f => a.GetType(f + name))).FirstOrDefault(x => x != null)
            ?? throw new XamlParseException($"Type {name} not found in {ns}");
    });

    internal sealed record Node(object Obj, Node Up);

    sealed record Prop(Type Type, PropertyInfo Pi, BindableProperty Bp, EventInfo Ev);
}
