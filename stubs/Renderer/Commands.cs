// Stand-in for the phone's touch screen and back button: runs the typed commands (tap, hold, type, pick, answer, file, go, back).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.ConsoleRenderer
{
    public partial class Renderer
    {
        // Prints the screen, then runs each input line and prints the screen after it, until "quit" or the end of input.
        public void Run(TextReader input)
        {
            Settle().ForEach(_output.WriteLine);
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

        // Runs one command line, lets the app settle and returns the screen (after "! ..." error lines, if any).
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
            return string.Concat(errors.Select(e => e + Environment.NewLine)) + screen;
        }

        // Pumps the main thread until it is quiet; what the app's posted work threw meanwhile comes back as "! ..." lines.
        private static List<string> Settle()
        {
            List<string> errors = new List<string>();
            TextWriter stderr = Console.Error;
            Console.SetError(new ErrorCatcher(stderr, errors));
            try
            {
                UiDispatcher.RunUntilIdle();
            }
            catch (Exception ex)
            {
                errors.Add(Error(ex));
            }
            finally
            {
                Console.SetError(stderr);
            }
            return errors;
        }

        // The dispatcher reports an exception of posted work (an async handler's) on standard error: the report goes on
        // there, and its message becomes one of the command's "! ..." lines.
        private sealed class ErrorCatcher(TextWriter inner, List<string> errors) : TextWriter
        {
            private const string Prefix = "Unhandled exception on the main thread: ";

            public override System.Text.Encoding Encoding => inner.Encoding;

            public override void Write(char value)
            {
                inner.Write(value);
            }

            public override void WriteLine(string value)
            {
                if (value != null && value.StartsWith(Prefix))
                {
                    string first = value.Substring(Prefix.Length).Split('\n')[0].Trim();
                    int colon = first.IndexOf(": ", StringComparison.Ordinal);
                    errors.Add("! " + (colon >= 0 ? first.Substring(colon + 2) : first));
                }
                inner.WriteLine(value);
            }
        }

        private static string Error(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is AggregateException) && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return "! " + (string.IsNullOrEmpty(ex.Message) ? ex.GetType().Name : Clean(ex.Message));
        }

        private static void Require(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        private void Do(string line)
        {
            string rest = line;
            string verb = Word(ref rest).ToLowerInvariant();
            object target = verb == "tap" || verb == "hold" || verb == "type" || verb == "pick" || verb == "go" ? Find(Word(ref rest)) : null;
            switch (verb)
            {
                case "":
                case "show":
                case "quit":
                case "exit":
                    return;
                case "tap":
                    string n = Word(ref rest);
                    Require(n.Length == 0 || int.TryParse(n, out _), "tap <ref> [n]: n is a number");
                    Tap(target, n.Length > 0 ? int.Parse(n) : 0, Unquote(rest));
                    return;
                case "hold":
                    Hold(target);
                    return;
                case "type":
                    TypeText(target, Unquote(rest));
                    return;
                case "pick":
                    Pick(target, Unquote(rest));
                    return;
                case "answer":
                    Answer(Unquote(rest));
                    return;
                case "file":
                    PickFile(Unquote(rest));
                    return;
                case "go":
                    Go(target, Unquote(rest));
                    return;
                case "back":
                    Back();
                    return;
                default:
                    throw new InvalidOperationException("unknown command " + verb + " (show, tap, hold, type, pick, answer, file, go, back, quit)");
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

        // <ref>: a number of the last printout, an element's x:Name (StyleId), or a numbered element's text (or the one text holding it).
        private object Find(string reference)
        {
            Require(reference.Length > 0, "which element?");
            if (_refs.Count == 0)
            {
                Screen();
            }
            if (int.TryParse(reference, out int n))
            {
                Require(n >= 1 && n <= _refs.Count, "no [" + n + "] on the screen");
                return _refs[n - 1].Target;
            }
            List<Ref> holding = _refs.Where(r => r.Text != null && r.Text.IndexOf(reference, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            object found = _refs.Select(r => r.Target).OfType<Element>().FirstOrDefault(e => e.StyleId == reference)
                ?? (_top == null ? null : Search(_top, reference, false))
                ?? _refs.FirstOrDefault(r => string.Equals(r.Text, reference, StringComparison.OrdinalIgnoreCase))?.Target
                ?? (holding.Count == 1 ? holding[0].Target : null);
            Require(found != null, "no " + reference + " on the screen");
            return found;
        }

        // A visible element at or below e with that StyleId (or showing that text).
        private static Element Search(Element e, string name, bool byText)
        {
            if (e is VisualElement ve && !ve.IsVisible)
            {
                return null;
            }
            if (e.StyleId == name || byText && string.Equals(Shown(e), name, StringComparison.OrdinalIgnoreCase))
            {
                return e;
            }
            return e.VisualChildren.Where(c => c != null).ToList().Select(c => Search(c, name, byText)).FirstOrDefault(f => f != null);
        }

        private void Tap(object target, int n, string inner)
        {
            if (n > 0)
            {
                Require(target is ItemsView, "only a list or collection view takes an item number");
                TapItem((ItemsView)target, n, inner);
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
                    item.SendClicked();
                    return;
                case ItemsView _:
                    throw new InvalidOperationException("tap <list> <n>: which item?");
                case Element element:
                    TapElement(element);
                    return;
            }
        }

        // A touch: buttons click, check boxes/switches toggle, radio buttons check, else the nearest tap gesture at or above it.
        private static void TapElement(Element e)
        {
            string what = e.StyleId ?? e.GetType().Name;
            Require(!(e is VisualElement ve) || ve.IsEnabled, what + " is disabled");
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
                    taps.ForEach(t => t.SendTapped((View)a));
                    return;
                }
            }
            PropertyInfo isChecked = CheckProperty(e);
            Require(isChecked != null && isChecked.CanWrite, what + " takes no touch");
            isChecked.SetValue(e, e.GetType().Name.Contains("Radio") || !(bool)isChecked.GetValue(e));
        }

        // Item n of a list: a touch on an element in it (by name or text), else on the whole item's view, else what the
        // control does with a touched item (select, ItemTapped), else the item's first touchable element.
        private void TapItem(ItemsView view, int n, string inner)
        {
            List<Row> rows = Rows(view).Where(r => !r.IsGroup).ToList();
            Require(n >= 1 && n <= rows.Count, "no item " + n + " (" + rows.Count + " items)");
            Row row = rows[n - 1];
            if (inner.Length > 0)
            {
                Element target = row.View == null ? null : Search(row.View, inner, false) ?? Search(row.View, inner, true);
                Require(target != null, "no " + inner + " in item " + n);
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
            if (ItemsViewHelpers.TapItem(view, row.Item))
            {
                return;
            }
            Element touchable = row.View?.Descendants().FirstOrDefault(d => Taps(d).Count > 0 || d is Button || d is ImageButton || d is CheckBox || d is Switch || d is RadioButton);
            Require(touchable != null, "item " + n + " takes no touch");
            TapElement(touchable);
        }

        // A long press: the community toolkit's TouchEffect.LongPressCommand at or above the element runs with its parameter.
        private static void Hold(object target)
        {
            Type touch = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Xamarin.CommunityToolkit.Effects.TouchEffect")).FirstOrDefault(t => t != null);
            BindableProperty command = touch?.GetField("LongPressCommandProperty")?.GetValue(null) as BindableProperty;
            BindableProperty parameter = touch?.GetField("LongPressCommandParameterProperty")?.GetValue(null) as BindableProperty;
            Element e = target as Element;
            while (e != null && !(e is Page) && (command == null || e.GetValue(command) == null))
            {
                e = e.Parent;
            }
            Require(e != null && !(e is Page), ((target as Element)?.StyleId ?? target?.GetType().Name) + " takes no long press");
            ICommand run = (ICommand)e.GetValue(command);
            object value = e.GetValue(parameter);
            if (run.CanExecute(value))
            {
                run.Execute(value);
            }
        }

        // Typing: focus, the text (TextChanged), the return key (Completed), focus leaves.
        private static void TypeText(object target, string text)
        {
            Require(target is InputView, "can only type into an entry, editor or search bar");
            InputView input = (InputView)target;
            Require(input.IsEnabled && !input.IsReadOnly, (input.StyleId ?? "it") + " is disabled");
            input.SendFocused(true);
            input.Text = text;
            input.SendCompleted();
            input.SendFocused(false);
        }

        private void Pick(object target, string choice)
        {
            switch (target)
            {
                case Picker picker:
                    IList items = PickerItems(picker);
                    int index = ChoiceIndex(items.Cast<object>().Select(i => i?.ToString()).ToList(), choice);
                    Require(index >= 0 && index < items.Count, "no choice " + choice + " (" + items.Count + " items)");
                    Require(picker.IsEnabled, (picker.StyleId ?? "the picker") + " is disabled");
                    picker.SelectedIndex = index;
                    return;
                case DatePicker date:
                    Require(DateTime.TryParseExact(choice, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day), "a date is yyyy-MM-dd");
                    Require(day >= date.MinimumDate && day <= date.MaximumDate,
                        "the date must be between " + date.MinimumDate.ToString("yyyy-MM-dd") + " and " + date.MaximumDate.ToString("yyyy-MM-dd"));
                    date.Date = day;
                    return;
                case ItemsView list:
                    List<Row> rows = Rows(list).Where(r => !r.IsGroup).ToList();
                    TapItem(list, ChoiceIndex(rows.Select(ItemText).ToList(), choice) + 1, "");
                    return;
                case Slider slider:
                    Require(double.TryParse(choice, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) && value >= slider.Minimum && value <= slider.Maximum,
                        "a value from " + slider.Minimum.ToString(CultureInfo.InvariantCulture) + " to " + slider.Maximum.ToString(CultureInfo.InvariantCulture));
                    Require(slider.IsEnabled, (slider.StyleId ?? "the slider") + " is disabled");
                    slider.Value = value;
                    return;
                default:
                    throw new InvalidOperationException("can only pick from a picker, date picker, list or slider");
            }
        }

        // A choice whose text is exactly that, else item n, else the first choice that contains the text.
        private static int ChoiceIndex(List<string> choices, string text)
        {
            int exact = choices.FindIndex(c => string.Equals(c?.Trim(), text, StringComparison.OrdinalIgnoreCase));
            return exact >= 0 ? exact : int.TryParse(text, out int n) ? n - 1 : IndexOf(choices, text);
        }

        // Exact text first, then the first choice that contains it (case ignored); -1 when none does.
        private static int IndexOf(List<string> choices, string text)
        {
            int index = choices.FindIndex(c => string.Equals(c?.Trim(), text, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : choices.FindIndex(c => c != null && c.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // An alert or action sheet takes a button's number or text; a prompt takes the text.
        private static void Answer(string text)
        {
            DialogRequest dialog = Dialogs.Current;
            Require(dialog != null, "no dialog is open");
            if (dialog.Kind == "prompt")
            {
                Dialogs.Answer(text);
                return;
            }
            List<string> buttons = dialog.Buttons ?? new List<string>();
            int index = int.TryParse(text, out int n) ? n - 1 : IndexOf(buttons, text);
            Require(index >= 0 && index < buttons.Count, "no choice " + text + " in the dialog");
            Dialogs.Answer(buttons[index]);
        }

        private static void PickFile(string path)
        {
            Require(Dialogs.Current?.Kind == "file", "no file picker is open");
            string full = Path.GetFullPath(path);
            Require(File.Exists(full), "no file " + full);
            Dialogs.Answer(full);
        }

        // The web view is sent to url: Navigating, then (unless cancelled) the new address and Navigated.
        private static void Go(object target, string url)
        {
            Require(target is WebView, "go needs a web view");
            WebView web = (WebView)target;
            UrlWebViewSource source = new UrlWebViewSource { Url = url };
            WebNavigatingEventArgs navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            web.SendNavigating(navigating);
            if (!navigating.Cancel)
            {
                web.Source = source;
                web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
            }
        }

        // The device's back button: cancels the open dialog, else goes to the app (flyout, page, navigation stack, modal page).
        private static void Back()
        {
            DialogRequest dialog = Dialogs.Current;
            if (dialog != null)
            {
                Dialogs.Answer(dialog.Kind == "alert" && dialog.Buttons.Count > 0 ? dialog.Buttons[dialog.Buttons.Count - 1] : null);
                return;
            }
            Require(Application.Current != null && Application.Current.SendBackButtonPressed(), "this is the first page (the app would close)");
        }
    }
}
