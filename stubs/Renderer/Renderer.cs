// Stand-in for the phone's screen: prints the page on top as text, a numbered line for each element that shows text or takes a touch
// (an image that takes none: an unnumbered line with its source).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.ConsoleRenderer
{
    public partial class Renderer
    {
        private const int MaxText = 240;
        private readonly TextWriter _output;
        private readonly List<Ref> _refs = new List<Ref>();
        private readonly Dictionary<Element, List<Row>> _rows = new Dictionary<Element, List<Row>>();
        private Page _top;
        private TabbedPage _tabs;
        private FlyoutPage _flyout;

        // A numbered thing of the last printout (element, tab page, toolbar item, flyout menu) and the text it showed.
        private sealed record Ref(object Target, string Text);

        // A list's row: an item (or a group) and the view made for it.
        private sealed record Row(object Item, View View, bool IsGroup);

        public Renderer(TextWriter output = null)
        {
            _output = output ?? Console.Out;
            // the app is on the screen: it starts (Application.OnStart), as the platform's LoadApplication makes it
            Application.Current?.SendStart();
        }

        // The current screen as text; the numbers it prints are what the next command's <ref> means.
        public string Screen()
        {
            _refs.Clear();
            _rows.Clear();
            StringBuilder sb = new StringBuilder();
            _top = TopPage();
            sb.Append("== ").Append(_top == null ? "(no page)" : Clean(string.IsNullOrEmpty(_top.Title) ? _top.GetType().Name : _top.Title)).AppendLine(" ==");
            if (_tabs != null)
            {
                sb.Append("tabs:");
                foreach (Page tab in _tabs.Children)
                {
                    string title = Clean(string.IsNullOrEmpty(tab.Title) ? tab.GetType().Name : tab.Title);
                    sb.Append(' ').Append(Number(tab, title)).Append(' ').Append(title).Append(tab == _tabs.CurrentPage ? "*" : "");
                }
                sb.AppendLine();
            }
            if (_flyout != null)
            {
                sb.Append(Number(_flyout, "menu")).AppendLine(" menu");
            }
            foreach (ToolbarItem item in new[] { _tabs, _top }.Where(p => p != null).SelectMany(p => p.ToolbarItems))
            {
                string text = Clean(item.Text);
                sb.Append(Number(item, text)).Append(" toolbar").Append(Name(item)).Append(' ').AppendLine(Quote(text));
            }
            if (_top != null)
            {
                Walk(_top, sb);
            }
            DialogText(sb);
            return sb.ToString();
        }

        // The page on top: the last modal page, else the main page, through navigation, tabs and flyout.
        private Page TopPage()
        {
            _tabs = null;
            _flyout = null;
            Page page = Application.Current?.MainPage;
            IReadOnlyList<Page> modal = page?.Navigation.ModalStack;
            if (modal != null && modal.Count > 0)
            {
                page = modal[modal.Count - 1];
            }
            while (true)
            {
                if (page is NavigationPage nav && nav.CurrentPage != null)
                {
                    page = nav.CurrentPage;
                }
                else if (page is TabbedPage tabs && tabs.CurrentPage != null)
                {
                    _tabs = tabs;
                    page = tabs.CurrentPage;
                }
                else if (page is FlyoutPage flyout && (flyout.IsPresented ? flyout.Flyout : flyout.Detail) != null)
                {
                    _flyout = flyout.IsPresented ? null : flyout;
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                }
                else
                {
                    return page;
                }
            }
        }

        private string Number(object target, string text)
        {
            _refs.Add(new Ref(target, text));
            return "[" + _refs.Count + "]";
        }

        private void Walk(Element e, StringBuilder sb)
        {
            if (e is VisualElement ve && !ve.IsVisible)
            {
                return;
            }
            string desc = Describe(e, out string text);
            if (desc != null)
            {
                sb.Append(Number(e, text)).Append(' ').AppendLine(desc);
            }
            else if (e is Image picture && picture.Source != null)
            {
                // an image that takes no touch: its source, without a number
                sb.Append("    image").Append(Name(e)).Append(" (").Append(SourceName(picture.Source)).AppendLine(")");
            }
            if (e is ItemsView)
            {
                ItemLines(e, sb);
                return;
            }
            if (CheckProperty(e) != null)
            {
                return;
            }
            foreach (Element child in e.VisualChildren.Where(c => c != null).ToList())
            {
                Walk(child, sb);
            }
        }

        private static string Name(Element e)
        {
            return string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId;
        }

        // One element's line (without its number), or null when it shows no text and takes no touch; text is what a <ref> may match.
        private string Describe(Element e, out string text)
        {
            string name = Name(e);
            bool tap = Taps(e).Count > 0;
            string desc;
            text = Shown(e);
            switch (e)
            {
                case Label _:
                    desc = text.Length > 0 || tap ? "label" + name + " " + Quote(text) : null;
                    break;
                case Button button:
                    desc = "button" + name + (text.Length > 0 ? " " + Quote(text) : name.Length > 0 ? "" : " (" + SourceName(button.ImageSource) + ")");
                    break;
                case ImageButton imageButton:
                    desc = "imagebutton" + name + (name.Length > 0 ? "" : " (" + SourceName(imageButton.Source) + ")");
                    break;
                case InputView input:
                    string value = input is Entry entry && entry.IsPassword ? new string('*', (input.Text ?? "").Length) : Clean(input.Text);
                    text = Clean(input.Placeholder);
                    desc = (e is Entry ? "entry" : e is Editor ? "editor" : "search") + name + ": " + Quote(value) + (text.Length > 0 ? " (" + text + ")" : "");
                    break;
                case Picker picker:
                    string title = Clean(picker.Title);
                    desc = "picker" + name + (title.Length > 0 ? " " + Quote(title) : "") + ": "
                        + (picker.SelectedIndex >= 0 && text.Length > 0 ? Quote(text) : "none") + " (" + PickerItems(picker).Count + " items)";
                    text = title;
                    break;
                case DatePicker _:
                    desc = "date" + name + ": " + text;
                    break;
                case CheckBox _:
                    desc = "checkbox" + name + " " + text;
                    break;
                case Switch _:
                    desc = "switch" + name + " " + text;
                    break;
                case RadioButton radio:
                    text = Clean(radio.Content as string ?? radio.Value?.ToString());
                    desc = "radio" + name + (text.Length > 0 ? " " + Quote(text) : "") + (radio.IsChecked ? " (o)" : " ( )");
                    break;
                case ItemsView items:
                    desc = (e is ListView ? "list" : e is CarouselView ? "carousel" : "collection") + name + ": " + Rows(e).Count(r => !r.IsGroup) + " items";
                    desc += items.EmptyView is string empty && Rows(e).Count == 0 ? " (" + Clean(empty) + ")" : "";
                    break;
                case Slider slider:
                    desc = "slider" + name + ": " + slider.Value.ToString(CultureInfo.InvariantCulture)
                        + " (" + slider.Minimum.ToString(CultureInfo.InvariantCulture) + " to " + slider.Maximum.ToString(CultureInfo.InvariantCulture) + ")";
                    break;
                case WebView web:
                    desc = "web" + name + ": " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource html ? Quote(HtmlText(html.Html)) : "(blank)");
                    break;
                default:
                    desc = Other(e, name, tap, out text);
                    break;
            }
            if (desc != null && tap && !(e is Button || e is ImageButton) && CheckProperty(e) == null)
            {
                desc += " (tap)";
            }
            if (desc != null && e is VisualElement v && !v.IsEnabled)
            {
                desc += " (disabled)";
            }
            return desc;
        }

        // Controls from outside Xamarin.Forms with Text and IsChecked (plugins' check boxes and radio buttons) show as one line
        // (their own parts are not walked); any other element shows when it takes a touch.
        private static string Other(Element e, string name, bool tap, out string text)
        {
            text = null;
            string kind = e.GetType().Name.ToLowerInvariant();
            PropertyInfo isChecked = CheckProperty(e);
            if (isChecked != null)
            {
                text = Clean(e.GetType().GetProperty("Text", typeof(string))?.GetValue(e) as string);
                bool on = (bool)isChecked.GetValue(e);
                return kind + name + (text.Length > 0 ? " " + Quote(text) : "") + (kind.Contains("radio") ? (on ? " (o)" : " ( )") : on ? " [x]" : " [ ]");
            }
            if (!tap)
            {
                return null;
            }
            return kind + name + (e is Image image && name.Length == 0 ? " (" + SourceName(image.Source) + ")" : "");
        }

        // The text an HTML page shows: without its scripts, styles and tags, entities decoded.
        private static string HtmlText(string html)
        {
            return Clean(WebUtility.HtmlDecode(Regex.Replace(html ?? "", @"<(script|style)\b.*?</\1\s*>|<[^>]*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase)));
        }

        private static PropertyInfo CheckProperty(Element e)
        {
            return e.GetType().Assembly == typeof(Element).Assembly ? null : e.GetType().GetProperty("IsChecked", typeof(bool));
        }

        // The short text an element shows (also used for the texts of a list item's line).
        private static string Shown(Element e)
        {
            return e switch
            {
                Label label when label.FormattedText != null && label.FormattedText.Spans.Count > 0 => Clean(string.Concat(label.FormattedText.Spans.Select(s => s.Text))),
                Label label => Clean(label.Text),
                Button button => Clean(button.Text),
                Entry entry when entry.IsPassword && !string.IsNullOrEmpty(entry.Text) => "***",
                InputView input => Clean(input.Text),
                Picker picker => picker.SelectedIndex >= 0 && picker.SelectedIndex < PickerItems(picker).Count ? Clean(PickerItems(picker)[picker.SelectedIndex]?.ToString()) : "",
                DatePicker date => date.Date.ToString("yyyy-MM-dd"),
                CheckBox check => check.IsChecked ? "[x]" : "[ ]",
                Switch toggle => toggle.IsToggled ? "on" : "off",
                _ => "",
            };
        }

        private static IList PickerItems(Picker picker)
        {
            return picker.Items.Count > 0 ? (IList)picker.Items : picker.ItemsSource ?? new List<string>();
        }

        private static string SourceName(ImageSource source)
        {
            return source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source is FontImageSource ? "icon" : "image";
        }

        // The tap recognizers a touch fires (a label's spans included): the single-tap ones, or all if none is.
        private static List<TapGestureRecognizer> Taps(Element e)
        {
            List<TapGestureRecognizer> taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();
            if (e is Label label && label.FormattedText != null)
            {
                taps.AddRange(label.FormattedText.Spans.SelectMany(s => s.GestureRecognizers.OfType<TapGestureRecognizer>()));
            }
            List<TapGestureRecognizer> single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
            // When only multi-tap recognizers exist, they are all returned, so one touch here
            // fires a recognizer that needs two taps on a device.
            return single.Count > 0 ? single : taps;
        }

        // The rows of a list or collection view: each item's view made from its template, group headers between.
        private List<Row> Rows(Element view)
        {
            if (_rows.TryGetValue(view, out List<Row> rows))
            {
                return rows;
            }
            rows = new List<Row>();
            bool grouped = view is ListView list ? list.IsGroupingEnabled : view is GroupableItemsView groupable && groupable.IsGrouped;
            DataTemplate header = view is ListView lv ? lv.GroupHeaderTemplate : (view as GroupableItemsView)?.GroupHeaderTemplate;
            // A view is made for every item here, not only for the items a device would scroll
            // into sight.
            foreach (object item in ((ItemsView)view).ItemsSource?.Cast<object>().ToList() ?? new List<object>())
            {
                if (grouped && item is IEnumerable group && !(item is string))
                {
                    rows.Add(new Row(item, header == null ? null : ItemsViewHelpers.CreateHeaderView(item, header, view), true));
                    rows.AddRange(group.Cast<object>().ToList().Select(child => new Row(child, ItemsViewHelpers.CreateItemView(view, child), false)));
                }
                else
                {
                    rows.Add(new Row(item, ItemsViewHelpers.CreateItemView(view, item), false));
                }
            }
            _rows[view] = rows;
            return rows;
        }

        // A list's header, its items (one line each, numbered within the list; * marks the selected one), its empty view, its footer.
        private void ItemLines(Element view, StringBuilder sb)
        {
            ListView list = view as ListView;
            StructuredItemsView structured = view as StructuredItemsView;
            ItemsView items = (ItemsView)view;
            View header = ItemsViewHelpers.CreateHeaderView(list != null ? list.Header : structured?.Header, list != null ? list.HeaderTemplate : structured?.HeaderTemplate, view);
            View footer = ItemsViewHelpers.CreateHeaderView(list != null ? list.Footer : structured?.Footer, list != null ? list.FooterTemplate : structured?.FooterTemplate, view);
            if (header != null)
            {
                Walk(header, sb);
            }
            object selected = list != null ? list.SelectedItem : (view as SelectableItemsView)?.SelectedItem;
            int n = 0;
            foreach (Row row in Rows(view))
            {
                string line = ItemText(row);
                if (row.IsGroup)
                {
                    sb.Append("      -- ").AppendLine(line.Length > 0 ? line : "group");
                    continue;
                }
                n++;
                sb.Append("      ").Append(n).Append(": ").Append(Quote(line)).AppendLine(row.Item != null && Equals(row.Item, selected) ? " *" : "");
            }
            View empty = n == 0 && !(items.EmptyView is string) ? ItemsViewHelpers.CreateHeaderView(items.EmptyView, items.EmptyViewTemplate, view) : null;
            foreach (View extra in new[] { empty, footer }.Where(x => x != null))
            {
                Walk(extra, sb);
            }
        }

        private static string ItemText(Row row)
        {
            List<string> texts = new List<string>();
            Texts(row.View, texts);
            return Clean(texts.Count > 0 || row.IsGroup ? string.Join(" | ", texts) : row.Item?.ToString());
        }

        // The texts an item's view shows, in order (buttons in brackets).
        private static void Texts(Element e, List<string> texts)
        {
            if (e == null || e is VisualElement ve && !ve.IsVisible)
            {
                return;
            }
            string text = Shown(e);
            if (e is InputView input && text.Length == 0)
            {
                text = Clean(input.Placeholder);
            }
            if (text.Length > 0)
            {
                texts.Add(e is Button ? "[" + text + "]" : text);
            }
            foreach (Element child in e.VisualChildren.ToList())
            {
                Texts(child, texts);
            }
        }

        private static void DialogText(StringBuilder sb)
        {
            DialogRequest dialog = Dialogs.Current;
            if (dialog == null)
            {
                return;
            }
            sb.Append("-- ").Append(dialog.Kind);
            sb.Append(string.IsNullOrEmpty(dialog.Title) ? "" : " " + Quote(Clean(dialog.Title)));
            sb.Append(string.IsNullOrEmpty(dialog.Message) ? "" : ": " + Clean(dialog.Message));
            sb.AppendLine(dialog.Kind == "prompt" ? "  (answer <text>)" : dialog.Kind == "file" ? "  (file <path>)" : "");
            if (dialog.Buttons != null && dialog.Buttons.Count > 0)
            {
                sb.Append("  ").AppendLine(string.Concat(dialog.Buttons.Select((b, i) => " " + (i + 1) + ") " + Clean(b))));
            }
        }

        private static string Clean(string text)
        {
            text = Regex.Replace(text ?? "", @"\s+", " ").Trim();
            // Whitespace runs become one space, and text past 240 characters is cut and marked
            // with "...", where a device lays out the full text.
            return text.Length > MaxText ? text.Substring(0, MaxText) + "..." : text;
        }

        private static string Quote(string text)
        {
            return "\"" + text + "\"";
        }
    }
}
