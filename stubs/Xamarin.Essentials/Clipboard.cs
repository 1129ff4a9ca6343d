// Stand-in for Xamarin.Essentials (the device): the clipboard, kept in memory.
namespace Xamarin.Essentials;

public static class Clipboard
{
    static string _text;

    public static Task<string> GetTextAsync() => Task.FromResult(_text);
    public static Task SetTextAsync(string text) => Task.FromResult(_text = text);
}
