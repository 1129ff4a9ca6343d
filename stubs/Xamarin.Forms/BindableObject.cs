// Stand-in for Xamarin.Forms (no screen): bindable properties and objects: values, priorities and bindings.
using System.Reflection;
using System.Runtime.CompilerServices;
using static System.Globalization.CultureInfo;

namespace Xamarin.Forms;

/// <summary>
/// There are only three modes here, whereas Xamarin.Forms also has OneWayToSource and OneTime.
/// </summary>
public enum BindingMode { Default, TwoWay, OneWay }

public sealed class BindableProperty
{
    internal Action<BindableObject, object, object> Changed;
    internal Func<BindableObject, object> Creator;
    internal object DefaultValue;
    internal BindingMode Mode;
    public string PropertyName { get; private init; }
    public Type ReturnType { get; private init; }

    /// <summary>
    /// Unlike Xamarin.Forms, Create here takes no validateValue, propertyChanging or coerceValue
    /// callbacks, and it ignores declaringType.
    /// </summary>
    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
        Action<BindableObject, object, object> propertyChanged = null, Func<BindableObject, object> defaultValueCreator = null) =>
        new() { PropertyName = propertyName, ReturnType = returnType, DefaultValue = BindableObject.TryConvert(ref defaultValue, returnType) ? defaultValue : Activator.CreateInstance(returnType),
            Mode = defaultBindingMode, Changed = propertyChanged, Creator = defaultValueCreator };

    public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null) => Create(propertyName, returnType, declaringType, defaultValue);
}

public abstract class BindableObject : INotifyPropertyChanged
{
    public static readonly BindableProperty BindingContextProperty = Of<object>("BindingContext");
    readonly Dictionary<BindableProperty, Slot> _values = new();
    internal object _inherited;
    object _lastContext;

    public event PropertyChangedEventHandler PropertyChanged;

    public object BindingContext { get => _values.TryGetValue(BindingContextProperty, out var s) && s.Pri > 0 ? s.Value : _inherited; set => SetValue(BindingContextProperty, value); }

    public object GetValue(BindableProperty property) => property == BindingContextProperty ? BindingContext : At(property).Value;
    public void SetValue(BindableProperty property, object value) => Set(property, value, 2, true, true);
    public void SetBinding(BindableProperty targetProperty, Binding binding) => At(targetProperty).Bind(binding);

