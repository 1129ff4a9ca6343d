// The host: the part a phone's platform project plays (LoadApplication(new App())), with a terminal for a screen.
// It is also the UI thread: the app's continuations run one at a time from its queue, as on a phone.
using BelneRel.XF;
using BelneRel.XF.Controls;
using Prism.Navigation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using static System.Console;

namespace BelneRel.Console;

/// <summary>
/// Drives the app from typed commands. As the installed SynchronizationContext, Post only queues
/// callbacks, so awaits inside the app resume when Run drains the queue. Each command becomes an
/// action that goes through the same queue, and the current page is redrawn when the queue is
/// empty.
/// </summary>
public sealed class Program : SynchronizationContext
{
    /// <summary>
    /// Holds both the commands and the posted continuations, in arrival order; only Run takes items
    /// out.
    /// </summary>
    private static readonly BlockingCollection<Action> _queue = new();
    /// <summary>
    /// The numbered items from the last Show, so command number N is entry N-1: the element and its
    /// list-like owner, or null when the element stands alone.
    /// </summary>
    private static readonly List<(Element, Element)> _items = new();

    public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

    public static void Main()
    {
        // Installed before the App is created, so continuations started in the App constructor
        // come back to this queue.
        SetSynchronizationContext(new Program());
        // Answers true only when there is an accept button and the typed reply equals it or "yes",
        // ignoring case. For example, accept "Delete" with reply "delete" gives true, and "no"
        // gives false; a plain message with a null accept always gives false.
        Page.AlertHandler = (page, title, message, accept, cancel) =>
        {
            WriteLine($"ALERT: {title}: {message}");
            return Task.FromResult(accept != null && new[] { accept, "yes" }.Contains(Read($"  {accept} / {cancel}? "), StringComparer.OrdinalIgnoreCase));
        };
        Xamarin.Essentials.FilePicker.PickHandler = () => Task.FromResult(Read("Path of the cruise file: "));
        // Creating the App inside Run drains its first navigation, so the start page is drawn
        // before the first prompt.
        Run(() => new App());
        var navigation = ((App)Application.Current).NavigationService;
        // Splits into at most three words, so "set 2 big oak" keeps "big oak" as one value. The
        // loop ends at end of input (null) or on "quit"; an empty line gives no words and so
        // prints the help.
        while (Read("> ")?.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries) is { } words and not ["quit", ..])
        {
            // The second word is a 1-based item number: "tap 3" takes _items[2]. A missing,
            // non-numeric or out-of-range number gives (null, null).
            var (e, owner) = _items.ElementAtOrDefault(int.TryParse(words.ElementAtOrDefault(1), out var n) ? n - 1 : -1);
            // "go Sale?SaleID=7" gives target[0] "Sale" and target[1] "SaleID=7"; with no '?' the
            // parameters string is empty.
            var target = string.Join(" ", words.Skip(1)).Split('?', 2);
            // "show" does nothing on purpose, because Run redraws afterwards. "set 2" with no
            // value sets an empty string. A disabled element is refused only when no list owns it,
            // and a null element falls through to the help.
            Action act = words switch
            {
                ["show", ..] => () => { },
                ["go", _, ..] => async () => await navigation.NavigateAsync(target[0], new NavigationParameters(target.ElementAtOrDefault(1) ?? "")),
                ["back", ..] => async () => await navigation.GoBackAsync(),
                ["set", _, .. var value] when e != null => () => Set(e, string.Concat(value)),
                ["tap", ..] when Off(e) && owner == null => () => WriteLine("That is disabled."),
                ["tap", ..] when e != null => () => Tap(e, owner),
                _ => null,
            };
            if (act == null)
            {
                WriteLine("commands: show | set N VALUE | tap N | go NAME?key=value&... | back | quit");
                continue;
            }
            Run(act);
        }
    }

    /// <summary>
    /// Runs the action and everything it posts, catching each failure so the loop continues, then
    /// redraws once.
    /// </summary>
    private static void Run(Action act)
    {
        _queue.Add(act);
        // The 20 ms wait lets continuations posted shortly after the queue empties still run
        // before the redraw; later ones wait for the next command.
        while (_queue.TryTake(out var next, 20))
        {
            try
            {
                next();
            }
            catch (Exception e)
            {
                WriteLine("ERROR: " + e.GetBaseException().Message);
            }
        }
        Show();
    }

    private static string Read(string prompt)
    {
        Write(prompt);
        var line = ReadLine()?.Trim();
        // Echoes the line when input is redirected, so a transcript shows each command after its
        // prompt.
        Write(IsInputRedirected && line != null ? line + "\n" : "");
        return line;
    }

    private static void Show()
    {
        // The numbering is rebuilt on each draw, so item numbers are valid only until the next
        // redraw.
        _items.Clear();
        // If the main page is not a NavigationPage, page is null: the title is blank and Walk
        // prints nothing.
        var page = (Application.Current.MainPage as NavigationPage)?.CurrentPage;
        WriteLine($"== {page?.Title} ==");
        Walk(page, "", false);
    }

    /// <summary>
    /// Prints the element tree depth-first. inUnit is true below a tappable unit, whose labels
    /// already appear in the unit's one-line summary.
    /// </summary>
    private static void Walk(Element parent, string pad, bool inUnit)
    {
        foreach (var e in Shown(parent))
        {
            var owner = Owns(parent) ? parent : null;
            // Labels inside a unit give null. An empty input shows its placeholder in parentheses.
            // A button whose text changes when cleaned, because it holds icon glyphs, shows its
            // automation name instead, falling back to the cleaned text.
            var text = e switch
            {
                Label x => inUnit ? null : Clean(x.Text),
                HeaderControl x => x.Header,
                InputView x => $"{(x is Entry ? "entry" : "editor")}: {(x.Text is null or "" ? $"({x.Placeholder ?? "empty"})" : x.Text)}{(x.IsReadOnly ? " [read-only]" : "")}",
                EntryCell x => $"{x.Label}: {x.Text}",
                Switch x => "switch: " + (x.IsToggled ? "on" : "off"),
                Slider x => "slider: " + x.Value.ToString(CultureInfo.InvariantCulture),
                Picker x => $"picker: {x.SelectedItem ?? "(none)"} [{string.Join(", ", x.Items.Select((o, i) => $"{i}={o}"))}]",
                Button x => "button: " + (Clean(x.Text) is var t && t != "" && t == x.Text ? t : AutomationProperties.GetName(x) ?? t),
                TextCell x => Mark(e, owner) + x.Text,
                RadioButton x => $"({(x.IsChecked ? "x" : " ")}) {(Summary(x) is var s && s != "" ? s : x.Content ?? x.Value)}",
                WebView { Source: HtmlWebViewSource h } => string.Join("\n", Regex.Split(h.Html ?? "", "<[^>]*>").Select(l => System.Net.WebUtility.HtmlDecode(l.Trim())).Where(l => l != "")),
                SwipeItem x => "swipe: " + x.Text,
                NGDataGrid x => "grid: " + string.Join(" | ", x.Columns.Select(c => c.Title)),
                _ => null,
            };
            // A unit is a radio button, or an element with no text of its own that is a list item
            // or, outside a unit, has a tap gesture. For example, a tappable frame holding labels
            // "A" and "B" prints as "tap: A | B".
            var unit = e is RadioButton || text == null && (owner != null || !inUnit && HasTap(e));
            text ??= unit ? (owner != null ? Mark(e, owner) : "tap: ") + Summary(e) : null;
            if (e is Page p)
            {
                WriteLine($"{pad}-- {p.Title} --");
            }
            else if (text is not (null or ""))
            {
                _items.Add((e, owner));
                // Multi-line text such as web view paragraphs is indented under its number; list
                // items never get the disabled tag.
                WriteLine($"{pad}{_items.Count}. {text.Replace("\n", "\n    " + pad)}{(Off(e) && owner == null ? " [disabled]" : "")}");
            }
            // Children are indented under pages and units only, so plain layouts add no nesting.
            Walk(e, e is Page || unit ? pad + "  " : pad, inUnit || unit);
        }
    }

    // a list item or grid row: "*" when it is its list's selected item
    private static string Mark(Element e, Element owner) => owner?.GetType().GetProperty("SelectedItem")?.GetValue(owner) is { } item && item == e.BindingContext ? "* " : "> ";

    /// <summary>
    /// Views and cells carry separate IsEnabled properties, so both are checked; null is not off.
    /// </summary>
    private static bool Off(Element e) => e is VisualElement { IsEnabled: false } or Cell { IsEnabled: false };

    /// <summary>
    /// List-like owners are ListView, CollectionView, the data grid, and any layout with a bindable
    /// ItemsSource.
    /// </summary>
    private static bool Owns(Element e) => e is ListView or CollectionView or NGDataGrid || e is Layout && BindableLayout.GetItemsSource(e) != null;

    /// <summary>
    /// Private-use characters are icon glyphs: three known ones get text and all others are
    /// removed. A null text becomes "".
    /// </summary>
    private static string Clean(string text) => Regex.Replace(text ?? "", "[\ue000-\uf8ff]", m => m.Value switch { "\uf055" => "(+)", "\uf151" => "(up)", "\uf150" => "(down)", _ => "" });

    /// <summary>
    /// Hidden views and everything under them are skipped; a null element has no children.
    /// </summary>
    private static IEnumerable<Element> Shown(Element e) => (e?.LogicalChildren ?? new Element[0]).Where(c => c is not VisualElement { IsVisible: false });

    /// <summary>
    /// Joins label texts found anywhere below, without entering nested lists, and skips empty
    /// parts. A row of labels "12" and "DF" gives "12 | DF".
    /// </summary>
    private static string Summary(Element e) => string.Join(" | ", Shown(e).Select(c => c is Label l ? Clean(l.Text) : Owns(c) ? "" : Summary(c)).Where(s => s != ""));

    private static bool HasTap(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    /// <summary>
    /// Collects the element and its descendants that have tap recognizers, without entering nested
    /// lists, so a tap on a row does not fire the rows of an inner list.
    /// </summary>
    private static IEnumerable<View> Tappables(Element e) => (Owns(e) ? new Element[0] : Shown(e)).SelectMany(Tappables).Prepend(e as View).Where(HasTap);

    private static void Tap(Element e, Element owner)
    {
        // The owner's selection is set first, so the tap handlers below already see the tapped
        // item as selected.
        owner?.GetType().GetProperty("SelectedItem")?.SetValue(owner, e.BindingContext);
        switch (e)
        {
            case Button x: x.SendClicked(); break;
            case Cell x: x.OnTapped(); break;
            case SwipeItem x: x.OnInvoked(); break;
            case RadioButton x: x.IsChecked = true; break;
        }
        // The list is copied first, so handlers that change the tree do not break the enumeration.
        Tappables(e).ToList().ForEach(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(t => t.SendTapped(v)));
    }

    private static void Set(Element e, string value)
    {
        // Disabled and read-only elements become null and fall through to the refusal message.
        switch (Off(e) || e is InputView { IsReadOnly: true } ? null : e)
        {
            case InputView x: x.Text = value; break;
            case EntryCell x: x.Text = value; break;
            // "on" gives true and "off" gives false; any other value goes to bool.Parse, so "true"
            // works and "maybe" throws, which Run reports as an error.
            case Switch x: x.IsToggled = value == "on" || value != "off" && bool.Parse(value); break;
            case Slider x: x.Value = double.Parse(value, CultureInfo.InvariantCulture); break;
            // Matches item text first, then an index; the uint cast rejects negatives. With items
            // [Oak, Pine], "Pine" gives 1, "0" gives 0, and "5" throws.
            case Picker x: x.SelectedIndex = x.Items.IndexOf(value) is var i && i >= 0 || int.TryParse(value, out i) && (uint)i < x.Items.Count ? i : throw new ArgumentException("No item " + value); break;
            default: WriteLine("That can't be changed."); break;
        }
    }
}
