// Stand-in for Xamarin.Forms (no screen): the XAML compilation attribute (the stand-in always loads XAML at run time).
namespace Xamarin.Forms.Xaml;

public enum XamlCompilationOptions { Skip = 1, Compile }

public sealed class XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) : Attribute
{
    public XamlCompilationOptions XamlCompilationOptions { get; } = xamlCompilationOptions;
}
