// Stand-in for Xamarin.Forms (no screen): the application, pages and the navigation stack.
namespace Xamarin.Forms;

public interface INavigation
{
    Task PushAsync(Page page);
    Task<Page> PopAsync();
}

public class Application : Element
{
    Page _mainPage;

    public Application() => Current = this;

    public static Application Current { get; set; }
    public Page MainPage { get => _mainPage; set => Swap(ref _mainPage, value); }
}

public class Page : VisualElement
{
    public static readonly BindableProperty TitleProperty = Of<string>("Title"), IsBusyProperty = Of<bool>("IsBusy");

    // Answers DisplayAlert (page, title, message, accept or null, cancel); set by the host and tests.
    public static Func<Page, string, string, string, string, Task<bool>> AlertHandler { get; set; }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

    public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);
    /// <summary>
    /// With no AlertHandler set, this completes at once with false, while Xamarin.Forms waits for
    /// the user's choice.
    /// </summary>
    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => AlertHandler?.Invoke(this, title, message, accept, cancel) ?? Task.FromResult(false);
}

[ContentProperty("Content")]
public class ContentPage : Page
{
    View _content;

    public View Content { get => _content; set => Swap(ref _content, value); }
}

[ContentProperty("Children")]
public class TabbedPage : Page
{
    public TabbedPage() => Children = new ElementCollection<Page>(this);

    public IList<Page> Children { get; }
}

// The stack is the logical children, root first.
public class NavigationPage : Page, INavigation
{
    public event EventHandler<NavigationEventArgs> Popped;

    public Page CurrentPage => (Page)LogicalChildren.LastOrDefault();
    public Color BarBackgroundColor { get; set; }
    public Color BarTextColor { get; set; }

    public Task PushAsync(Page page)
    {
        Adopt(page);
        return Task.CompletedTask;
    }

    public Task<Page> PopAsync()
    {
        var page = LogicalChildren.Count > 1 ? CurrentPage : null;
        Drop(page);
        if (page != null) Popped?.Invoke(this, new(page));
        return Task.FromResult(page);
    }
}