    protected virtual void OnBindingContextChanged() { }
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new(propertyName));

    internal static BindableProperty Of<T>(string name, object defaultValue = null, BindingMode mode = BindingMode.OneWay, Action<BindableObject, object, object> changed = null) =>
        BindableProperty.Create(name, typeof(T), null, defaultValue, mode, changed);

    // The Command and CommandParameter of the controls that run a command.
    internal static readonly BindableProperty Cmd = Of<ICommand>("Command"), Arg = Of<object>("CommandParameter");

    internal void RunCommand()
    {
        if (GetValue(Cmd) is ICommand c && c.CanExecute(GetValue(Arg))) c.Execute(GetValue(Arg));
    }

    // pri: 0 default, 1 style, 2 local or binding; push: to a TwoWay binding's source.
    internal void Set(BindableProperty p, object value, int pri, bool push, bool clearOneWay = false)
    {
        var s = At(p);
        if (pri < s.Pri) return;
        if (clearOneWay && s.B != null && !s.TwoWay) s.Bind(null);
        if (!TryConvert(ref value, p.ReturnType)) value ??= p.DefaultValue;
        var old = GetValue(p);
        s.Pri = pri;
        if (p == BindingContextProperty)
        {
            s.Value = value;
            ContextCheck();
        }
        else if (!Equals(old, value))
        {
            s.Value = value;
            p.Changed?.Invoke(this, old, value);
            OnPropertyChanged(p.PropertyName);
            if (push) s.Push();
        }
    }

    internal void Reset(BindableProperty p, int pri)
    {
        if (!_values.TryGetValue(p, out var s) || s.Pri != pri) return;
        s.Pri = 0;
        Set(p, p.DefaultValue, 0, false);
    }

    internal void Inherit(object context)
    {
        _inherited = context;
        if (_values.TryGetValue(BindingContextProperty, out var s)) s.Apply();
        ContextCheck();
    }

    internal void ApplyBindings(bool withContext)
    {
        foreach (var (p, s) in _values.ToArray())
            if (s.B != null && (withContext || p != BindingContextProperty)) s.Apply();
    }

    internal void ContextCheck()
    {
        var context = BindingContext;
        if (ReferenceEquals(context, _lastContext)) return;
        _lastContext = context;
        ApplyBindings(false);
        OnPropertyChanged(nameof(BindingContext));
        OnBindingContextChanged();
        Propagate(context);
    }

    internal virtual void Propagate(object context) { }

    // Invariant culture; "" is null for a nullable or non-string reference type.
    internal static bool TryConvert(ref object value, Type type)
    {
        if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        if (type.IsInstanceOfType(value)) return true;
        var t = Nullable.GetUnderlyingType(type) ?? type;
        try
        {
            var op = t.GetMethod("op_Implicit", [value.GetType()]);
            value = op?.ReturnType == t ? op.Invoke(null, [value])
                : value is "" && (t != type || !t.IsValueType) ? null
                : t == typeof(string) ? Convert.ToString(value, InvariantCulture)
                : t.IsEnum ? (value is string e ? Enum.Parse(t, e, true) : Enum.ToObject(t, value))
                : Convert.ChangeType(value, t, InvariantCulture);
            return true;
        }
        catch
        {
            return false;
        }
    }

    Slot At(BindableProperty p) => _values.TryGetValue(p, out var s) ? s : _values[p] = new(this, p) { Value = p.Creator?.Invoke(this) ?? p.DefaultValue };

    sealed class Slot(BindableObject target, BindableProperty p)
    {
        public object Value;
        public int Pri;
        public Binding B;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> _hooks = new();
        object _source;
        PropertyInfo _prop;

        public bool TwoWay => (B.Mode == BindingMode.Default ? p.Mode : B.Mode) == BindingMode.TwoWay;

        public void Bind(Binding binding)
        {
            B = binding;
            Apply();
        }

        // Source to target, re-applied when an object on the path notifies.
        public void Apply()
        {
            foreach (var (n, h) in _hooks) n.PropertyChanged -= h;
            _hooks.Clear();
            _prop = null;
            if (B == null) return;
            var value = B.Source switch
            {
                null => p == BindingContextProperty ? target._inherited : target.BindingContext,
                RelativeBindingSource r => r.Resolve(target),
                var x => x,
            };
            var found = true;
            // Only dotted property names are followed, so an indexer part such as Items[0] is
            // never found here; Xamarin.Forms bindings do resolve indexers.
            foreach (var part in (B.Path ?? "").Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (value is INotifyPropertyChanged n)
                {
                    PropertyChangedEventHandler h = (_, e) => { if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == part) Apply(); };
                    n.PropertyChanged += h;
                    _hooks.Add((n, h));
                }
                _source = value;
                _prop = value?.GetType().GetProperties().FirstOrDefault(q => q.Name == part && q.GetIndexParameters().Length == 0);
                if (!(found = _prop != null)) break;
                value = _prop.GetValue(value);
            }
            // The converter always gets a null parameter and the invariant culture here, as does
            // ConvertBack below; Xamarin.Forms passes the binding's ConverterParameter.
            if (found && B.Converter != null) value = B.Converter.Convert(value, p.ReturnType, null, InvariantCulture);
            value = !found ? B.FallbackValue ?? p.DefaultValue : value == null && B.TargetNullValue != null ? B.TargetNullValue
                : B.StringFormat != null ? string.Format(InvariantCulture, B.StringFormat, value) : value;
            if (TryConvert(ref value, p.ReturnType)) target.Set(p, value, 2, false);
        }

        public void Push()
        {
            if (_prop?.CanWrite != true || !TwoWay) return;
            var value = target.GetValue(p);
            if (B.Converter != null) value = B.Converter.ConvertBack(value, _prop.PropertyType, null, InvariantCulture);
            if (TryConvert(ref value, _prop.PropertyType)) _prop.SetValue(_source, value);
        }
    }
}
