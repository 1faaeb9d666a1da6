// Stand-in for the phone's screen: prints the page on top as text, a numbered line for each element that shows text or takes a touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        private class Ref
        {
            public object Target;
            public string Text;
        }

        private class Row
        {
            public object Item;
            public View View;
            public bool IsGroup;
        }

        public Renderer(TextWriter output = null)
        {
            _output = output ?? Console.Out;
        }

        // The current screen as text; the numbers it prints are what the next command's <ref> means.
        public string Screen()
        {
            _refs.Clear();
            _rows.Clear();
            StringBuilder sb = new StringBuilder();
            _top = TopPage();
            if (_top == null)
            {
                sb.AppendLine("== (no page) ==");
            }
            else
            {
                sb.Append("== ").Append(Clean(string.IsNullOrEmpty(_top.Title) ? _top.GetType().Name : _top.Title)).AppendLine(" ==");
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
                foreach (Page holder in new[] { _tabs, _top }.Where(p => p != null))
                {
                    foreach (ToolbarItem item in holder.ToolbarItems)
                    {
                        string text = Clean(item.Text);
                        string name = string.IsNullOrEmpty(item.StyleId) ? "" : " " + item.StyleId;
                        sb.Append(Number(item, text)).Append(" toolbar").Append(name).Append(' ').Append(Quote(text))
                            .AppendLine(item.IsEnabled ? "" : " (disabled)");
                    }
                }
                Walk(_top, sb);
            }
            sb.Append(DialogText());
            return sb.ToString();
        }

        // The page on top: the last modal page, else the main page through navigation, tabs and flyout.
        private Page TopPage()
        {
            _tabs = null;
            _flyout = null;
            Application app = Application.Current;
            Page page = app?.MainPage;
            if (page == null)
            {
                return null;
            }
            IReadOnlyList<Page> modal = page.Navigation.ModalStack;
            if (modal.Count > 0)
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
                else if (page is FlyoutPage md && (md.IsPresented ? md.Flyout : md.Detail) != null)
                {
                    _flyout = md.IsPresented ? null : md;
                    page = md.IsPresented ? md.Flyout : md.Detail;
                }
                else
                {
                    return page;
                }
            }
        }

        private string Number(object target, string text)
        {
            _refs.Add(new Ref { Target = target, Text = text });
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
            if (IsList(e))
            {
                ItemLines(e, sb);
                return;
            }
            foreach (Element child in e.VisualChildren.ToList())
            {
                if (child != null)
                {
                    Walk(child, sb);
                }
            }
        }

        private static bool IsList(object e)
        {
            return e is ListView || e is ItemsView;
        }

        // One element's line (without its number), or null when it shows no text and takes no touch.
        private string Describe(Element e, out string text)
        {
            text = null;
            string name = string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId;
            bool tap = Taps(e).Count > 0;
            string desc = null;
            switch (e)
            {
                case Label label:
                    text = LabelText(label);
                    desc = text.Length > 0 || tap ? "label" + name + " " + Quote(text) : null;
                    break;
                case Button button:
                    text = Clean(button.Text);
                    desc = "button" + name + (text.Length > 0 ? " " + Quote(text) : name.Length > 0 ? "" : " (" + SourceName(button.ImageSource) + ")");
                    break;
                case ImageButton imageButton:
                    desc = "imagebutton" + name + (name.Length > 0 ? "" : " (" + SourceName(imageButton.Source) + ")");
                    break;
                case Entry entry:
                    desc = Input("entry", name, entry.Text, entry.Placeholder, entry.IsPassword, out text);
                    break;
                case Editor editor:
                    desc = Input("editor", name, editor.Text, editor.Placeholder, false, out text);
                    break;
                case SearchBar search:
                    desc = Input("search", name, search.Text, search.Placeholder, false, out text);
                    break;
                case Picker picker:
                    IList items = PickerItems(picker);
                    text = Clean(picker.Title);
                    string choice = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? Quote(Clean(items[picker.SelectedIndex]?.ToString())) : "none";
                    desc = "picker" + name + (text.Length > 0 ? " " + Quote(text) : "") + ": " + choice + " (" + items.Count + " items)";
                    break;
                case DatePicker date:
                    desc = "date" + name + ": " + date.Date.ToString("yyyy-MM-dd");
                    break;
                case CheckBox check:
                    desc = "checkbox" + name + (check.IsChecked ? " [x]" : " [ ]");
                    break;
                case Switch toggle:
                    desc = "switch" + name + (toggle.IsToggled ? " on" : " off");
                    break;
                case RadioButton radio:
                    text = Clean(radio.Content as string ?? radio.Value?.ToString());
                    desc = "radio" + name + (text.Length > 0 ? " " + Quote(text) : "") + (radio.IsChecked ? " (o)" : " ( )");
                    break;
                case ListView _:
                case ItemsView _:
                    desc = (e is ListView ? "list" : e is CarouselView ? "carousel" : "collection") + name + ": " + Rows(e).Count(r => !r.IsGroup) + " items";
                    if (e is ItemsView iv && iv.EmptyView is string empty && Rows(e).Count == 0)
                    {
                        desc += " (" + Clean(empty) + ")";
                    }
                    break;
                case WebView web:
                    desc = "web" + name + ": " + WebAddress(web.Source);
                    break;
                default:
                    desc = Other(e, name, tap, out text);
                    break;
            }
            if (desc != null && tap && !(e is Button || e is ImageButton))
            {
                desc += " (tap)";
            }
            if (desc != null && e is VisualElement v && !v.IsEnabled)
            {
                desc += " (disabled)";
            }
            return desc;
        }

        // Controls from outside Xamarin.Forms (check boxes, radio buttons of plugins) by their Text/IsChecked; any tappable element.
        private static string Other(Element e, string name, bool tap, out string text)
        {
            text = null;
            string kind = e.GetType().Name.ToLowerInvariant();
            PropertyInfo isChecked = e.GetType().GetProperty("IsChecked", typeof(bool));
            if (isChecked != null && e.GetType().Assembly != typeof(Element).Assembly)
            {
                PropertyInfo textProperty = e.GetType().GetProperty("Text", typeof(string));
                text = Clean(textProperty?.GetValue(e) as string);
                return kind + name + (text.Length > 0 ? " " + Quote(text) : "") + ((bool)isChecked.GetValue(e) ? " [x]" : " [ ]");
            }
            if (!tap)
            {
                return null;
            }
            return kind + name + (e is Image image && name.Length == 0 ? " (" + SourceName(image.Source) + ")" : "");
        }

        private static string Input(string kind, string name, string value, string placeholder, bool password, out string text)
        {
            text = Clean(placeholder);
            string shown = password ? new string('*', (value ?? "").Length) : Clean(value);
            return kind + name + ": " + Quote(shown) + (text.Length > 0 ? " (" + text + ")" : "");
        }

        private static string LabelText(Label label)
        {
            if (label.FormattedText != null && label.FormattedText.Spans.Count > 0)
            {
                return Clean(string.Concat(label.FormattedText.Spans.Select(s => s.Text)));
            }
            return Clean(label.Text);
        }

        private static IList PickerItems(Picker picker)
        {
            if (picker.Items != null && picker.Items.Count > 0)
            {
                return (IList)picker.Items;
            }
            return picker.ItemsSource ?? new List<string>();
        }

        private static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case null:
                    return "image";
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return "icon";
                default:
                    return source.GetType().Name;
            }
        }

        private static string WebAddress(WebViewSource source)
        {
            switch (source)
            {
                case UrlWebViewSource url:
                    return url.Url;
                case HtmlWebViewSource _:
                    return "(html)";
                default:
                    return "(blank)";
            }
        }

        // The tap recognizers a touch fires: the single-tap ones (or all, if none is single).
        private static List<TapGestureRecognizer> Taps(Element e)
        {
            if (!(e is View view))
            {
                return new List<TapGestureRecognizer>();
            }
            List<TapGestureRecognizer> taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            List<TapGestureRecognizer> single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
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
            IEnumerable source;
            bool grouped;
            DataTemplate header;
            if (view is ListView list)
            {
                source = list.ItemsSource;
                grouped = list.IsGrouped;
                header = list.GroupHeaderTemplate;
            }
            else
            {
                source = ((ItemsView)view).ItemsSource;
                GroupableItemsView groupable = view as GroupableItemsView;
                grouped = groupable != null && groupable.IsGrouped;
                header = groupable?.GroupHeaderTemplate;
            }
            foreach (object item in source?.Cast<object>().ToList() ?? new List<object>())
            {
                if (grouped && item is IEnumerable group && !(item is string))
                {
                    rows.Add(new Row { Item = item, IsGroup = true, View = HeaderView(view, header, item) });
                    foreach (object child in group.Cast<object>().ToList())
                    {
                        rows.Add(new Row { Item = child, View = ItemsViewHelpers.CreateItemView(view, child) });
                    }
                }
                else
                {
                    rows.Add(new Row { Item = item, View = ItemsViewHelpers.CreateItemView(view, item) });
                }
            }
            _rows[view] = rows;
            return rows;
        }

        private static View HeaderView(Element view, DataTemplate template, object group)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(group, view);
            }
            object content = template?.CreateContent();
            View header = content as View ?? (content as ViewCell)?.View;
            if (header != null)
            {
                header.BindingContext = group;
                header.Parent = view;
            }
            return header;
        }

        private void ItemLines(Element view, StringBuilder sb)
        {
            object selected = view is ListView list ? list.SelectedItem : (view as SelectableItemsView)?.SelectedItem;
            int n = 0;
            foreach (Row row in Rows(view))
            {
                List<string> texts = new List<string>();
                if (row.View != null)
                {
                    Texts(row.View, texts);
                }
                else if (!row.IsGroup)
                {
                    texts.Add(Clean(row.Item?.ToString()));
                }
                string line = Clean(string.Join(" | ", texts));
                if (row.IsGroup)
                {
                    sb.Append("      -- ").AppendLine(line.Length > 0 ? line : "group");
                    continue;
                }
                n++;
                sb.Append("      ").Append(n).Append(": ").Append(Quote(line)).AppendLine(row.Item != null && Equals(row.Item, selected) ? " *" : "");
            }
        }

        // The texts an item's view shows, in order.
        private static void Texts(Element e, List<string> texts)
        {
            if (e is VisualElement ve && !ve.IsVisible)
            {
                return;
            }
            string text = null;
            switch (e)
            {
                case Label label:
                    text = LabelText(label);
                    break;
                case Button button:
                    text = Clean(button.Text).Length > 0 ? "[" + Clean(button.Text) + "]" : null;
                    break;
                case Entry entry:
                    text = Clean(entry.Text).Length > 0 ? Quote(entry.IsPassword ? "***" : Clean(entry.Text)) : Clean(entry.Placeholder);
                    break;
                case Editor editor:
                    text = Clean(editor.Text).Length > 0 ? Quote(Clean(editor.Text)) : Clean(editor.Placeholder);
                    break;
                case CheckBox check:
                    text = check.IsChecked ? "[x]" : "[ ]";
                    break;
                case Switch toggle:
                    text = toggle.IsToggled ? "on" : "off";
                    break;
                case Picker picker:
                    IList items = PickerItems(picker);
                    text = picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? Clean(items[picker.SelectedIndex]?.ToString()) : Clean(picker.Title);
                    break;
                case DatePicker date:
                    text = date.Date.ToString("yyyy-MM-dd");
                    break;
            }
            if (!string.IsNullOrEmpty(text))
            {
                texts.Add(text);
            }
            foreach (Element child in e.VisualChildren.ToList())
            {
                if (child != null)
                {
                    Texts(child, texts);
                }
            }
        }

        private static string DialogText()
        {
            DialogRequest dialog = Dialogs.Current;
            if (dialog == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder("-- ").Append(dialog.Kind);
            if (!string.IsNullOrEmpty(dialog.Title))
            {
                sb.Append(' ').Append(Quote(Clean(dialog.Title)));
            }
            if (!string.IsNullOrEmpty(dialog.Message))
            {
                sb.Append(": ").Append(Clean(dialog.Message));
            }
            sb.Append(dialog.Kind == "prompt" ? "  (answer <text>)" : dialog.Kind == "file" ? "  (file <path>)" : "").AppendLine();
            if (dialog.Buttons != null && dialog.Buttons.Count > 0)
            {
                sb.Append("  ");
                for (int i = 0; i < dialog.Buttons.Count; i++)
                {
                    sb.Append(' ').Append(i + 1).Append(") ").Append(Clean(dialog.Buttons[i]));
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private static string Clean(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            text = Regex.Replace(text, @"\s+", " ").Trim();
            return text.Length > MaxText ? text.Substring(0, MaxText) + "..." : text;
        }

        private static string Quote(string text)
        {
            return "\"" + text + "\"";
        }
    }
}
