// Part of the phone stand-in: what a renderer does for the app's pages. It marks each shown page
// platform-enabled, sends Appearing and Disappearing as pages are shown and covered, prints the
// visible page as text and turns typed commands into taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Phone
{
    class Screen
    {
        readonly UiThread ui;
        List<Page> shown = new List<Page>();

        public Screen(UiThread ui) { this.ui = ui; }

        /// <summary>The pages on screen, from the app's main page down to the one in front.</summary>
        static List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            for (Page page = Application.Current.MainPage; page != null;)
            {
                pages.Add(page);
                if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                else
                    page = null;
            }
            return pages;
        }

        /// <summary>Runs the app's work until it is idle and the pages on screen stop changing.</summary>
        void Settle()
        {
            while (true)
            {
                ui.RunUntilIdle();
                var now = VisiblePages();
                if (now.SequenceEqual(shown))
                    return;
                foreach (var gone in shown.Except(now).Reverse())
                    gone.SendDisappearing();
                shown = now;
                foreach (var page in now)
                {
                    page.IsPlatformEnabled = true;
                    page.SendAppearing();
                }
            }
        }

        public void Show()
        {
            Settle();
            var front = shown.Last();
            Console.WriteLine("== " + string.Join(" > ", shown.Where(p => !(p is NavigationPage)).Select(p => p.GetType().Name)));
            if (!string.IsNullOrEmpty(front.Title))
                Console.WriteLine("title: " + front.Title);
            foreach (var line in Describe(front))
                Console.WriteLine(line);
        }

        public void Run(string command)
        {
            string[] words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0];
            string rest = command.Substring(verb.Length).Trim();
            var front = shown.Last();
            switch (verb)
            {
                // Unlike typing on a phone, this sets Text even on an entry or editor that is
                // disabled or read-only, since neither flag is checked.
                case "type" when words.Length >= 2:
                    var input = Find<InputView>(front, words[1]);
                    if (input == null)
                        Console.WriteLine("no entry or editor named " + words[1]);
                    else
                        input.Text = words.Length > 2 ? words[2] : "";
                    break;
                case "tap" when rest != "":
                    Tap(front, rest);
                    break;
                case "select" when words.Length == 2 && int.TryParse(words[1], out int row):
                    // Only the first visible ListView on the front page can have its rows
                    // selected; rows of any later list on the same page are out of reach, which a
                    // real screen would allow.
                    var list = Walk(front).Select(e => e.element).OfType<ListView>().FirstOrDefault();
                    if (list == null || row < 1 || row > Cells(list).Count)
                        Console.WriteLine("no row " + words[1]);
                    else
                        list.NotifyRowTapped(row - 1, Cells(list)[row - 1]);
                    break;
                case "menu" when rest != "":
                    Menu(rest);
                    break;
                case "pick" when words.Length == 3 && int.TryParse(words[2], out int index):
                    var picker = Find<Picker>(front, words[1]);
                    if (picker == null || !picker.IsEnabled)
                        Console.WriteLine("no enabled picker named " + words[1]);
                    else if (index < 0 || index >= picker.Items.Count)
                        Console.WriteLine("no item " + index + " in " + words[1]);
                    else
                        picker.SelectedIndex = index;
                    break;
                case "back":
                    if (!Application.Current.MainPage.SendBackButtonPressed())
                        Console.WriteLine("nothing to go back to");
                    break;
                default:
                    Console.WriteLine("commands: type NAME TEXT | tap TEXT [ROW] | select ROW | menu TITLE | pick NAME INDEX | back | quit");
                    break;
            }
        }

        void Tap(Page front, string what)
        {
            string text = what;
            int row = 0;
            int space = what.LastIndexOf(' ');
            if (space > 0 && int.TryParse(what.Substring(space + 1), out int r) && !Walk(front).Any(e => TextOf(e.element) == what))
            {
                text = what.Substring(0, space);
                row = r;
            }
            foreach (var (element, inRow) in Walk(front))
            {
                if (row != 0 && inRow != row || TextOf(element) != text)
                    continue;
                // Only enabled buttons and labels with a TapGestureRecognizer respond; a tap
                // recognizer on any other view, such as an image or a layout, is never fired,
                // though on a phone it would be. SendClicked raises Clicked without the Pressed
                // and Released events that a real touch also sends.
                if (element is Button button && button.IsEnabled)
                {
                    button.SendClicked();
                    return;
                }
                // Only the first TapGestureRecognizer is fired and its NumberOfTapsRequired is
                // ignored, where a real tap triggers every single-tap recognizer on the view.
                var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (element is Label label && tap != null)
                {
                    tap.SendTapped(label);
                    return;
                }
            }
            Console.WriteLine("nothing to tap: " + what);
        }

        void Menu(string title)
        {
            var flyout = shown.OfType<FlyoutPage>().FirstOrDefault();
            if (flyout == null)
            {
                Console.WriteLine("no side menu here");
                return;
            }
            flyout.IsPresented = true;
            var list = Walk(flyout.Flyout).Select(e => e.element).OfType<ListView>().First();
            var cells = Cells(list);
            for (int i = 0; i < cells.Count; i++)
            {
                if (Walk(((ViewCell)cells[i]).View).Any(e => TextOf(e.element) == title))
                {
                    list.NotifyRowTapped(i, cells[i]);
                    return;
                }
            }
            flyout.IsPresented = false;
            Console.WriteLine("no menu item " + title);
        }

        static IReadOnlyList<Cell> Cells(ListView list) => ((ITemplatedItemsView<Cell>)list).TemplatedItems;

        static T Find<T>(Page page, string name) where T : View =>
            Walk(page).Select(e => e.element).OfType<T>().FirstOrDefault(v => v.StyleId == name);

        /// <summary>Visible elements in layout order, each with its row number in a list (0 outside lists).</summary>
        static IEnumerable<(Element element, int row)> Walk(Element root, int row = 0)
        {
            if (root is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return (root, row);
            if (root is ListView list)
            {
                var cells = Cells(list);
                for (int i = 0; i < cells.Count; i++)
                    if (cells[i] is ViewCell cell)
                        foreach (var child in Walk(cell.View, i + 1))
                            yield return child;
                yield break;
            }
            bool itemsLayout = root is BindableObject b && BindableLayout.GetItemsSource(b) != null;
            int n = 0;
            foreach (var child in root.LogicalChildren.ToList())
            {
                n++;
                foreach (var inner in Walk(child, itemsLayout ? n : row))
                    yield return inner;
            }
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text ?? "";
                case Button button:
                    return button.Text ?? "";
                case InputView input:
                    return input.Text ?? "";
                default:
                    return null;
            }
        }

        static IEnumerable<string> Describe(Page page)
        {
            var rows = new List<string>();
            int currentRow = 0;
            foreach (var (element, row) in Walk(page))
            {
                if (row != currentRow && rows.Count > 0)
                {
                    yield return "  " + currentRow + ". " + string.Join(" | ", rows);
                    rows.Clear();
                }
                currentRow = row;
                string line = Line(element);
                if (line == null)
                    continue;
                if (row != 0)
                    rows.Add(element is Label ? line.Substring(line.IndexOf(": ") + 2) : line);
                else
                    yield return line;
            }
            if (rows.Count > 0)
                yield return "  " + currentRow + ". " + string.Join(" | ", rows);
        }

        /// <summary>One element as text; inside a list row only the texts are kept.</summary>
        static string Line(Element element)
        {
            string name = string.IsNullOrEmpty(element.StyleId) ? "" : " " + element.StyleId;
            switch (element)
            {
                case Label label:
                    bool tap = label.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
                    return TextOf(label) == "" ? null : "label" + name + ": " + TextOf(label) + (tap ? " (tap)" : "");
                case Entry _:
                case Editor _:
                    return (element is Entry ? "entry" : "editor") + name + ": " + TextOf(element);
                case Button button:
                    return "button: " + button.Text + (button.IsEnabled ? "" : " (disabled)");
                case Picker picker:
                    var items = picker.Items.Select((item, i) => i == picker.SelectedIndex ? "[" + item + "]" : item);
                    return "picker" + name + ": " + string.Join(" | ", items) + (picker.IsEnabled ? "" : " (disabled)");
                case WebView web:
                    return "web: " + (web.Source is UrlWebViewSource url ? url.Url : (web.Source as HtmlWebViewSource)?.Html);
                case ListView list:
                    return "list" + name + ":" + (Cells(list).Count == 0 ? " (empty)" : "");
                case Layout layout when BindableLayout.GetItemsSource(layout) != null:
                    return "list" + name + ":" + (layout.LogicalChildren.Count == 0 ? " (empty)" : "");
                default:
                    return null;
            }
        }
    }
}
