// Stand-in for Xamarin.Forms (no screen): name scopes that hold x:Name'd objects.
namespace Xamarin.Forms.Internals;

public interface INameScope
{
    object FindByName(string name);
    void RegisterName(string name, object scopedElement);
}

public class NameScope : INameScope
{
    public static readonly BindableProperty NameScopeProperty = BindableObject.Of<INameScope>("NameScope");
    readonly Dictionary<string, object> _names = new();

    object INameScope.FindByName(string name) => _names.GetValueOrDefault(name);
    /// <summary>
    /// A repeated name replaces the earlier object here, while Xamarin.Forms throws an
    /// ArgumentException.
    /// </summary>
    void INameScope.RegisterName(string name, object scopedElement) => _names[name] = scopedElement;

    public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
    public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);
}
