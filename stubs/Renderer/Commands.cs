// Stand-in for the phone's touch screen and back button: runs the typed commands (tap, type, pick, answer, file, go, back).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.ConsoleRenderer
{
    public partial class Renderer
    {
        // Prints the screen, then runs each input line and prints the screen after it, until "quit" or the end of input.
        public void Run(TextReader input)
        {
            foreach (string error in Settle())
            {
                _output.WriteLine(error);
            }
            _output.Write(Screen());
            bool echo = input != Console.In || Console.IsInputRedirected;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                _output.WriteLine();
                if (echo)
                {
                    _output.WriteLine("> " + line);
                }
                if (line == "quit" || line == "exit")
                {
                    break;
                }
                _output.Write(Execute(line));
                _output.Flush();
            }
        }

        // Runs one command line, lets the app settle and returns the screen (after the error lines, if any).
        public string Execute(string command)
        {
            List<string> errors = new List<string>();
            try
            {
                Do((command ?? "").Trim());
            }
            catch (Exception ex)
            {
                errors.Add(Error(ex));
            }
            errors.AddRange(Settle());
            string screen;
            try
            {
                screen = Screen();
            }
            catch (Exception ex)
            {
                screen = Error(ex) + Environment.NewLine;
            }
            return errors.Count == 0 ? screen : string.Join(Environment.NewLine, errors) + Environment.NewLine + screen;
        }

        // Pumps the main thread until it is quiet; errors thrown by the app's handlers meanwhile are returned as "! ..." lines.
        private List<string> Settle()
        {
            List<string> errors = new List<string>();
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    UiDispatcher.RunUntilIdle();
                    break;
                }
                catch (Exception ex)
                {
                    errors.Add(Error(ex));
                }
            }
            return errors;
        }

        private static string Error(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is AggregateException) && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return "! " + (string.IsNullOrEmpty(ex.Message) ? ex.GetType().Name : ex.Message.Replace(Environment.NewLine, " "));
        }

        private void Do(string line)
        {
            string rest = line;
            string verb = Word(ref rest).ToLowerInvariant();
            switch (verb)
            {
                case "":
                case "show":
                case "quit":
                case "exit":
                    return;
                case "tap":
                {
                    object target = Find(Word(ref rest));
                    string n = Word(ref rest);
                    Tap(target, n.Length > 0 ? Int(n) : 0, Unquote(rest));
                    return;
                }
                case "type":
                {
                    object target = Find(Word(ref rest));
                    TypeText(target, Unquote(rest));
                    return;
                }
                case "pick":
                {
                    object target = Find(Word(ref rest));
                    Pick(target, Unquote(rest));
                    return;
                }
                case "answer":
                    Answer(Unquote(rest));
                    return;
                case "file":
                    PickFile(Unquote(rest));
                    return;
                case "go":
                {
                    object target = Find(Word(ref rest));
                    Go(target, Unquote(rest));
                    return;
                }
                case "back":
                    Back();
                    return;
                default:
                    throw new InvalidOperationException("unknown command " + verb + " (show, tap, type, pick, answer, file, go, back, quit)");
            }
        }

        private static string Word(ref string rest)
        {
            rest = rest.TrimStart();
            int space = rest.IndexOfAny(new[] { ' ', '\t' });
            string word = space < 0 ? rest : rest.Substring(0, space);
            rest = space < 0 ? "" : rest.Substring(space + 1).Trim();
            return word;
        }

        private static string Unquote(string text)
        {
            text = text.Trim();
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
        }

        private static int Int(string text)
        {
            if (!int.TryParse(text, out int n))
            {
                throw new InvalidOperationException("not a number: " + text);
            }
            return n;
        }

        // <ref>: a number of the last printout, an element's x:Name (StyleId), or a numbered element's text.
        private object Find(string reference)
        {
            if (reference.Length == 0)
            {
                throw new InvalidOperationException("which element?");
            }
            if (_refs.Count == 0)
            {
                Screen();
            }
            if (int.TryParse(reference, out int n))
            {
                if (n < 1 || n > _refs.Count)
                {
                    throw new InvalidOperationException("no [" + n + "] on the screen");
                }
                return _refs[n - 1].Target;
            }
            object found = _refs.Select(r => r.Target).OfType<Element>().FirstOrDefault(e => e.StyleId == reference)
                ?? (_top == null ? null : Search(_top, reference))
                ?? _refs.FirstOrDefault(r => string.Equals(r.Text, reference, StringComparison.OrdinalIgnoreCase))?.Target;
            if (found == null)
            {
                throw new InvalidOperationException("no " + reference + " on the screen");
            }
            return found;
        }

        // A visible element named name (or, failing that, showing that text) at or below e.
        private static Element Search(Element e, string name, bool byText = false)
        {
            if (e is VisualElement ve && !ve.IsVisible)
            {
                return null;
            }
            if (e.StyleId == name || byText && Shows(e, name))
            {
                return e;
            }
            foreach (Element child in e.VisualChildren.ToList())
            {
                Element found = child == null ? null : Search(child, name, byText);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool Shows(Element e, string text)
        {
            List<string> texts = new List<string>();
            if (e is Label || e is Button || e is Entry || e is Editor)
            {
                Texts(e, texts);
            }
            return texts.Any(t => string.Equals(t.Trim('[', ']', '"'), text, StringComparison.OrdinalIgnoreCase));
        }

        private void Tap(object target, int n, string inner)
        {
            if (n > 0)
            {
                if (!IsList(target))
                {
                    throw new InvalidOperationException("only a list or collection view takes an item number");
                }
                TapItem((Element)target, n, inner);
                return;
            }
            switch (target)
            {
                case Page tab when _tabs != null && _tabs.Children.Contains(tab):
                    _tabs.CurrentPage = tab;
                    return;
                case FlyoutPage flyout:
                    flyout.IsPresented = true;
                    return;
                case ToolbarItem item:
                    if (!item.IsEnabled)
                    {
                        throw new InvalidOperationException(item.Text + " is disabled");
                    }
                    item.SendClicked();
                    return;
                case Element list when IsList(list):
                    throw new InvalidOperationException("tap <list> <n>: which item?");
                case Element element:
                    TapElement(element);
                    return;
            }
        }

        private void TapElement(Element e)
        {
            if (e is VisualElement ve && !ve.IsEnabled)
            {
                throw new InvalidOperationException((e.StyleId ?? e.GetType().Name) + " is disabled");
            }
            switch (e)
            {
                case Button button:
                    button.SendClicked();
                    return;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    return;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case RadioButton radio:
                    radio.IsChecked = true;
                    return;
            }
            for (Element a = e; a != null && !(a is Page); a = a.Parent)
            {
                List<TapGestureRecognizer> taps = Taps(a);
                if (taps.Count > 0)
                {
                    foreach (TapGestureRecognizer tap in taps)
                    {
                        tap.SendTapped((View)a);
                    }
                    return;
                }
            }
            PropertyInfo isChecked = e.GetType().GetProperty("IsChecked", typeof(bool));
            if (isChecked != null && isChecked.CanWrite)
            {
                isChecked.SetValue(e, e.GetType().Name.Contains("Radio") || !(bool)isChecked.GetValue(e));
                return;
            }
            throw new InvalidOperationException((string.IsNullOrEmpty(e.StyleId) ? e.GetType().Name : e.StyleId) + " takes no touch");
        }

        // Item n of a list: a touch on the whole item's view, else selection, else the item's only touchable element.
        private void TapItem(Element view, int n, string inner)
        {
            List<Row> rows = Rows(view).Where(r => !r.IsGroup).ToList();
            if (n < 1 || n > rows.Count)
            {
                throw new InvalidOperationException("no item " + n + " (" + rows.Count + " items)");
            }
            Row row = rows[n - 1];
            if (inner.Length > 0)
            {
                Element target = row.View == null ? null : Search(row.View, inner) ?? Search(row.View, inner, true);
                if (target == null)
                {
                    throw new InvalidOperationException("no " + inner + " in item " + n);
                }
                TapElement(target);
                return;
            }
            for (Element e = row.View; e != null; e = e.VisualChildren.Count() == 1 ? e.VisualChildren.First() : null)
            {
                if (Taps(e).Count > 0)
                {
                    TapElement(e);
                    return;
                }
            }
            if (Select(view, row.Item))
            {
                return;
            }
            List<Element> touchable = row.View == null ? new List<Element>() : row.View.Descendants()
                .Where(d => Taps(d).Count > 0 || d is Button || d is ImageButton || d is CheckBox || d is Switch || d is RadioButton).ToList();
            if (touchable.Count == 0)
            {
                throw new InvalidOperationException("item " + n + " takes no touch");
            }
            TapElement(touchable[0]);
        }

        private static bool Select(Element view, object item)
        {
            if (view is ListView list)
            {
                list.SelectedItem = item;
                return true;
            }
            if (view is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
            {
                selectable.SelectedItem = item;
                return true;
            }
            return false;
        }

        private void TypeText(object target, string text)
        {
            if (target is VisualElement ve && !ve.IsEnabled)
            {
                throw new InvalidOperationException("it is disabled");
            }
            switch (target)
            {
                case Entry entry:
                    entry.SendFocused(true);
                    entry.Text = text;
                    entry.SendCompleted();
                    entry.SendFocused(false);
                    return;
                case Editor editor:
                    editor.SendFocused(true);
                    editor.Text = text;
                    editor.SendCompleted();
                    editor.SendFocused(false);
                    return;
                case SearchBar search:
                    search.Text = text;
                    search.SendCompleted();
                    return;
                default:
                    throw new InvalidOperationException("can only type into an entry, editor or search bar");
            }
        }

        private void Pick(object target, string choice)
        {
            switch (target)
            {
                case Picker picker:
                    IList items = PickerItems(picker);
                    int index = int.TryParse(choice, out int n) ? n - 1 : IndexOf(items.Cast<object>().Select(i => i?.ToString()).ToList(), choice);
                    if (index < 0 || index >= items.Count)
                    {
                        throw new InvalidOperationException("no choice " + choice + " (" + items.Count + " items)");
                    }
                    picker.SelectedIndex = index;
                    return;
                case DatePicker date:
                    if (!DateTime.TryParseExact(choice, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
                    {
                        throw new InvalidOperationException("a date is yyyy-MM-dd");
                    }
                    if (day < date.MinimumDate || day > date.MaximumDate)
                    {
                        throw new InvalidOperationException("the date must be between " + date.MinimumDate.ToString("yyyy-MM-dd") + " and " + date.MaximumDate.ToString("yyyy-MM-dd"));
                    }
                    date.Date = day;
                    return;
                case Element list when IsList(list):
                    List<Row> rows = Rows(list).Where(r => !r.IsGroup).ToList();
                    int item = int.TryParse(choice, out int k) ? k : IndexOf(rows.Select(r => ItemText(r)).ToList(), choice) + 1;
                    TapItem(list, item, "");
                    return;
                default:
                    throw new InvalidOperationException("can only pick from a picker, date picker or list");
            }
        }

        private static string ItemText(Row row)
        {
            List<string> texts = new List<string>();
            if (row.View != null)
            {
                Texts(row.View, texts);
            }
            return texts.Count > 0 ? string.Join(" | ", texts) : row.Item?.ToString();
        }

        // Exact text first, then the first choice that contains it (case ignored); -1 when none does.
        private static int IndexOf(IList<string> choices, string text)
        {
            int index = choices.ToList().FindIndex(c => string.Equals(c?.Trim(), text, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : choices.ToList().FindIndex(c => c != null && c.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static DialogRequest OpenDialog()
        {
            DialogRequest dialog = Dialogs.Current;
            if (dialog == null)
            {
                throw new InvalidOperationException("no dialog is open");
            }
            return dialog;
        }

        private static void Answer(string text)
        {
            DialogRequest dialog = OpenDialog();
            if (dialog.Kind == "prompt")
            {
                Dialogs.Answer(text);
                return;
            }
            List<string> buttons = dialog.Buttons ?? new List<string>();
            int index = int.TryParse(text, out int n) ? n - 1 : IndexOf(buttons, text);
            if (index < 0 || index >= buttons.Count)
            {
                throw new InvalidOperationException("no choice " + text + " in the dialog");
            }
            Dialogs.Answer(buttons[index]);
        }

        private static void PickFile(string path)
        {
            DialogRequest dialog = OpenDialog();
            if (dialog.Kind != "file")
            {
                throw new InvalidOperationException("no file picker is open");
            }
            string full = Path.GetFullPath(path);
            if (!File.Exists(full))
            {
                throw new InvalidOperationException("no file " + full);
            }
            Dialogs.Answer(full);
        }

        private static void Go(object target, string url)
        {
            if (!(target is WebView web))
            {
                throw new InvalidOperationException("go needs a web view");
            }
            UrlWebViewSource source = new UrlWebViewSource { Url = url };
            WebNavigatingEventArgs navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            web.SendNavigating(navigating);
            if (!navigating.Cancel)
            {
                web.Source = source;
                web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
            }
        }

        // The device's back button: closes the open dialog, else goes to the app (flyout, page, navigation stack, modal page).
        private static void Back()
        {
            DialogRequest dialog = Dialogs.Current;
            if (dialog != null)
            {
                Dialogs.Answer(dialog.Kind == "alert" && dialog.Buttons.Count > 0 ? dialog.Buttons[dialog.Buttons.Count - 1] : null);
                return;
            }
            if (Application.Current == null || !Application.Current.SendBackButtonPressed())
            {
                throw new InvalidOperationException("this is the first page (the app would close)");
            }
        }
    }
}
