// Stand-in for Xamarin.Forms (no screen): the application, pages and the navigation stack.
namespace Xamarin.Forms;

public interface INavigation
{
    IReadOnlyList<Page> NavigationStack { get; }
    Task PushAsync(Page page);
    Task<Page> PopAsync();
}

public class Application : Element
{
    ResourceDictionary _resources;
    Page _mainPage;

    public Application() => Current = this;

    public static Application Current { get; set; }
    public ResourceDictionary Resources { get => _resources ??= new(); set => _resources = value; }
    public Page MainPage { get => _mainPage; set => Swap(ref _mainPage, value); }

    internal override ResourceDictionary OwnResources => _resources;
}

public class Page : VisualElement
{
    public static readonly BindableProperty TitleProperty = Of<string>("Title"), IsBusyProperty = Of<bool>("IsBusy");

    // Answers DisplayAlert (page, title, message, accept or null, cancel); set by the host and tests.
    public static Func<Page, string, string, string, string, Task<bool>> AlertHandler { get; set; }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }

    public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);
    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => AlertHandler?.Invoke(this, title, message, accept, cancel) ?? Task.FromResult(false);
}

[ContentProperty("Content")]
public class ContentPage : Page
{
    View _content;

    public View Content { get => _content; set => Swap(ref _content, value); }
}

[ContentProperty("Children")]
public abstract class MultiPage<T> : Page where T : Page
{
    T _current;

    protected MultiPage() => Children = new ElementCollection<T>(this);

    public event EventHandler CurrentPageChanged;

    public IList<T> Children { get; }

    public T CurrentPage
    {
        get => _current ?? Children.FirstOrDefault();
        set
        {
            _current = value;
            OnPropertyChanged();
            CurrentPageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

public class TabbedPage : MultiPage<Page> { }

// The stack is the logical children, root first.
public class NavigationPage : Page, INavigation
{
    public NavigationPage() { }

    public NavigationPage(Page root) => PushAsync(root);

    public event EventHandler<NavigationEventArgs> Pushed, Popped;

    public Page CurrentPage => (Page)LogicalChildren.LastOrDefault();
    public Page RootPage => (Page)LogicalChildren.FirstOrDefault();
    public Color BarBackgroundColor { get; set; }
    public Color BarTextColor { get; set; }
    IReadOnlyList<Page> INavigation.NavigationStack => LogicalChildren.Cast<Page>().ToList();

    public Task PushAsync(Page page)
    {
        Adopt(page);
        Pushed?.Invoke(this, new NavigationEventArgs(page));
        return Task.CompletedTask;
    }

    public Task<Page> PopAsync()
    {
        var page = LogicalChildren.Count > 1 ? CurrentPage : null;
        Drop(page);
        if (page != null) Popped?.Invoke(this, new NavigationEventArgs(page));
        return Task.FromResult(page);
    }
}
