// Stand-in for Xamarin.Forms (no screen): bindable properties and objects: values, priorities and bindings.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms;

public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

public sealed class BindableProperty
{
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate object CreateDefaultValueDelegate(BindableObject bindable);

    internal BindingPropertyChangedDelegate Changed;
    internal CreateDefaultValueDelegate Creator;
    public string PropertyName { get; private init; }
    public Type ReturnType { get; private init; }
    public Type DeclaringType { get; private init; }
    public object DefaultValue { get; private init; }
    public BindingMode DefaultBindingMode { get; private init; }

    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
        BindingPropertyChangedDelegate propertyChanged = null, CreateDefaultValueDelegate defaultValueCreator = null)
    {
        if (!BindableObject.TryConvert(ref defaultValue, returnType)) defaultValue = Activator.CreateInstance(returnType);
        return new() { PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue, DefaultBindingMode = defaultBindingMode, Changed = propertyChanged, Creator = defaultValueCreator };
    }

    public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
        BindingPropertyChangedDelegate propertyChanged = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
        Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged, defaultValueCreator);
}

public abstract class BindableObject : INotifyPropertyChanged
{
    public static readonly BindableProperty BindingContextProperty = Of<object>("BindingContext");
    readonly Dictionary<BindableProperty, Slot> _values = new();
    internal object _inherited;
    object _lastContext;

    public event PropertyChangedEventHandler PropertyChanged;
    public event EventHandler BindingContextChanged;

    public object BindingContext { get => _values.TryGetValue(BindingContextProperty, out var s) && s.Pri > 0 ? s.Value : _inherited; set => SetValue(BindingContextProperty, value); }

    public object GetValue(BindableProperty property) => property == BindingContextProperty ? BindingContext : At(property).Value;
    public void SetValue(BindableProperty property, object value) => Set(property, value, 2, true, true);
    public void ClearValue(BindableProperty property) => Reset(property, 2);
    public void SetBinding(BindableProperty targetProperty, BindingBase binding) => At(targetProperty).Bind(this, targetProperty, binding as Binding);

    protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    internal static BindableProperty Of<T>(string name, object defaultValue = null, BindingMode mode = BindingMode.OneWay, BindableProperty.BindingPropertyChangedDelegate changed = null) =>
        BindableProperty.Create(name, typeof(T), null, defaultValue, mode, propertyChanged: changed);

    internal static void Run(ICommand command, object parameter)
    {
        if (command?.CanExecute(parameter) == true) command.Execute(parameter);
    }

    // pri: 0 default, 1 style, 2 local or binding; push: to a TwoWay/OneWayToSource binding's source.
    internal void Set(BindableProperty p, object value, int pri, bool push, bool clearOneWay = false)
    {
        var s = At(p);
        if (pri < s.Pri) return;
        if (clearOneWay && s.B != null && s.Mode(p) is BindingMode.OneWay or BindingMode.OneTime) s.Bind(this, p, null);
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
            if (push) s.Push(this, p);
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
        if (_values.TryGetValue(BindingContextProperty, out var s)) s.Apply(this, BindingContextProperty);
        ContextCheck();
    }

    internal void ApplyBindings(bool withContext)
    {
        foreach (var (p, s) in _values.ToArray())
            if (s.B != null && (withContext || p != BindingContextProperty)) s.Apply(this, p);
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
            var op = t.GetMethod("op_Implicit", new[] { value.GetType() });
            value = op?.ReturnType == t ? op.Invoke(null, new[] { value })
                : value is "" && (t != type || !t.IsValueType) ? null
                : t == typeof(string) ? Convert.ToString(value, CultureInfo.InvariantCulture)
                : t.IsEnum ? (value is string e ? Enum.Parse(t, e, true) : Enum.ToObject(t, value))
                : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    Slot At(BindableProperty p)
    {
        if (!_values.TryGetValue(p, out var s)) _values[p] = s = new Slot { Value = p.Creator?.Invoke(this) ?? p.DefaultValue };
        return s;
    }

    sealed class Slot
    {
        public object Value;
        public int Pri;
        public Binding B;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> _hooks = new();
        object _source;
        PropertyInfo _prop;

        public BindingMode Mode(BindableProperty p) => B.Mode == BindingMode.Default ? p.DefaultBindingMode : B.Mode;

        public void Bind(BindableObject target, BindableProperty p, Binding binding)
        {
            B = binding;
            Apply(target, p);
        }

        // Source to target, re-applied when an object on the path notifies.
        public void Apply(BindableObject target, BindableProperty p)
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
            foreach (var part in (B.Path ?? "").Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (value is INotifyPropertyChanged n)
                {
                    PropertyChangedEventHandler h = (_, e) => { if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == part) Apply(target, p); };
                    n.PropertyChanged += h;
                    _hooks.Add((n, h));
                }
                _source = value;
                _prop = value?.GetType().GetProperties().FirstOrDefault(q => q.Name == part && q.GetIndexParameters().Length == 0);
                if (!(found = _prop != null)) break;
                value = _prop.GetValue(value);
            }
            if (Mode(p) == BindingMode.OneWayToSource)
            {
                Push(target, p);
                return;
            }
            if (found && B.Converter != null) value = B.Converter.Convert(value, p.ReturnType, B.ConverterParameter, CultureInfo.InvariantCulture);
            value = !found ? B.FallbackValue ?? p.DefaultValue : value == null && B.TargetNullValue != null ? B.TargetNullValue
                : B.StringFormat != null ? string.Format(CultureInfo.InvariantCulture, B.StringFormat, value) : value;
            if (TryConvert(ref value, p.ReturnType)) target.Set(p, value, 2, false);
        }

        public void Push(BindableObject target, BindableProperty p)
        {
            if (_prop?.CanWrite != true || Mode(p) is not (BindingMode.TwoWay or BindingMode.OneWayToSource)) return;
            var value = target.GetValue(p);
            if (B.Converter != null) value = B.Converter.ConvertBack(value, _prop.PropertyType, B.ConverterParameter, CultureInfo.InvariantCulture);
            if (TryConvert(ref value, _prop.PropertyType)) _prop.SetValue(_source, value);
        }
    }
}
