// Stand-in for Xamarin.Forms (no screen): XAML loading errors.
namespace Xamarin.Forms.Xaml;

public class XamlParseException(string message) : Exception(message);
