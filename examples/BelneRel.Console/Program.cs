// The host: the part a phone's platform project plays (LoadApplication(new App())), with a terminal for a screen.
using BelneRel.XF;
using BelneRel.XF.Controls;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using static System.Console;

namespace BelneRel.Console
{
    public static class Program
    {
        private static readonly List<(Element E, Element Owner)> _items = new();
        private static readonly HostContext _context = new();

        private static XF.Services.NavigationService Navigation => ((App)Application.Current).NavigationService;

        public static void Main()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            Page.AlertHandler = (page, title, message, accept, cancel) =>
            {
                WriteLine($"ALERT: {title}: {message}");
                var answer = accept == null ? cancel : Read($"  {accept} / {cancel}? ");
                return Task.FromResult(!Is(answer, cancel) && (Is(answer, accept) || Is(answer, "yes")));
            };
            Xamarin.Essentials.FilePicker.PickHandler = () => Task.FromResult(Read("Path of the cruise file: "));
            Run(() => new App());
            for (var show = true; ; )
            {
                if (show)
                {
                    Show();
                }
                var words = Read("> ")?.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries) ?? new[] { "quit" };
                if (words.FirstOrDefault() == "quit")
                {
                    return;
                }
                var (e, owner) = words.Length > 1 && int.TryParse(words[1], out var n) && n >= 1 && n <= _items.Count ? _items[n - 1] : default;
                var target = string.Join(" ", words.Skip(1)).Split('?', 2);
                Action act = words.FirstOrDefault() switch
                {
                    "show" => () => { },
                    "go" when words.Length > 1 => () => Wait(Navigation.NavigateAsync(target[0], new NavigationParameters(target.ElementAtOrDefault(1) ?? ""))),
                    "back" => () => Wait(Navigation.GoBackAsync()),
                    "set" when e != null => () => Set(e, words.ElementAtOrDefault(2) ?? ""),
                    "tap" when e != null => () => Tap(e, owner),
                    _ => null,
                };
                if (show = act != null)
                {
                    Run(act);
                }
                else
                {
                    WriteLine("commands: show | set N VALUE | tap N | go NAME?key=value&... | back | quit");
                }
            }
        }

        private static async void Wait(Task task) => await task;

        private static void Run(Action act) => _context.Run(act, e => WriteLine("ERROR: " + e.GetBaseException().Message));

        private static bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static string Read(string prompt)
        {
            Write(prompt);
            var line = ReadLine()?.Trim();
            if (line != null && IsInputRedirected)
            {
                WriteLine(line);
            }
            return line;
        }

        private static void Show()
        {
            _items.Clear();
            var page = Application.Current?.MainPage;
            while (page is NavigationPage navigationPage)
            {
                page = navigationPage.CurrentPage;
            }
            WriteLine($"== {page?.Title} ==");
            page?.LogicalChildren.ToList().ForEach(c => Walk(c, page, "", false));
        }

        private static void Walk(Element e, Element parent, string pad, bool inUnit)
        {
            if (e is VisualElement { IsVisible: false })
            {
                return;
            }
            var owner = Owns(parent) ? parent : null;
            var text = e switch
            {
                Page x => $"-- {x.Title} --",
                Label x => inUnit ? null : Clean(x.Text),
                HeaderControl x => x.Header,
                InputView x => $"{(x is Entry ? "entry" : "editor")}: {(string.IsNullOrEmpty(x.Text) ? $"({x.Placeholder ?? "empty"})" : x.Text)}{(x.IsReadOnly ? " [read-only]" : "")}",
                EntryCell x => $"{x.Label}: {x.Text}",
                Switch x => "switch: " + (x.IsToggled ? "on" : "off"),
                Slider x => "slider: " + x.Value.ToString(CultureInfo.InvariantCulture),
                Picker x => $"picker: {x.SelectedItem ?? "(none)"} [{string.Join(", ", x.Items.Select((o, i) => $"{i}={o}"))}]",
                Button x => "button: " + (Clean(x.Text) is var t && t != "" && t == x.Text ? t : AutomationProperties.GetName(x) ?? t),
                TextCell x => "> " + x.Text,
                RadioButton x => $"({(x.IsChecked ? "x" : " ")}) {(Summary(x) is var s && s != "" ? s : x.Content ?? x.Value)}",
                WebView { Source: HtmlWebViewSource h } => Strip(h.Html),
                SwipeItem x => "swipe: " + x.Text,
                NGDataGrid x => "grid: " + string.Join(" | ", x.Columns.Select(c => c.Title)),
                _ => null,
            };
            var unit = e is RadioButton || text == null && (owner != null || !inUnit && HasTap(e));
            text ??= unit ? (owner != null ? "* " : "tap: ") + Summary(e) : null;
            if (e is Page)
            {
                WriteLine(pad + text);
            }
            else if (!string.IsNullOrEmpty(text))
            {
                _items.Add((e, owner));
                WriteLine($"{pad}{_items.Count}. {text.Replace("\n", "\n    " + pad)}{(Off(e) && owner == null ? " [disabled]" : "")}");
            }
            foreach (var child in e.LogicalChildren)
            {
                Walk(child, e, e is Page || unit ? pad + "  " : pad, inUnit || unit);
            }
        }

        private static bool Off(Element e) => e is VisualElement { IsEnabled: false } || e is Cell { IsEnabled: false };

        private static bool Owns(Element e) => e is ListView || e is CollectionView || e is NGDataGrid || e is Layout && BindableLayout.GetItemsSource(e) != null;

        private static string Clean(string text) => Regex.Replace(text ?? "", "[\ue000-\uf8ff]", m => m.Value switch { "\uf055" => "(+)", "\uf151" => "(up)", "\uf150" => "(down)", "\uf142" => "(...)", _ => "" });

        private static string Strip(string html) => string.Join("\n", Regex.Replace(Regex.Replace(html ?? "", "<(br|/p|/h\\d|/li|/div)[^>]*>", "\n"), "<[^>]*>", "")
            .Split('\n').Select(l => WebUtility.HtmlDecode(Regex.Replace(l, "\\s+", " ").Trim())).Where(l => l != ""));

        private static IEnumerable<Element> Shown(Element e) => e.LogicalChildren.Where(c => !(c is VisualElement { IsVisible: false }));

        private static string Summary(Element e) => string.Join(" | ", Shown(e).Select(c => c is Label l ? Clean(l.Text) : Owns(c) ? "" : Summary(c)).Where(s => s != ""));

        private static bool HasTap(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        private static IEnumerable<View> Tappables(Element e) => (HasTap(e) ? new[] { (View)e } : new View[0]).Concat(Owns(e) ? new View[0] : Shown(e).SelectMany(Tappables));

        private static void Tap(Element e, Element owner)
        {
            if (Off(e) && owner == null)
            {
                WriteLine("That is disabled.");
                return;
            }
            switch (owner)
            {
                case ListView x: x.SelectedItem = e.BindingContext; break;
                case CollectionView x: x.SelectedItem = e.BindingContext; break;
                case NGDataGrid x: x.SelectedItem = e.BindingContext; break;
            }
            switch (e)
            {
                case Button x: x.SendClicked(); break;
                case Cell x: x.OnTapped(); break;
                case SwipeItem x: x.OnInvoked(); break;
                case RadioButton x: x.IsChecked = true; break;
            }
            foreach (var view in Tappables(e).ToList())
            {
                view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(t => t.SendTapped(view));
            }
        }

        private static void Set(Element e, string value)
        {
            switch (Off(e) || e is InputView { IsReadOnly: true } ? null : e)
            {
                case InputView x: x.Text = value; break;
                case EntryCell x: x.Text = value; break;
                case Switch x: x.IsToggled = value == "on" || value != "off" && bool.Parse(value); break;
                case Slider x: x.Value = double.Parse(value, CultureInfo.InvariantCulture); break;
                case Picker x: x.SelectedIndex = x.Items.IndexOf(value) is var i && i >= 0 || int.TryParse(value, out i) && i >= 0 && i < x.Items.Count ? i : throw new ArgumentException("No item " + value); break;
                default: WriteLine("That can't be changed."); break;
            }
        }
    }
}
